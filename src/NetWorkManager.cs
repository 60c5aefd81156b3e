/*
 * Keeps the player's profile, currency, VIP, material, mine, hero and enemy data in one persistent
 * object and moves it between the game and a GameSparks backend. Startup goes through
 * AuthenticationDevice, which either signs in by device or, once a Facebook link has succeeded,
 * hands off to ConnectFacebookToGameSparks. Each successful sign-in fills the fields and rebuilds
 * the model lists from the response's script data. Later actions such as purchases, upgrades, wave
 * results and VIP activation each send a LogEventRequest and copy the totals the server returns
 * back into these fields and into TowerMain's text. Failed calls mostly reopen the shared retry
 * panel with a button that repeats the same call, and Firebase messaging callbacks store a push
 * token and notification fields that PushOff and the lobby UI use.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using Facebook.Unity;
using Firebase.Messaging;
using Firebase.Analytics;
using Firebase;

/// <summary>
/// Used as a single instance reached through Instance: Awake destroys extra copies and keeps the
/// first one alive across scene loads, so other scripts read player state from this object.
/// </summary>
public class NetWorkManager : MonoBehaviour
{
	/// <summary>
	/// Parameterless callback signature shared by the four pack events declared below.
	/// </summary>
	public delegate void EventBuyPack();

	/// <summary>
	/// Callback signature for OnBuyVip, raised after a VIP activation succeeds.
	/// </summary>
	public delegate void EventBuyVip();

	/// <summary>
	/// Assigned only in Awake of the first surviving copy and null before that runs, so other
	/// scripts must not read it earlier.
	/// </summary>
	public static NetWorkManager Instance;

	/// <summary>
	/// Awake sets this to HERO on the first instance.
	/// </summary>
	public TYPE_SHOP_HERO type_shop_hero;

	/// <summary>
	/// Filled from data_level at sign-in and replaced with the server's "level" value whenever
	/// PostPlayerData succeeds.
	/// </summary>
	public ObscuredInt level;

	public ObscuredInt price_upgrade_archer;

	public ObscuredInt price_upgrade_castle;

	public ObscuredInt level_castle;

	public ObscuredInt level_archer;

	public ObscuredInt max_gem;

	public ObscuredFloat exp;

	public ObscuredFloat max_exp;

	/// <summary>
	/// Gem and money are only ever assigned from server responses in this class, never adjusted
	/// locally, so the server's totals are the source of truth for the display.
	/// </summary>
	public ObscuredInt gem;

	public ObscuredInt auto;

	public ObscuredInt wave;

	public ObscuredLong money;

	/// <summary>
	/// Set true only when a new player has no isTutorial pref and the loaded wave is 0.
	/// </summary>
	public ObscuredBool isTutorial;

	/// <summary>
	/// Set true when the isGiftAuto pref is missing, which includes right after a new player's
	/// prefs are wiped.
	/// </summary>
	public ObscuredBool isgiftauto;

	/// <summary>
	/// Set true after any sign-in or account refresh has copied server data into these fields.
	/// </summary>
	public ObscuredBool isLoadData;

	/// <summary>
	/// Read from the "index" key at sign-in and sent back to the server by EventIndexBoss.
	/// </summary>
	public ObscuredInt index_boss;

	[Header("Skill Tree")]
	public ObscuredInt level_skilltree_gold;

	public ObscuredInt level_skilltree_damage_archer;

	public ObscuredInt level_skilltree_damage_hero;

	public ObscuredInt level_skilltree_exp;

	public ObscuredInt level_skilltree_as_archer;

	public ObscuredInt level_skilltree_damage_unit;

	public ObscuredInt level_skilltree_cooldown;

	public ObscuredInt level_skilltree_timelife;

	public ObscuredInt level_skilltree_as_hero;

	/// <summary>
	/// Loaded at sign-in and replaced with the server's value after EventChangeSkillPoint.
	/// </summary>
	public ObscuredInt skill_point;

	public Texture2D avaterFB;

	public string UserID;

	public string urlAvatar;

	public string ID_GameSparks;

	public string ID_Player;

	public int isAuthent;

	/// <summary>
	/// Set true after each call that changes currency on the server; nothing in this class sets it
	/// back to false.
	/// </summary>
	public ObscuredBool isAddGold;

	public ObscuredBool isBuyPack;

	public string name_fb;

	public List<ModelItemHero> list_model_item = new List<ModelItemHero>();

	public List<ModelStateHero> list_model_state = new List<ModelStateHero>();

	public List<ModelItemReward> list_model_reward = new List<ModelItemReward>();

	public List<ModelUpgrade> list_model_upgrade;

	public List<ModelEnemy> list_model_enemy;

	/// <summary>
	/// Holds separate ModelEnemy objects copied field by field from list_model_enemy after each
	/// load, so changing an entry of list_model_enemy leaves these values as first loaded.
	/// </summary>
	public List<ModelEnemy> list_model_enemyDefaut = new List<ModelEnemy>();

	public List<ModelShopVip> list_model_vip = new List<ModelShopVip>();

	/// <summary>
	/// The three percent fields start at 0 and are set to 0.2, 0.5 and 1 when the matching day
	/// count from the server is above 0; nothing in this class sets them back to 0.
	/// </summary>
	public ObscuredFloat percent_meika = 0f;

	public ObscuredFloat percent_daimyo = 0f;

	public ObscuredFloat percent_shogun = 0f;

	/// <summary>
	/// Set to 150 when isShogun is 1 and to 50 for auto_daimyo when isDaimyo is 1; activating one
	/// of these two VIP tiers sets the other's value back to 0.
	/// </summary>
	public ObscuredInt auto_shogun = 0;

	public ObscuredInt auto_daimyo = 0;

	public List<ModelMine> list_mine = new List<ModelMine>();

	public List<ModelStateMine> list_state_mine = new List<ModelStateMine>();

	public List<ModelDetailInventory> list_model_inv = new List<ModelDetailInventory>();

	public List<string> list_nameBG = new List<string>();

	/// <summary>
	/// Used to build resource paths of the form "BackGround/&lt;name&gt;_1", "_2" and "_Effect"
	/// when the background is reloaded.
	/// </summary>
	public ObscuredString nameCurrentBG = string.Empty;

	/// <summary>
	/// The book and ore random lists are only read at sign-in when the matching mine state is 0 or
	/// above; otherwise they keep their previous contents.
	/// </summary>
	public List<int> arr_rand_book = new List<int>();

	public List<int> arr_rand_ore = new List<int>();

	/// <summary>
	/// A value of 1 in either list_reward_iap or list_collected is what turns on the news alert
	/// when the server's own check list is empty.
	/// </summary>
	public List<int> list_reward_iap = new List<int>();

	public List<string> list_iap = new List<string>();

	public List<int> list_collected = new List<int>();

	/// <summary>
	/// target, data and message_push are filled either from the Android launch intent in Awake or
	/// from an incoming Firebase message.
	/// </summary>
	public string target = string.Empty;

	public string data = string.Empty;

	public string message_push = string.Empty;

	/// <summary>
	/// Parsed from the first element of "listrewards" whenever that list is present in a sign-in
	/// response.
	/// </summary>
	public ModelRewardReplay list_rewardReplay = new ModelRewardReplay();

	/// <summary>
	/// Sent as check_force with every sign-in request; on the device path a server error keyed
	/// "forceUpdate" makes the client show the update popup instead of the retry panel.
	/// </summary>
	private long VERSION = 20180405L;

	/// <summary>
	/// Stays empty until OnTokenReceived runs, and PushOff sends nothing while it is empty.
	/// </summary>
	public string tokenFirebase = string.Empty;

	[Header("Material")]
	public ObscuredInt ancient_book_1;

	public ObscuredInt control_book_1;

	public ObscuredInt archery_book_1;

	public ObscuredInt sealed_book_1;

	public ObscuredInt guardian_book_1;

	public ObscuredInt opal_ore_1;

	public ObscuredInt garnet_ore_1;

	public ObscuredInt saphire_ore_1;

	public ObscuredInt emerald_ore_1;

	public ObscuredInt topaz_ore_1;

	/// <summary>
	/// Set true on the device path when the stored fb_id is anything other than the literal
	/// "undefined".
	/// </summary>
	public bool isAuthentFB;

	/// <summary>
	/// The literal "undefined" marks an account with no linked Facebook id; the Facebook paths
	/// compare the value from the previous sign-in before overwriting it at the end of the
	/// response.
	/// </summary>
	public string externalIds_FB;

	/// <summary>
	/// index_day, count_reward and check_reward are copied from daysInARow, count_day and
	/// check_reward on every successful sign-in.
	/// </summary>
	public int index_day;

	public bool isRewarded;

	public int check_reward;

	public int count_reward;

	/// <summary>
	/// The *_day counts switch on the percent bonuses, and the isShogun and isDaimyo flags switch
	/// on the auto values, at sign-in and in Event_Actived_Vip.
	/// </summary>
	public ObscuredInt meika_day;

	public ObscuredInt daimyo_day;

	public ObscuredInt shogun_day;

	public ObscuredInt isShogun;

	public ObscuredInt isDaimyo;

	public ObscuredInt hyperloop;

	public ObscuredInt numberBG;

	/// <summary>
	/// On the Facebook-token path, a nonzero value makes the client spawn the gift background popup
	/// when the account was previously unlinked.
	/// </summary>
	public ObscuredInt ischeckrewardsbate;

	public float rate_upgrade_1;

	/// <summary>
	/// A value of 1 for a pack flag hides its pack object in the Facebook sign-in paths; the pack
	/// events set the flag to 1 after a purchase.
	/// </summary>
	public ObscuredInt starter_pack;

	public ObscuredInt advance_pack;

	public ObscuredInt blitz_pack;

	[Header("Mine")]
	public ObscuredInt countBook;

	/// <summary>
	/// Computed as 3600 minus total_time_book divided by 1000; for example 900000 gives 3600 - 900
	/// = 2700.
	/// </summary>
	public ObscuredFloat timeBook;

	public ObscuredInt countOre;

	public ObscuredFloat timeOre;

	public ObscuredInt maxOre;

	public ObscuredInt maxBook;

	public ObscuredFloat dollar;

	/// <summary>
	/// Set true whenever money or gem is refreshed from a sign-in or an account details response.
	/// </summary>
	public bool isSumGold;

	public ObscuredLong gold_replay;

	public ObscuredLong exp_replay;

	/// <summary>
	/// Not set in this class, but OnMessageReceived only shows the push popup while it is true.
	/// </summary>
	public bool isOnline;

	public ObscuredInt total_dollar;

	public int count_nc;

	[Header("PvP")]
	public int pvp_score;

	public int pvp_rank;

	public int pvp_medal;

	public int pvp_count;

	public int league;

	public long pvp_remainTime;

	public int pvp_streaks;

	public float pvp_nextTime;

	/// <summary>
	/// Only loaded when the response reports firstPay equal to 1.
	/// </summary>
	public float time_gold;

	/// <summary>
	/// Set to "ingame" when a push notification popup is shown while the game is not in the PLAYING
	/// state.
	/// </summary>
	public string check_notify;

	public int usingAuto;

	public int pack_bg;

	/// <summary>
	/// Computed as 604800 minus the server's deltaTime; for example a server value of 600000 gives
	/// 4800, and any server value of 604800 or more gives 0 or less, which hides all three pack
	/// objects on the Facebook paths.
	/// </summary>
	public float deltaTime;

	public bool ischeckrewards;

	public static event EventBuyVip OnBuyVip;

	/// <summary>
	/// Invoked from Event_Actived_Vip after a successful activation; when nothing has subscribed,
	/// the null check makes this do nothing.
	/// </summary>
	public void UpdateBuyVip()
	{
		if (OnBuyVip != null)
		{
			Debug.Log("Vip");
			OnBuyVip();
		}
	}

	/// <summary>
	/// Raised by UpdateBuyPack when a shop item with id below 3 is bought.
	/// </summary>
	public static event EventBuyPack OnEventBuyPack;

	public static event EventBuyPack OnStarterPack;

	public static event EventBuyPack OnAdvancePack;

	public static event EventBuyPack OnBlitzPack;

	/// <summary>
	/// Starter, advance and blitz updates each fire their own static event only when the server
	/// confirms the matching pack event, and each does nothing without subscribers.
	/// </summary>
	public void UpdateStarterPack()
	{
		if (OnStarterPack != null)
		{
			OnStarterPack();
		}
	}

	public void UpdateAdvancePack()
	{
		if (OnAdvancePack != null)
		{
			OnAdvancePack();
		}
	}

	public void UpdateBlitzPack()
	{
		if (OnBlitzPack != null)
		{
			OnBlitzPack();
		}
	}

	/// <summary>
	/// Registers the stored Firebase token as an FCM push id with GameSparks and only logs errors;
	/// it is called after each successful sign-in, so a token that arrives later is not registered
	/// by this class until the next sign-in.
	/// </summary>
	public void PushOff()
	{
		if (!(tokenFirebase == string.Empty))
		{
			// The request is built and sent only when a token has been received.
			new PushRegistrationRequest().SetDeviceOS("FCM").SetPushId(tokenFirebase).Send(delegate(PushRegistrationResponse response)
			{
				if (response.HasErrors)
				{
					Debug.Log("Error Push ID: " + response.Errors.JSON);
				}
			});
		}
	}

	/// <summary>
	/// Copies a Firebase message's payload into target, data and message_push; the Data dictionary
	/// is indexed directly, so "target", "data" and "text" must all be present or the indexer
	/// throws.
	/// </summary>
	public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
	{
		Debug.Log("Received a new message from: " + e.Message.From);
		target = e.Message.Data["target"];
		data = e.Message.Data["data"];
		message_push = e.Message.Data["text"];
		Debug.Log("Target: " + e.Message.Data["target"]);
		Debug.Log("Data: " + e.Message.Data["data"]);
		// The popup is shown only while online, outside active play, and when the message names a
		// target; otherwise the fields are just stored for later use.
		if (isOnline && GameState.Instance.gamestate != STATE.PLAYING && target != string.Empty)
		{
			TowerMain.Instance.ShowPopupPush();
			check_notify = "ingame";
			// A "news" target also switches on the news alert and its effect.
			if (target == "news")
			{
				TowerMain.Instance.obj_alert_news.SetActive(value: true);
				TowerMain.Instance.EffectAlertNews(false);
			}
		}
	}

	/// <summary>
	/// Stores the Firebase registration token so PushOff can send it after the next sign-in.
	/// </summary>
	public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
	{
		Debug.Log("Received Registration Token: " + token.Token);
		tokenFirebase = token.Token;
	}

	/// <summary>
	/// Sets up the singleton, Firebase messaging handlers, Facebook activation and launch-intent
	/// data before any sign-in runs.
	/// </summary>
	private void Awake()
	{
		// A second copy is destroyed before it subscribes to any event, so the Firebase and
		// GameSparks handlers are attached only by the first instance.
		if (Instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		FirebaseMessaging.TokenReceived += OnTokenReceived;
		FirebaseMessaging.MessageReceived += OnMessageReceived;
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
		// Facebook's app activation runs right away when the SDK is ready, otherwise in the
		// callback once FB.Init completes.
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			FB.Init(delegate
			{
				FB.ActivateApp();
			});
		}
		// Reads the Android activity's launch intent through the Java bridge, so this step depends
		// on running on Android.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");
		bool hasTarget = intent.Call<bool>("hasExtra", new object[1]
		{
			"target"
		});
		// When the app was opened with a "target" extra, its "target" and "data" strings are
		// copied into the same fields a live push message fills.
		if (hasTarget)
		{
			AndroidJavaObject extras = intent.Call<AndroidJavaObject>("getExtras");
			target = extras.Call<string>("getString", new object[1]
			{
				"target"
			});
			data = extras.Call<string>("getString", new object[1]
			{
				"data"
			});
		}
		// These two model lists are created here instead of at declaration, so they are non-null
		// only after Awake has run.
		list_model_upgrade = new List<ModelUpgrade>();
		list_model_enemy = new List<ModelEnemy>();
		// Keeps this object alive across scene changes, so the fields survive a scene reload.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		// The early return above guarantees Instance is still null here, so the first copy
		// registers itself and the GameSparks message listeners.
		if (!(Instance != null))
		{
			Instance = this;
			NewHighScoreMessage.Listener += HighScoreMessageHandler;
			SessionTerminatedMessage.Listener += SessionTerminatedMessageHandler;
			// A missing isAuthent pref is written as 0, which sends the first AuthenticationDevice
			// call down the device sign-in path.
			if (!PlayerPrefs.HasKey("isAuthent"))
			{
				PlayerPrefs.SetInt("isAuthent", 0);
			}
			type_shop_hero = TYPE_SHOP_HERO.HERO;
		}
	}

	/// <summary>
	/// Fires OnEventBuyPack after BuyGoldGemIAP succeeds for a shop id below 3; without subscribers
	/// nothing happens.
	/// </summary>
	public void UpdateBuyPack()
	{
		if (NetWorkManager.OnEventBuyPack != null)
		{
			NetWorkManager.OnEventBuyPack();
		}
	}

	/// <summary>
	/// Reacts to the server ending this session by opening the retry panel and replacing its text,
	/// so retrying runs AuthenticationDevice again.
	/// </summary>
	private void SessionTerminatedMessageHandler(SessionTerminatedMessage message)
	{
		EventRetry();
		ScenesManager.Instance.PanelReytry.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your account has been used on another device. Please try again";
	}

	/// <summary>
	/// Subscribed in Awake; receiving a new high score message has no effect.
	/// </summary>
	private void HighScoreMessageHandler(NewHighScoreMessage _message)
	{
	}

	/// <summary>
	/// Chooses the sign-in path from the isAuthent pref: 0 signs in by device and parses everything
	/// from the response, and any other value goes to the Facebook connection.
	/// </summary>
	public void AuthenticationDevice()
	{
		ScenesManager.Instance.PanelReytry.SetActive(value: false);
		if (PlayerPrefs.GetInt("isAuthent") == 0)
		{
			GSRequestData requestData = new GSRequestData();
			// The check_force value travels as script data, so the server can refuse the sign-in
			// with a forceUpdate error.
			requestData.AddNumber("check_force", VERSION);
			new DeviceAuthenticationRequest().SetScriptData(requestData).Send(delegate(AuthenticationResponse response)
			{
				if (!response.HasErrors)
				{
					// Event_CheckDevice fires its own request right after a successful sign-in,
					// before any fields are parsed.
					ID_GameSparks = response.UserId;
					Event_CheckDevice();
					GSData scriptData = response.ScriptData;
					int idPlayer = (int)scriptData.GetInt("id_player");
					// The alignment and format pad the id to six digits, so 42 becomes "000042",
					// while 1234567 stays "1234567".
					UserID = $"{idPlayer,6:000000}";
					ID_Player = idPlayer.ToString();
					level = (int)scriptData.GetInt("data_level");
					wave = (int)scriptData.GetInt("data_wave");
					level_castle = (int)scriptData.GetInt("level_castle");
					level_archer = (int)scriptData.GetInt("level_archer");
					price_upgrade_archer = (int)scriptData.GetInt("price_archer");
					price_upgrade_castle = (int)scriptData.GetInt("price_castle");
					auto = (int)scriptData.GetInt("auto");
					starter_pack = (int)scriptData.GetInt("starter_pack");
					advance_pack = (int)scriptData.GetInt("advance_pack");
					blitz_pack = (int)scriptData.GetInt("blitz_pack");
					// Only the key names of the list_iap object are kept; its values are
					// discarded.
					string json = scriptData.GetGSData("list_iap").JSON;
					JSONObject iapJson = new JSONObject(json, -2, false, false);
					list_iap = iapJson.keys;
					// If reading exp or max_exp as numbers throws for any reason, for example
					// calling Value on an empty result, both are parsed from strings instead; a
					// string that float.Parse cannot read throws out of the callback.
					try
					{
						exp = scriptData.GetFloat("exp").Value;
						max_exp = scriptData.GetFloat("max_exp").Value;
					}
					catch (Exception)
					{
						exp = float.Parse(scriptData.GetString("exp"));
						max_exp = float.Parse(scriptData.GetString("max_exp"));
					}
					max_gem = (int)scriptData.GetInt("max_gem");
					index_boss = (int)scriptData.GetInt("index");
					meika_day = (int)scriptData.GetInt("meika");
					daimyo_day = (int)scriptData.GetInt("daimyo");
					shogun_day = (int)scriptData.GetInt("shogun");
					isShogun = (int)scriptData.GetInt("isShogun");
					isDaimyo = (int)scriptData.GetInt("isDaimyo");
					// Bonuses are only switched on here, never off, so a value set earlier stays
					// when the day count is 0.
					if (meika_day > 0)
					{
						percent_meika = 0.2f;
					}
					if (daimyo_day > 0)
					{
						percent_daimyo = 0.5f;
					}
					if (shogun_day > 0)
					{
						percent_shogun = 1f;
					}
					if (isShogun == 1)
					{
						auto_shogun = 150;
					}
					if (isDaimyo == 1)
					{
						auto_daimyo = 50;
					}
					// The skilltree object must be present, because every level is read from it
					// without a null check.
					GSData skillTree = scriptData.GetGSData("skilltree");
					level_skilltree_exp = (int)skillTree.GetInt("level_exp");
					level_skilltree_gold = (int)skillTree.GetInt("level_gold");
					level_skilltree_damage_archer = (int)skillTree.GetInt("level_damage_archer");
					level_skilltree_damage_hero = (int)skillTree.GetInt("level_damage_hero");
					level_skilltree_as_archer = (int)skillTree.GetInt("level_as_archer");
					level_skilltree_damage_unit = (int)skillTree.GetInt("level_damage_unit");
					level_skilltree_cooldown = (int)skillTree.GetInt("level_cooldown");
					level_skilltree_timelife = (int)skillTree.GetInt("level_timelife");
					level_skilltree_as_hero = (int)skillTree.GetInt("level_as_hero");
					skill_point = (int)scriptData.GetInt("skill_point");
					externalIds_FB = response.ScriptData.GetString("fb_id");
					Debug.Log("ExternalID: " + externalIds_FB);
					// A linked account sets the display name and an avatar URL built from the
					// fb_id; "undefined" leaves both unchanged.
					if (externalIds_FB != "undefined")
					{
						name_fb = response.DisplayName;
						urlAvatar = "http://graph.facebook.com/" + externalIds_FB + "/picture?width=100&height=100";
						isAuthentFB = true;
					}
					GSData materials = scriptData.GetGSData("list_material");
					List<GSData> bookList = materials.GetGSDataList("book");
					// Each entry overwrites the same five book fields, so only the last entry in
					// the list decides the stored counts; the ore loop below works the same way.
					int i;
					for (i = 0; i < bookList.Count; i++)
					{
						JSONObject bookJson = new JSONObject(bookList[i].JSON, -2, false, false);
						ancient_book_1 = (int)bookJson.GetField("ancient").i;
						archery_book_1 = (int)bookJson.GetField("archery").i;
						control_book_1 = (int)bookJson.GetField("control").i;
						guardian_book_1 = (int)bookJson.GetField("guardian").i;
						sealed_book_1 = (int)bookJson.GetField("sealed").i;
					}
					List<GSData> oreList = materials.GetGSDataList("ore");
					int j;
					for (j = 0; j < oreList.Count; j++)
					{
						JSONObject oreJson = new JSONObject(oreList[j].JSON, -2, false, false);
						opal_ore_1 = (int)oreJson.GetField("opal").i;
						emerald_ore_1 = (int)oreJson.GetField("emerald").i;
						garnet_ore_1 = (int)oreJson.GetField("garnet").i;
						saphire_ore_1 = (int)oreJson.GetField("saphire").i;
						topaz_ore_1 = (int)oreJson.GetField("topaz").i;
					}
					List<GSData> mineList = response.ScriptData.GetGSDataList("shop_mine");
					// Clearing before parsing means the list reflects exactly this response, with
					// no entries left over from an earlier sign-in.
					list_mine.Clear();
					for (i = 0; i < mineList.Count; i++)
					{
						JSONObject mineJson = new JSONObject(mineList[i].JSON, -2, false, false);
						ModelMine modelMine = new ModelMine();
						modelMine.ParseData(mineJson);
						list_mine.Add(modelMine);
					}
					List<GSData> stateMineList = response.ScriptData.GetGSDataList("list_state_mine");
					list_state_mine.Clear();
					for (i = 0; i < stateMineList.Count; i++)
					{
						JSONObject stateMineJson = new JSONObject(stateMineList[i].JSON, -2, false, false);
						ModelStateMine modelStateMine = new ModelStateMine();
						modelStateMine.ParseData(stateMineJson);
						list_state_mine.Add(modelStateMine);
					}
					// Indexes 0 and 1 are read directly, so the response must carry at least two
					// mine states; index 0 gates the book timer values and index 1 the ore timer
					// values.
					if (list_state_mine[0].state >= 0)
					{
						// For example total_time_book 1200000 gives timeBook 3600 - 1200 = 2400.
						timeBook = 3600f - (scriptData.GetFloat("total_time_book").Value / 1000f);
						countBook = (int)scriptData.GetInt("count_mat_book");
						arr_rand_book = scriptData.GetIntList("list_rand_book");
						maxBook = (int)scriptData.GetInt("maxBook");
					}
					if (list_state_mine[1].state >= 0)
					{
						timeOre = 3600f - (scriptData.GetFloat("total_time_ore").Value / 1000f);
						countOre = (int)scriptData.GetInt("count_mat_ore");
						arr_rand_ore = scriptData.GetIntList("list_rand_ore");
						maxOre = (int)scriptData.GetInt("maxOre");
					}
					// Owned backgrounds and the current one come straight from the response.
					list_nameBG = response.ScriptData.GetStringList("listMyBG");
					nameCurrentBG = response.ScriptData.GetString("nameCurrentBG");
					List<GSData> inventoryList = response.ScriptData.GetGSDataList("inventory");
					list_model_inv.Clear();
					for (i = 0; i < inventoryList.Count; i++)
					{
						JSONObject inventoryJson = new JSONObject(inventoryList[i].JSON, -2, false, false);
						ModelDetailInventory modelDetailInventory = new ModelDetailInventory();
						modelDetailInventory.ParseData(inventoryJson);
						list_model_inv.Add(modelDetailInventory);
					}
					List<GSData> stateHeroList = response.ScriptData.GetGSDataList("state_hero");
					list_model_state.Clear();
					for (i = 0; i < stateHeroList.Count; i++)
					{
						JSONObject stateHeroJson = new JSONObject(stateHeroList[i].JSON, -2, false, false);
						ModelStateHero modelStateHero = new ModelStateHero();
						modelStateHero.ParseData(stateHeroJson);
						list_model_state.Add(modelStateHero);
					}
					// Each hero is parsed together with the state at the same index, so
					// list_model_state must hold at least as many entries as the hero list, which
					// is why it is built first.
					List<GSData> heroList = response.ScriptData.GetGSDataList("hero");
					List<GSData> enemyList = response.ScriptData.GetGSDataList("enemy");
					List<GSData> upgradeList = response.ScriptData.GetGSDataList("upgrade");
					list_model_item.Clear();
					for (i = 0; i < heroList.Count; i++)
					{
						JSONObject heroJson = new JSONObject(heroList[i].JSON, -2, false, false);
						ModelItemHero modelItemHero = new ModelItemHero();
						modelItemHero.ParseData(heroJson, list_model_state[i]);
						list_model_item.Add(modelItemHero);
					}
					list_model_upgrade.Clear();
					for (i = 0; i < upgradeList.Count; i++)
					{
						JSONObject upgradeJson = new JSONObject(upgradeList[i].JSON, -2, false, false);
						ModelUpgrade modelUpgrade = new ModelUpgrade();
						modelUpgrade.ParseData(upgradeJson);
						list_model_upgrade.Add(modelUpgrade);
					}
					list_model_enemy.Clear();
					for (i = 0; i < enemyList.Count; i++)
					{
						JSONObject enemyJson = new JSONObject(enemyList[i].JSON, -2, false, false);
						ModelEnemy modelEnemy = new ModelEnemy();
						modelEnemy.ParseData(enemyJson);
						list_model_enemy.Add(modelEnemy);
					}
					// New ModelEnemy objects are copied field by field, giving a second list that
					// later edits to list_model_enemy entries do not reach.
					list_model_enemyDefaut.Clear();
					for (i = 0; i < list_model_enemy.Count; i++)
					{
						ModelEnemy enemyCopy = new ModelEnemy();
						enemyCopy.id = list_model_enemy[i].id;
						enemyCopy.damage = list_model_enemy[i].damage;
						enemyCopy.hp = list_model_enemy[i].hp;
						enemyCopy.gold = list_model_enemy[i].gold;
						enemyCopy.name_enemy = list_model_enemy[i].name_enemy;
						enemyCopy.rangeattack = list_model_enemy[i].rangeattack;
						enemyCopy.speed = list_model_enemy[i].speed;
						enemyCopy.exp = list_model_enemy[i].exp;
						enemyCopy.attack_speed = list_model_enemy[i].attack_speed;
						enemyCopy.defense = list_model_enemy[i].defense;
						list_model_enemyDefaut.Add(enemyCopy);
					}
					List<GSData> rewardList = response.ScriptData.GetGSDataList("list_reward");
					list_model_reward.Clear();
					for (i = 0; i < rewardList.Count; i++)
					{
						JSONObject rewardJson = new JSONObject(rewardList[i].JSON, -2, false, false);
						ModelItemReward modelItemReward = new ModelItemReward();
						modelItemReward.ParseData(rewardJson);
						list_model_reward.Add(modelItemReward);
					}
					// Daily reward progress is copied as is from the response.
					index_day = (int)response.ScriptData.GetInt("daysInARow");
					count_reward = (int)response.ScriptData.GetInt("count_day");
					check_reward = (int)response.ScriptData.GetInt("check_reward");
					// A new player's local prefs are wiped, including isAuthent and any saved
					// token, before the tutorial and gift checks below read them.
					if (response.NewPlayer == true)
					{
						PlayerPrefs.DeleteAll();
					}
					if (!PlayerPrefs.HasKey("isGiftAuto"))
					{
						isgiftauto = true;
					}
					// All three conditions must hold, so a new account that already has a wave
					// above 0 skips the tutorial.
					if (!PlayerPrefs.HasKey("isTutorial") && response.NewPlayer == true && (int)wave == 0)
					{
						isTutorial = true;
					}
					usingAuto = (int)response.ScriptData.GetInt("usingAuto");
					// These two lists are assigned before CheckRewardsNews runs, because its
					// response falls back on them when the server's check list is empty.
					list_collected = scriptData.GetIntList("list_collected");
					list_reward_iap = scriptData.GetIntList("list_reward_iap");
					CheckRewardsNews();
					gold_replay = (int)scriptData.GetInt("gold_replay");
					exp_replay = (long)scriptData.GetLong("exp_replay");
					hyperloop = (int)scriptData.GetInt("hyperloop");
					// The list is only parsed when present, and then its first element is read
					// directly, so a present list must not be empty.
					List<GSData> replayRewardList = scriptData.GetGSDataList("listrewards");
					if (replayRewardList != null)
					{
						JSONObject replayJson = new JSONObject(replayRewardList[0].JSON, -2, false, false);
						list_rewardReplay.ParseData(replayJson);
					}
					total_dollar = (int)scriptData.GetInt("total_dollar");
					numberBG = (int)scriptData.GetInt("numberbackground");
					ischeckrewardsbate = (int)scriptData.GetInt("ischeckrewardsbate");
					money = (long)scriptData.GetLong("money");
					gem = (int)scriptData.GetInt("gem");
					// The money and gem text is refreshed here, so TowerMain must already exist
					// when the response arrives.
					TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)money);
					TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)gem);
					isSumGold = true;
					isLoadData = true;
					// See deltaTime: the server's value is subtracted from 604800; the device path
					// stores it but does not hide the pack objects.
					deltaTime = 604800f - response.ScriptData.GetFloat("deltaTime").Value;
					pack_bg = response.ScriptData.GetInt("pack_bg").Value;
					// The first child of the gold shop object is shown with its timer only when
					// firstPay is 1; any other value hides it.
					if (response.ScriptData.GetInt("firstPay") == 1)
					{
						TowerMain.Instance.obj_shopgold.transform.GetChild(0).gameObject.SetActive(value: true);
						time_gold = response.ScriptData.GetLong("time_gold").Value;
					}
					else
					{
						TowerMain.Instance.obj_shopgold.transform.GetChild(0).gameObject.SetActive(value: false);
					}
					count_nc = response.ScriptData.GetInt("count_nc").Value;
					// Push registration follows only after a successful sign-in, using whatever
					// token has arrived by then.
					PushOff();
					Debug.Log("Device Authenticated...");
				}
				else
				{
					Debug.Log("Error Authenticating Device...");
					Debug.Log(response.Errors.JSON);
					// A forceUpdate error stops every running tween and shows the update popup,
					// whose button opens the store; other errors reopen the retry panel instead.
					if (response.Errors.ContainsKey("forceUpdate"))
					{
						Debug.Log("Loi");
						GameObject forceUpdatePopup = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SpawnEffect/ForceUpdate"), ScenesManager.Instance.transform);
						forceUpdatePopup.GetComponent<Canvas>().worldCamera = Camera.main;
						DOTween.KillAll();
						forceUpdatePopup.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
						{
							ForceUpdate();
						});
					}
					else
					{
						EventRetry();
					}
				}
			});
		}
		else
		{
			// Once a Facebook link has succeeded, isAuthent is 1 and every later sign-in goes
			// through the Facebook connection.
			ConnectFacebookToGameSparks();
		}
	}

	/// <summary>
	/// Opens the app's store listing through a market URL.
	/// </summary>
	private void ForceUpdate()
	{
		Application.OpenURL("market://details?id=com.ralrera.castlewar");
	}

	/// <summary>
	/// Runs TowerMain's error coroutine on this object, so the hint keeps running across scene
	/// loads while this object survives.
	/// </summary>
	public void ShowTextHint(string str)
	{
		StartCoroutine(TowerMain.Instance.ErrorConnection(str));
	}

	/// <summary>
	/// Shows the retry panel with its second child wired to AuthenticationDevice, after clearing
	/// earlier listeners so one press triggers one sign-in, and its third child wired to quit the
	/// application.
	/// </summary>
	public void EventRetry()
	{
		ScenesManager.Instance.PanelReytry.gameObject.SetActive(value: true);
		ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
		ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
		{
			AuthenticationDevice();
		});
		ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
		{
			Application.Quit();
		});
	}

	/// <summary>
	/// Only logs the connection state; nothing else depends on it here.
	/// </summary>
	public void OnGameSparksConnected(bool _isConnected)
	{
		if (_isConnected)
		{
			Debug.Log("GameSparks Connected...");
		}
		else
		{
			Debug.Log("GameSparks Not Connected...");
		}
	}

	/// <summary>
	/// Hides the retry panel and starts the Facebook connection, making sure the SDK is ready
	/// first.
	/// </summary>
	public void AuthencicationFacebook()
	{
		ScenesManager.Instance.PanelReytry.SetActive(value: false);
		// Nothing happens while the hero shop list is open, and the retry panel stays hidden.
		if (TowerMain.Instance.ShopListHero.activeSelf)
		{
			return;
		}
		Debug.Log("Connecting Facebook With GameSparks...");
		if (!FB.IsInitialized)
		{
			Debug.Log("Initializing Facebook...");
			// When the SDK is not ready, the connection runs as the FB.Init callback.
			FB.Init(ConnectFacebookToGameSparks);
		}
		else
		{
			FB.ActivateApp();
			ConnectFacebookToGameSparks();
		}
	}

	/// <summary>
	/// Uses the saved Facebook token when there is one, or logs in first to get and save a token,
	/// then sends a FacebookConnectRequest and parses the response much like the device path; the
	/// two branches below differ only in order and in a few UI steps.
	/// </summary>
	private void ConnectFacebookToGameSparks()
	{
		GSRequestData version = new GSRequestData();
		version.AddNumber("check_force", VERSION);
		// If Facebook is still not initialized, this method sends nothing.
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
			Debug.Log("Logging Into Facebook...");
			Debug.Log("Token:" + PlayerPrefs.GetString("token"));
			List<string> perms = new List<string>
			{
				"public_profile",
				"email",
				"user_friends"
			};
			// Without a saved token, the player logs in with the listed read permissions and the
			// resulting access token is saved under "token" before connecting.
			if (!PlayerPrefs.HasKey("token"))
			{
				FB.LogInWithReadPermissions(perms, delegate(ILoginResult result)
				{
					PlayerPrefs.SetString("token", AccessToken.CurrentAccessToken.TokenString);
					// The connect request carries the same check_force script data as device
					// sign-in and asks GameSparks to sync the display name.
					new FacebookConnectRequest().SetAccessToken(PlayerPrefs.GetString("token")).SetDoNotLinkToCurrentPlayer(doNotLinkToCurrentPlayer: false).SetSwitchIfPossible(switchIfPossible: false).SetSyncDisplayName(syncDisplayName: true)
						.SetScriptData(version)
						.Send(delegate(AuthenticationResponse fbauth_response)
						{
							if (!fbauth_response.HasErrors)
							{
								Debug.Log("GameSparks Authenticated With Facebook...");
								Event_CheckDevice();
								name_fb = fbauth_response.DisplayName;
								ID_GameSparks = fbauth_response.UserId;
								GSData scriptData = fbauth_response.ScriptData;
								int idPlayer = (int)scriptData.GetInt("id_player");
								UserID = $"{idPlayer,6:000000}";
								ID_Player = idPlayer.ToString();
								// Unlike the device path, this path also writes the UID label.
								TowerMain.Instance.txt_uid.text = "UID: " + UserID;
								level = (int)scriptData.GetInt("data_level");
								wave = (int)scriptData.GetInt("data_wave");
								// The current wave is reset to the loaded index with power 20 and
								// both coefficients 1, then GameManager refreshes its wave info.
								GameManager.Instance.wavecurrent.waveindex = wave;
								GameManager.Instance.wavecurrent.power = 20f;
								GameManager.Instance.wavecurrent.coefficientpower = 1f;
								GameManager.Instance.wavecurrent.coefficientmoney = 1f;
								GameManager.Instance.UpdateInfoWave();
								level_castle = (int)scriptData.GetInt("level_castle");
								level_archer = (int)scriptData.GetInt("level_archer");
								price_upgrade_archer = (int)scriptData.GetInt("price_archer");
								price_upgrade_castle = (int)scriptData.GetInt("price_castle");
								auto = (int)scriptData.GetInt("auto");
								numberBG = (int)scriptData.GetInt("numberbackground");
								List<GSData> replayRewardList = scriptData.GetGSDataList("listrewards");
								if (replayRewardList != null)
								{
									JSONObject replayJson = new JSONObject(replayRewardList[0].JSON, -2, false, false);
									list_rewardReplay.ParseData(replayJson);
								}
								starter_pack = (int)scriptData.GetInt("starter_pack");
								advance_pack = (int)scriptData.GetInt("advance_pack");
								blitz_pack = (int)scriptData.GetInt("blitz_pack");
								string json = scriptData.GetGSData("list_iap").JSON;
								JSONObject iapJson = new JSONObject(json, -2, false, false);
								list_iap = iapJson.keys;
								deltaTime = 604800f - fbauth_response.ScriptData.GetFloat("deltaTime").Value;
								// Each pack object is hidden once it has been bought or when
								// deltaTime has run down to 0 or below.
								if (starter_pack == 1 || deltaTime <= 0f)
								{
									TowerMain.Instance.obj_stater_pack.SetActive(value: false);
								}
								if (advance_pack == 1 || deltaTime <= 0f)
								{
									TowerMain.Instance.obj_advance_pack.SetActive(value: false);
								}
								if (blitz_pack == 1 || deltaTime <= 0f)
								{
									TowerMain.Instance.obj_blitz_pack.SetActive(value: false);
								}
								// Same fallback as on the device path: if reading as numbers
								// throws, both values are parsed from strings.
								try
								{
									exp = scriptData.GetFloat("exp").Value;
									max_exp = scriptData.GetFloat("max_exp").Value;
								}
								catch (Exception)
								{
									exp = float.Parse(scriptData.GetString("exp"));
									max_exp = float.Parse(scriptData.GetString("max_exp"));
								}
								max_gem = (int)scriptData.GetInt("max_gem");
								index_boss = (int)scriptData.GetInt("index");
								meika_day = (int)scriptData.GetInt("meika");
								daimyo_day = (int)scriptData.GetInt("daimyo");
								shogun_day = (int)scriptData.GetInt("shogun");
								isShogun = (int)scriptData.GetInt("isShogun");
								isDaimyo = (int)scriptData.GetInt("isDaimyo");
								if (meika_day > 0)
								{
									percent_meika = 0.2f;
								}
								if (daimyo_day > 0)
								{
									percent_daimyo = 0.5f;
								}
								if (shogun_day > 0)
								{
									percent_shogun = 1f;
								}
								if (isShogun == 1)
								{
									auto_shogun = 150;
								}
								if (isDaimyo == 1)
								{
									auto_daimyo = 50;
								}
								GSData skillTree = scriptData.GetGSData("skilltree");
								level_skilltree_exp = (int)skillTree.GetInt("level_exp");
								level_skilltree_gold = (int)skillTree.GetInt("level_gold");
								level_skilltree_damage_archer = (int)skillTree.GetInt("level_damage_archer");
								level_skilltree_damage_hero = (int)skillTree.GetInt("level_damage_hero");
								level_skilltree_as_archer = (int)skillTree.GetInt("level_as_archer");
								level_skilltree_damage_unit = (int)skillTree.GetInt("level_damage_unit");
								level_skilltree_cooldown = (int)skillTree.GetInt("level_cooldown");
								level_skilltree_timelife = (int)skillTree.GetInt("level_timelife");
								level_skilltree_as_hero = (int)skillTree.GetInt("level_as_hero");
								skill_point = (int)scriptData.GetInt("skill_point");
								GSData materials = scriptData.GetGSData("list_material");
								List<GSData> bookList = materials.GetGSDataList("book");
								int i;
								for (i = 0; i < bookList.Count; i++)
								{
									JSONObject bookJson = new JSONObject(bookList[i].JSON, -2, false, false);
									ancient_book_1 = (int)bookJson.GetField("ancient").i;
									archery_book_1 = (int)bookJson.GetField("archery").i;
									control_book_1 = (int)bookJson.GetField("control").i;
									guardian_book_1 = (int)bookJson.GetField("guardian").i;
									sealed_book_1 = (int)bookJson.GetField("sealed").i;
								}
								List<GSData> oreList = materials.GetGSDataList("ore");
								int j;
								for (j = 0; j < oreList.Count; j++)
								{
									JSONObject oreJson = new JSONObject(oreList[j].JSON, -2, false, false);
									opal_ore_1 = (int)oreJson.GetField("opal").i;
									emerald_ore_1 = (int)oreJson.GetField("emerald").i;
									garnet_ore_1 = (int)oreJson.GetField("garnet").i;
									saphire_ore_1 = (int)oreJson.GetField("saphire").i;
									topaz_ore_1 = (int)oreJson.GetField("topaz").i;
								}
								list_nameBG = scriptData.GetStringList("listMyBG");
								nameCurrentBG = scriptData.GetString("nameCurrentBG");
								List<GSData> inventoryList = scriptData.GetGSDataList("inventory");
								list_model_inv.Clear();
								for (i = 0; i < inventoryList.Count; i++)
								{
									JSONObject inventoryJson = new JSONObject(inventoryList[i].JSON, -2, false, false);
									ModelDetailInventory modelDetailInventory = new ModelDetailInventory();
									modelDetailInventory.ParseData(inventoryJson);
									list_model_inv.Add(modelDetailInventory);
								}
								List<GSData> mineList = fbauth_response.ScriptData.GetGSDataList("shop_mine");
								// The list has just been cleared, so the Count check passes and
								// the list is rebuilt from this response every time; the same
								// holds for the lists below.
								list_mine.Clear();
								if (list_mine.Count == 0)
								{
									for (i = 0; i < mineList.Count; i++)
									{
										JSONObject mineJson = new JSONObject(mineList[i].JSON, -2, false, false);
										ModelMine modelMine = new ModelMine();
										modelMine.ParseData(mineJson);
										list_mine.Add(modelMine);
									}
								}
								List<GSData> stateMineList = fbauth_response.ScriptData.GetGSDataList("list_state_mine");
								list_state_mine.Clear();
								if (list_state_mine.Count == 0)
								{
									Debug.Log("state_mine");
									for (i = 0; i < stateMineList.Count; i++)
									{
										JSONObject stateMineJson = new JSONObject(stateMineList[i].JSON, -2, false, false);
										ModelStateMine modelStateMine = new ModelStateMine();
										modelStateMine.ParseData(stateMineJson);
										list_state_mine.Add(modelStateMine);
									}
									// The response must contain at least two mine states, since
									// indexes 0 and 1 are read directly.
									if (list_state_mine[0].state >= 0)
									{
										timeBook = 3600f - (scriptData.GetFloat("total_time_book").Value / 1000f);
										countBook = (int)scriptData.GetInt("count_mat_book");
										arr_rand_book = scriptData.GetIntList("list_rand_book");
										maxBook = (int)scriptData.GetInt("maxBook");
									}
									if (list_state_mine[1].state >= 0)
									{
										timeOre = 3600f - (scriptData.GetFloat("total_time_ore").Value / 1000f);
										countOre = (int)scriptData.GetInt("count_mat_ore");
										arr_rand_ore = scriptData.GetIntList("list_rand_ore");
										maxOre = (int)scriptData.GetInt("maxOre");
									}
								}
								ischeckrewardsbate = (int)scriptData.GetInt("ischeckrewardsbate");
								List<GSData> stateHeroList = fbauth_response.ScriptData.GetGSDataList("state_hero");
								list_model_state.Clear();
								if (list_model_state.Count == 0)
								{
									Debug.Log("state hero");
									for (i = 0; i < stateHeroList.Count; i++)
									{
										JSONObject stateHeroJson = new JSONObject(stateHeroList[i].JSON, -2, false, false);
										ModelStateHero modelStateHero = new ModelStateHero();
										modelStateHero.ParseData(stateHeroJson);
										list_model_state.Add(modelStateHero);
									}
								}
								List<GSData> heroList = fbauth_response.ScriptData.GetGSDataList("hero");
								List<GSData> enemyList = fbauth_response.ScriptData.GetGSDataList("enemy");
								List<GSData> upgradeList = fbauth_response.ScriptData.GetGSDataList("upgrade");
								list_model_item.Clear();
								if (list_model_item.Count == 0)
								{
									for (i = 0; i < heroList.Count; i++)
									{
										JSONObject heroJson = new JSONObject(heroList[i].JSON, -2, false, false);
										ModelItemHero modelItemHero = new ModelItemHero();
										// list_model_state must be at least as long as the hero
										// list, since each hero takes the state at its own index.
										modelItemHero.ParseData(heroJson, list_model_state[i]);
										list_model_item.Add(modelItemHero);
									}
								}
								list_model_upgrade.Clear();
								if (list_model_upgrade.Count == 0)
								{
									for (i = 0; i < upgradeList.Count; i++)
									{
										JSONObject upgradeJson = new JSONObject(upgradeList[i].JSON, -2, false, false);
										ModelUpgrade modelUpgrade = new ModelUpgrade();
										modelUpgrade.ParseData(upgradeJson);
										list_model_upgrade.Add(modelUpgrade);
									}
								}
								list_model_enemy.Clear();
								if (list_model_enemy.Count == 0)
								{
									for (i = 0; i < enemyList.Count; i++)
									{
										JSONObject enemyJson = new JSONObject(enemyList[i].JSON, -2, false, false);
										ModelEnemy modelEnemy = new ModelEnemy();
										modelEnemy.ParseData(enemyJson);
										list_model_enemy.Add(modelEnemy);
									}
								}
								list_model_enemyDefaut.Clear();
								if (list_model_enemyDefaut.Count == 0)
								{
									for (i = 0; i < list_model_enemy.Count; i++)
									{
										ModelEnemy enemyCopy = new ModelEnemy();
										enemyCopy.id = list_model_enemy[i].id;
										enemyCopy.damage = list_model_enemy[i].damage;
										enemyCopy.hp = list_model_enemy[i].hp;
										enemyCopy.gold = list_model_enemy[i].gold;
										enemyCopy.name_enemy = list_model_enemy[i].name_enemy;
										enemyCopy.rangeattack = list_model_enemy[i].rangeattack;
										enemyCopy.speed = list_model_enemy[i].speed;
										enemyCopy.exp = list_model_enemy[i].exp;
										enemyCopy.attack_speed = list_model_enemy[i].attack_speed;
										enemyCopy.defense = list_model_enemy[i].defense;
										list_model_enemyDefaut.Add(enemyCopy);
									}
								}
								List<GSData> rewardList = fbauth_response.ScriptData.GetGSDataList("list_reward");
								list_model_reward.Clear();
								if (list_model_reward.Count == 0)
								{
									for (i = 0; i < rewardList.Count; i++)
									{
										JSONObject rewardJson = new JSONObject(rewardList[i].JSON, -2, false, false);
										ModelItemReward modelItemReward = new ModelItemReward();
										modelItemReward.ParseData(rewardJson);
										list_model_reward.Add(modelItemReward);
									}
								}
								index_day = (int)fbauth_response.ScriptData.GetInt("daysInARow");
								count_reward = (int)fbauth_response.ScriptData.GetInt("count_day");
								check_reward = (int)fbauth_response.ScriptData.GetInt("check_reward");
								total_dollar = (int)fbauth_response.ScriptData.GetInt("total_dollar");
								money = (long)scriptData.GetLong("money");
								gem = (int)scriptData.GetInt("gem");
								TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)money);
								TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)gem);
								isSumGold = true;
								isLoadData = true;
								// A successful connection marks the device as authenticated, so
								// the next AuthenticationDevice call skips device sign-in.
								PlayerPrefs.SetInt("isAuthent", 1);
								TowerMain.Instance.obj_fb.SetActive(value: false);
								list_collected = scriptData.GetIntList("list_collected");
								list_reward_iap = scriptData.GetIntList("list_reward_iap");
								// The two lists it falls back on were assigned just above.
								CheckRewardsNews();
								gold_replay = (int)scriptData.GetInt("gold_replay");
								exp_replay = (long)scriptData.GetLong("exp_replay");
								hyperloop = (int)scriptData.GetInt("hyperloop");
								if (fbauth_response.ScriptData.GetInt("firstPay") == 1)
								{
									TowerMain.Instance.obj_shopgold.transform.GetChild(0).gameObject.SetActive(value: true);
									time_gold = fbauth_response.ScriptData.GetLong("time_gold").Value;
								}
								else
								{
									TowerMain.Instance.obj_shopgold.transform.GetChild(0).gameObject.SetActive(value: false);
								}
								count_nc = fbauth_response.ScriptData.GetInt("count_nc").Value;
								usingAuto = fbauth_response.ScriptData.GetInt("usingAuto").Value;
								pack_bg = fbauth_response.ScriptData.GetInt("pack_bg").Value;
								PushOff();
								// externalIds_FB still holds the value from the previous sign-in
								// here, so this branch runs when the account was last loaded
								// without a Facebook link, and it rebuilds the tower scene from
								// the newly loaded data.
								if (externalIds_FB == "undefined")
								{
									max_gem = (int)scriptData.GetInt("max_gem");
									TowerMain.Instance.txtMaxGem.GetComponent<Text>().text = "MAX: " + max_gem;
									// The loop stops above index 0, so the first archer child
									// stays and every other one is destroyed.
									for (i = TowerMain.Instance.parentArcher.childCount - 1; i > 0; i--)
									{
										UnityEngine.Object.Destroy(TowerMain.Instance.parentArcher.GetChild(i).gameObject);
									}
									// The first child of every slot is destroyed before InitSlot
									// rebuilds the slots.
									for (i = TowerMain.Instance.list_slot.Length - 1; i > -1; i--)
									{
										if (TowerMain.Instance.list_slot[i].childCount > 0)
										{
											UnityEngine.Object.Destroy(TowerMain.Instance.list_slot[i].GetChild(0).gameObject);
										}
									}
									TowerMain.Instance.SetIndexUI();
									// Castle level 3 gives hp 200 + 2 * 50 = 300 and mana 100 + 2
									// * 10 = 120.
									TowerMain.Instance.hp = 200 + (level_castle - 1) * 50;
									TowerMain.Instance.mana = 100 + (level_castle - 1) * 10;
									TowerMain.Instance.txt_mana.text = TowerMain.Instance.mana + string.Empty;
									TowerMain.Instance.txt_hp.text = TowerMain.Instance.hp + string.Empty;
									TowerMain.Instance.InitSlot();
									// Levels 6 to 26 use the second tower sprite and 27 and above
									// the third; levels 5 and below keep whatever sprite is
									// already set.
									if (level_castle > 5 && level_castle < 27)
									{
										TowerMain.Instance.gameObject.GetComponent<SpriteRenderer>().sprite = TowerMain.Instance.tower_2;
									}
									else if (level_castle >= 27)
									{
										TowerMain.Instance.gameObject.GetComponent<SpriteRenderer>().sprite = TowerMain.Instance.tower_3;
									}
									TowerMain.Instance.lsarcher.Clear();
									TowerMain.Instance.lsarcher.Add(TowerMain.Instance.archerFrist);
									TowerMain.Instance.checkp = TowerMain.Instance.archerFrist.transform.position;
									// At most 20 archers are created at start; for example archer
									// level 25 creates 20.
									if (level_archer <= 20)
									{
										TowerMain.Instance.CreatArcherStart(level_archer);
									}
									else
									{
										TowerMain.Instance.CreatArcherStart(20);
									}
									TowerMain.Instance.LoadStartData();
									TowerMain.Instance.ShowIconVip();
									TowerMain.Instance.ShowSkinArcher();
									if ((int)wave >= 20)
									{
										TowerMain.Instance.obj_tokingdom.SetActive(value: true);
									}
									else
									{
										TowerMain.Instance.obj_tokingdom.SetActive(value: false);
									}
									TowerMain.Instance.ArletKingdom();
									list_collected = scriptData.GetIntList("list_collected");
									list_reward_iap = scriptData.GetIntList("list_reward_iap");
									CheckRewardsNews();
									gold_replay = (int)scriptData.GetInt("gold_replay");
									exp_replay = (long)scriptData.GetLong("exp_replay");
									hyperloop = (int)scriptData.GetInt("hyperloop");
									TowerMain.Instance.ShowIconVip();
									total_dollar = (int)scriptData.GetInt("total_dollar");
									Debug.Log("Click FB");
								}
								// The fb_id and avatar URL are only updated after the branch
								// above, so the branch compared the previous value.
								externalIds_FB = scriptData.GetString("fb_id");
								urlAvatar = "http://graph.facebook.com/" + externalIds_FB + "/picture?width=100&height=100";
							}
							else
							{
								// A rejected access token is deleted and the whole Facebook flow
								// restarts, which logs in again because no token is saved anymore;
								// other errors open the retry panel.
								if (fbauth_response.Errors.ContainsKey("accessToken"))
								{
									PlayerPrefs.DeleteKey("token");
									AuthencicationFacebook();
								}
								else
								{
									EventRetry();
								}
								Debug.LogWarning(fbauth_response.Errors.JSON);
							}
						});
				});
			}
			else
			{
				// With a token already saved, the connection is sent right away without a Facebook
				// login.
				Debug.Log("Logged In, Connecting GS via FB..");
				new FacebookConnectRequest().SetAccessToken(PlayerPrefs.GetString("token")).SetDoNotLinkToCurrentPlayer(doNotLinkToCurrentPlayer: false).SetSwitchIfPossible(switchIfPossible: false).SetSyncDisplayName(syncDisplayName: true)
					.SetScriptData(version)
					.Send(delegate(AuthenticationResponse fbauth_response)
					{
						if (!fbauth_response.HasErrors)
						{
							Debug.Log("GameSparks Authenticated With Facebook...");
							name_fb = fbauth_response.DisplayName;
							ID_GameSparks = fbauth_response.UserId;
							Event_CheckDevice();
							GSData scriptData = fbauth_response.ScriptData;
							int idPlayer = (int)scriptData.GetInt("id_player");
							UserID = $"{idPlayer,6:000000}";
							ID_Player = idPlayer.ToString();
							TowerMain.Instance.txt_uid.text = "UID: " + UserID;
							level = (int)scriptData.GetInt("data_level");
							wave = (int)scriptData.GetInt("data_wave");
							GameManager.Instance.wavecurrent.waveindex = wave;
							GameManager.Instance.wavecurrent.power = 20f;
							GameManager.Instance.wavecurrent.coefficientpower = 1f;
							GameManager.Instance.wavecurrent.coefficientmoney = 1f;
							GameManager.Instance.UpdateInfoWave();
							level_castle = (int)scriptData.GetInt("level_castle");
							level_archer = (int)scriptData.GetInt("level_archer");
							price_upgrade_archer = (int)scriptData.GetInt("price_archer");
							price_upgrade_castle = (int)scriptData.GetInt("price_castle");
							auto = (int)scriptData.GetInt("auto");
							List<GSData> replayRewardList = scriptData.GetGSDataList("listrewards");
							if (replayRewardList != null)
							{
								JSONObject replayJson = new JSONObject(replayRewardList[0].JSON, -2, false, false);
								list_rewardReplay.ParseData(replayJson);
							}
							numberBG = (int)scriptData.GetInt("numberbackground");
							ischeckrewardsbate = (int)scriptData.GetInt("ischeckrewardsbate");
							starter_pack = (int)scriptData.GetInt("starter_pack");
							advance_pack = (int)scriptData.GetInt("advance_pack");
							blitz_pack = (int)scriptData.GetInt("blitz_pack");
							string json = scriptData.GetGSData("list_iap").JSON;
							JSONObject iapJson = new JSONObject(json, -2, false, false);
							list_iap = iapJson.keys;
							deltaTime = 604800f - fbauth_response.ScriptData.GetFloat("deltaTime").Value;
							if (starter_pack == 1 || deltaTime <= 0f)
							{
								TowerMain.Instance.obj_stater_pack.SetActive(value: false);
							}
							if (advance_pack == 1 || deltaTime <= 0f)
							{
								TowerMain.Instance.obj_advance_pack.SetActive(value: false);
							}
							if (blitz_pack == 1 || deltaTime <= 0f)
							{
								TowerMain.Instance.obj_blitz_pack.SetActive(value: false);
							}
							try
							{
								exp = scriptData.GetFloat("exp").Value;
								max_exp = scriptData.GetFloat("max_exp").Value;
							}
							catch (Exception)
							{
								exp = float.Parse(scriptData.GetString("exp"));
								max_exp = float.Parse(scriptData.GetString("max_exp"));
							}
							max_gem = (int)scriptData.GetInt("max_gem");
							index_boss = (int)scriptData.GetInt("index");
							meika_day = (int)scriptData.GetInt("meika");
							daimyo_day = (int)scriptData.GetInt("daimyo");
							shogun_day = (int)scriptData.GetInt("shogun");
							isShogun = (int)scriptData.GetInt("isShogun");
							isDaimyo = (int)scriptData.GetInt("isDaimyo");
							if (meika_day > 0)
							{
								percent_meika = 0.2f;
							}
							if (daimyo_day > 0)
							{
								percent_daimyo = 0.5f;
							}
							if (shogun_day > 0)
							{
								percent_shogun = 1f;
							}
							if (isShogun == 1)
							{
								auto_shogun = 150;
							}
							if (isDaimyo == 1)
							{
								auto_daimyo = 50;
							}
							GSData skillTree = scriptData.GetGSData("skilltree");
							level_skilltree_exp = (int)skillTree.GetInt("level_exp");
							level_skilltree_gold = (int)skillTree.GetInt("level_gold");
							level_skilltree_damage_archer = (int)skillTree.GetInt("level_damage_archer");
							level_skilltree_damage_hero = (int)skillTree.GetInt("level_damage_hero");
							level_skilltree_as_archer = (int)skillTree.GetInt("level_as_archer");
							level_skilltree_damage_unit = (int)skillTree.GetInt("level_damage_unit");
							level_skilltree_cooldown = (int)skillTree.GetInt("level_cooldown");
							level_skilltree_timelife = (int)skillTree.GetInt("level_timelife");
							level_skilltree_as_hero = (int)skillTree.GetInt("level_as_hero");
							skill_point = (int)scriptData.GetInt("skill_point");
							GSData materials = scriptData.GetGSData("list_material");
							List<GSData> bookList = materials.GetGSDataList("book");
							int i;
							for (i = 0; i < bookList.Count; i++)
							{
								JSONObject bookJson = new JSONObject(bookList[i].JSON, -2, false, false);
								ancient_book_1 = (int)bookJson.GetField("ancient").i;
								archery_book_1 = (int)bookJson.GetField("archery").i;
								control_book_1 = (int)bookJson.GetField("control").i;
								guardian_book_1 = (int)bookJson.GetField("guardian").i;
								sealed_book_1 = (int)bookJson.GetField("sealed").i;
							}
							List<GSData> oreList = materials.GetGSDataList("ore");
							int j;
							for (j = 0; j < oreList.Count; j++)
							{
								JSONObject oreJson = new JSONObject(oreList[j].JSON, -2, false, false);
								opal_ore_1 = (int)oreJson.GetField("opal").i;
								emerald_ore_1 = (int)oreJson.GetField("emerald").i;
								garnet_ore_1 = (int)oreJson.GetField("garnet").i;
								saphire_ore_1 = (int)oreJson.GetField("saphire").i;
								topaz_ore_1 = (int)oreJson.GetField("topaz").i;
							}
							List<GSData> mineList = fbauth_response.ScriptData.GetGSDataList("shop_mine");
							list_mine.Clear();
							if (list_mine.Count == 0)
							{
								for (i = 0; i < mineList.Count; i++)
								{
									JSONObject mineJson = new JSONObject(mineList[i].JSON, -2, false, false);
									ModelMine modelMine = new ModelMine();
									modelMine.ParseData(mineJson);
									list_mine.Add(modelMine);
								}
							}
							List<GSData> stateMineList = fbauth_response.ScriptData.GetGSDataList("list_state_mine");
							list_state_mine.Clear();
							if (list_state_mine.Count == 0)
							{
								Debug.Log("state_mine");
								for (i = 0; i < stateMineList.Count; i++)
								{
									JSONObject stateMineJson = new JSONObject(stateMineList[i].JSON, -2, false, false);
									ModelStateMine modelStateMine = new ModelStateMine();
									modelStateMine.ParseData(stateMineJson);
									list_state_mine.Add(modelStateMine);
								}
								if (list_state_mine[0].state >= 0)
								{
									timeBook = 3600f - (scriptData.GetFloat("total_time_book").Value / 1000f);
									countBook = (int)scriptData.GetInt("count_mat_book");
									arr_rand_book = scriptData.GetIntList("list_rand_book");
									maxBook = (int)scriptData.GetInt("maxBook");
								}
								if (list_state_mine[1].state >= 0)
								{
									timeOre = 3600f - (scriptData.GetFloat("total_time_ore").Value / 1000f);
									countOre = (int)scriptData.GetInt("count_mat_ore");
									arr_rand_ore = scriptData.GetIntList("list_rand_ore");
									maxOre = (int)scriptData.GetInt("maxOre");
								}
							}
							list_nameBG = scriptData.GetStringList("listMyBG");
							nameCurrentBG = scriptData.GetString("nameCurrentBG");
							List<GSData> inventoryList = scriptData.GetGSDataList("inventory");
							list_model_inv.Clear();
							for (i = 0; i < inventoryList.Count; i++)
							{
								JSONObject inventoryJson = new JSONObject(inventoryList[i].JSON, -2, false, false);
								ModelDetailInventory modelDetailInventory = new ModelDetailInventory();
								modelDetailInventory.ParseData(inventoryJson);
								list_model_inv.Add(modelDetailInventory);
							}
							List<GSData> stateHeroList = fbauth_response.ScriptData.GetGSDataList("state_hero");
							list_model_state.Clear();
							if (list_model_state.Count == 0)
							{
								Debug.Log("state hero");
								for (i = 0; i < stateHeroList.Count; i++)
								{
									JSONObject stateHeroJson = new JSONObject(stateHeroList[i].JSON, -2, false, false);
									ModelStateHero modelStateHero = new ModelStateHero();
									modelStateHero.ParseData(stateHeroJson);
									list_model_state.Add(modelStateHero);
								}
							}
							List<GSData> heroList = fbauth_response.ScriptData.GetGSDataList("hero");
							List<GSData> enemyList = fbauth_response.ScriptData.GetGSDataList("enemy");
							List<GSData> upgradeList = fbauth_response.ScriptData.GetGSDataList("upgrade");
							list_model_item.Clear();
							if (list_model_item.Count == 0)
							{
								for (i = 0; i < heroList.Count; i++)
								{
									JSONObject heroJson = new JSONObject(heroList[i].JSON, -2, false, false);
									ModelItemHero modelItemHero = new ModelItemHero();
									modelItemHero.ParseData(heroJson, list_model_state[i]);
									list_model_item.Add(modelItemHero);
								}
							}
							list_model_upgrade.Clear();
							if (list_model_upgrade.Count == 0)
							{
								for (i = 0; i < upgradeList.Count; i++)
								{
									JSONObject upgradeJson = new JSONObject(upgradeList[i].JSON, -2, false, false);
									ModelUpgrade modelUpgrade = new ModelUpgrade();
									modelUpgrade.ParseData(upgradeJson);
									list_model_upgrade.Add(modelUpgrade);
								}
							}
							list_model_enemy.Clear();
							if (list_model_enemy.Count == 0)
							{
								for (i = 0; i < enemyList.Count; i++)
								{
									JSONObject enemyJson = new JSONObject(enemyList[i].JSON, -2, false, false);
									ModelEnemy modelEnemy = new ModelEnemy();
									modelEnemy.ParseData(enemyJson);
									list_model_enemy.Add(modelEnemy);
								}
							}
							list_model_enemyDefaut.Clear();
							if (list_model_enemyDefaut.Count == 0)
							{
								for (i = 0; i < list_model_enemy.Count; i++)
								{
									ModelEnemy enemyCopy = new ModelEnemy();
									enemyCopy.id = list_model_enemy[i].id;
									enemyCopy.damage = list_model_enemy[i].damage;
									enemyCopy.hp = list_model_enemy[i].hp;
									enemyCopy.gold = list_model_enemy[i].gold;
									enemyCopy.name_enemy = list_model_enemy[i].name_enemy;
									enemyCopy.rangeattack = list_model_enemy[i].rangeattack;
									enemyCopy.speed = list_model_enemy[i].speed;
									enemyCopy.exp = list_model_enemy[i].exp;
									enemyCopy.attack_speed = list_model_enemy[i].attack_speed;
									enemyCopy.defense = list_model_enemy[i].defense;
									list_model_enemyDefaut.Add(enemyCopy);
								}
							}
							List<GSData> rewardList = fbauth_response.ScriptData.GetGSDataList("list_reward");
							list_model_reward.Clear();
							if (list_model_reward.Count == 0)
							{
								for (i = 0; i < rewardList.Count; i++)
								{
									JSONObject rewardJson = new JSONObject(rewardList[i].JSON, -2, false, false);
									ModelItemReward modelItemReward = new ModelItemReward();
									modelItemReward.ParseData(rewardJson);
									list_model_reward.Add(modelItemReward);
								}
							}
							index_day = (int)fbauth_response.ScriptData.GetInt("daysInARow");
							count_reward = (int)fbauth_response.ScriptData.GetInt("count_day");
							check_reward = (int)fbauth_response.ScriptData.GetInt("check_reward");
							money = (long)scriptData.GetLong("money");
							gem = (int)scriptData.GetInt("gem");
							TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)money);
							TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)gem);
							isSumGold = true;
							isLoadData = true;
							PlayerPrefs.SetInt("isAuthent", 1);
							TowerMain.Instance.obj_fb.SetActive(value: false);
							list_collected = scriptData.GetIntList("list_collected");
							list_reward_iap = scriptData.GetIntList("list_reward_iap");
							CheckRewardsNews();
							gold_replay = (int)scriptData.GetInt("gold_replay");
							exp_replay = (long)scriptData.GetLong("exp_replay");
							hyperloop = (int)scriptData.GetInt("hyperloop");
							total_dollar = (int)scriptData.GetInt("total_dollar");
							if (fbauth_response.ScriptData.GetInt("firstPay") == 1)
							{
								TowerMain.Instance.obj_shopgold.transform.GetChild(0).gameObject.SetActive(value: true);
								time_gold = fbauth_response.ScriptData.GetLong("time_gold").Value;
							}
							else
							{
								TowerMain.Instance.obj_shopgold.transform.GetChild(0).gameObject.SetActive(value: false);
							}
							count_nc = fbauth_response.ScriptData.GetInt("count_nc").Value;
							usingAuto = fbauth_response.ScriptData.GetInt("usingAuto").Value;
							pack_bg = fbauth_response.ScriptData.GetInt("pack_bg").Value;
							PushOff();
							if (externalIds_FB == "undefined")
							{
								// A nonzero rebate flag spawns the gift background popup, whose
								// button moves that background into the inventory.
								if (ischeckrewardsbate != 0)
								{
									GameObject go = UnityEngine.Object.Instantiate(TowerMain.Instance.popupGiftBG, TowerMain.Instance.main_canvas);
									go.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
									{
										TowerMain.Instance.DoMoveBGtoInventory(go);
									});
								}
								// The background sprites are reloaded by name; the old effect is
								// destroyed and a new one is created only if a matching effect
								// prefab exists.
								nameCurrentBG = scriptData.GetString("nameCurrentBG");
								TowerMain.Instance.BG1.sprite = Resources.Load<Sprite>("BackGround/" + nameCurrentBG + "_1");
								TowerMain.Instance.BG2.sprite = Resources.Load<Sprite>("BackGround/" + nameCurrentBG + "_2");
								UnityEngine.Object.Destroy(TowerMain.Instance.EffectBG);
								GameObject effectPrefab = Resources.Load<GameObject>("BackGround/" + nameCurrentBG + "_Effect");
								if (effectPrefab != null)
								{
									TowerMain.Instance.EffectBG = UnityEngine.Object.Instantiate(effectPrefab);
								}
								max_gem = (int)scriptData.GetInt("max_gem");
								TowerMain.Instance.txtMaxGem.GetComponent<Text>().text = "MAX: " + max_gem;
								for (i = TowerMain.Instance.parentArcher.childCount - 1; i > 0; i--)
								{
									UnityEngine.Object.Destroy(TowerMain.Instance.parentArcher.GetChild(i).gameObject);
								}
								for (i = TowerMain.Instance.list_slot.Length - 1; i > -1; i--)
								{
									if (TowerMain.Instance.list_slot[i].childCount > 0)
									{
										UnityEngine.Object.Destroy(TowerMain.Instance.list_slot[i].GetChild(0).gameObject);
									}
								}
								TowerMain.Instance.SetIndexUI();
								TowerMain.Instance.hp = 200 + (level_castle - 1) * 50;
								TowerMain.Instance.mana = 100 + (level_castle - 1) * 10;
								TowerMain.Instance.txt_mana.text = TowerMain.Instance.mana + string.Empty;
								TowerMain.Instance.txt_hp.text = TowerMain.Instance.hp + string.Empty;
								TowerMain.Instance.InitSlot();
								if (level_castle > 5 && level_castle < 27)
								{
									TowerMain.Instance.gameObject.GetComponent<SpriteRenderer>().sprite = TowerMain.Instance.tower_2;
								}
								else if (level_castle >= 27)
								{
									TowerMain.Instance.gameObject.GetComponent<SpriteRenderer>().sprite = TowerMain.Instance.tower_3;
								}
								TowerMain.Instance.lsarcher.Clear();
								TowerMain.Instance.lsarcher.Add(TowerMain.Instance.archerFrist);
								TowerMain.Instance.checkp = TowerMain.Instance.archerFrist.transform.position;
								if (level_archer <= 20)
								{
									TowerMain.Instance.CreatArcherStart(level_archer);
								}
								else
								{
									TowerMain.Instance.CreatArcherStart(20);
								}
								TowerMain.Instance.LoadStartData();
								TowerMain.Instance.ShowIconVip();
								TowerMain.Instance.ShowSkinArcher();
								if ((int)wave >= 20)
								{
									TowerMain.Instance.obj_tokingdom.SetActive(value: true);
								}
								else
								{
									TowerMain.Instance.obj_tokingdom.SetActive(value: false);
								}
								TowerMain.Instance.ArletKingdom();
								list_collected = scriptData.GetIntList("list_collected");
								list_reward_iap = scriptData.GetIntList("list_reward_iap");
								CheckRewardsNews();
								gold_replay = (int)scriptData.GetInt("gold_replay");
								exp_replay = (long)scriptData.GetLong("exp_replay");
								hyperloop = (int)scriptData.GetInt("hyperloop");
								TowerMain.Instance.ShowIconVip();
								total_dollar = (int)scriptData.GetInt("total_dollar");
							}
							externalIds_FB = scriptData.GetString("fb_id");
							urlAvatar = "http://graph.facebook.com/" + externalIds_FB + "/picture?width=100&height=100";
						}
						else
						{
							if (fbauth_response.Errors.ContainsKey("accessToken"))
							{
								PlayerPrefs.DeleteKey("token");
								AuthencicationFacebook();
							}
							else
							{
								EventRetry();
							}
							Debug.LogWarning(fbauth_response.Errors.JSON);
						}
					});
			}
		}
	}

	/// <summary>
	/// Stores a graph result's texture as the avatar and ignores results without one.
	/// </summary>
	private void DisplayProfilePic(IGraphResult result)
	{
		if (result.Texture != null)
		{
			avaterFB = result.Texture;
		}
	}

	/// <summary>
	/// Sends level, exp and max_exp as PLAYER_DATA, with exp values converted to strings, and takes
	/// the level the server returns.
	/// </summary>
	public void PostPlayerData()
	{
		new LogEventRequest().SetEventKey("PLAYER_DATA").SetEventAttribute("LEVEL", (int)level).SetEventAttribute("EXP", exp + string.Empty)
			.SetEventAttribute("MAX_EXP", max_exp + string.Empty)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					GSData scriptData = response.ScriptData;
					level = (int)scriptData.GetInt("level");
				}
				else
				{
					Debug.Log("Error Posting Score...");
					Debug.Log(response.Errors);
				}
			});
	}

	/// <summary>
	/// Shows the loading spinner, reports a VIP gold gift, and on success clears isShogun and shows
	/// the server's money and max gem; the money parameter hides the field, so the field is reached
	/// through this.
	/// </summary>
	public void EventVipGoldGem(long money, int id)
	{
		// The spinner is created only if none exists, so overlapping calls share one; it rotates
		// 180 degrees per second for 100 incremental loops.
		if (TowerMain.Instance.icon_loading == null)
		{
			TowerMain.Instance.icon_loading = UnityEngine.Object.Instantiate(TowerMain.Instance.prb_icon_loading, TowerMain.Instance.main_canvas.transform);
			TowerMain.Instance.icon_loading.transform.GetChild(0).DORotate(new Vector3(0f, 0f, 180f), 1f, RotateMode.FastBeyond360).SetLoops(100, LoopType.Incremental);
		}
		new LogEventRequest().SetEventKey("GIFT_VIP").SetEventAttribute("GOLD", money).Send(delegate(LogEventResponse response)
		{
			if (!response.HasErrors)
			{
				if (TowerMain.Instance.icon_loading != null)
				{
					UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
				}
				// The coroutine is started by its name on IAPManager, so that method name must
				// exist there.
				IAPManager.Instance.StartCoroutine("SetEffectVipGoldGem");
				isShogun = 0;
				this.money = (long)response.ScriptData.GetLong("money");
				TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)this.money);
				TowerMain.Instance.txtMaxGem.GetComponent<Text>().text = "MAX: " + response.ScriptData.GetInt("max_gem");
			}
			else
			{
				Debug.Log(response.Errors.JSON);
			}
		});
	}

	/// <summary>
	/// Reports an in-app purchase with the dollar, gold, gem and max gem values and the shop id,
	/// then applies the server's totals and any item-specific effects chosen by IAPManager's
	/// current shop id.
	/// </summary>
	public void BuyGoldGemIAP(long money, int gem, int dollar)
	{
		if (TowerMain.Instance.icon_loading == null)
		{
			TowerMain.Instance.icon_loading = UnityEngine.Object.Instantiate(TowerMain.Instance.prb_icon_loading, TowerMain.Instance.main_canvas.transform);
			TowerMain.Instance.icon_loading.transform.GetChild(0).DORotate(new Vector3(0f, 0f, 180f), 1f, RotateMode.FastBeyond360).SetLoops(100, LoopType.Incremental);
		}
		ScenesManager.Instance.PanelReytry.SetActive(value: false);
		// Max gem is scaled before sending: with max_gem 50, shop id 7 sends 100 and shop id 8
		// sends 200.
		switch (IAPManager.Instance.id_item_shop)
		{
		case 7:
			max_gem = (int)max_gem * 2;
			break;
		case 8:
			max_gem = (int)max_gem * 4;
			break;
		}
		new LogEventRequest().SetEventKey("BUY_IAP").SetEventAttribute("DOLLAR", dollar).SetEventAttribute("GOLD", money)
			.SetEventAttribute("GEM", gem)
			.SetEventAttribute("MAX_GEM", (int)max_gem)
			.SetEventAttribute("ID_SHOP", IAPManager.Instance.id_item_shop)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					if (TowerMain.Instance.icon_loading != null)
					{
						UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					}
					IAPManager.Instance.StartCoroutine("SetEffect");
					total_dollar = (int)response.ScriptData.GetInt("total_dollar");
					this.money = (long)response.ScriptData.GetLong("money");
					this.gem = (int)response.ScriptData.GetInt("gem");
					TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)this.money);
					TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)this.gem);
					isAddGold = true;
					// The auto count is refreshed for shop ids 3 to 14 and for 18, 19 and 20; for
					// example id 5 updates it and id 15 does not.
					if ((IAPManager.Instance.id_item_shop > 2 && IAPManager.Instance.id_item_shop < 15) || IAPManager.Instance.id_item_shop == 18 || IAPManager.Instance.id_item_shop == 19 || IAPManager.Instance.id_item_shop == 20)
					{
						auto = (int)response.ScriptData.GetInt("auto");
					}
					// Ids 0 to 2 set the prefs flags "pack0" to "pack2" and raise the buy pack
					// event.
					if (IAPManager.Instance.id_item_shop < 3)
					{
						PlayerPrefs.SetInt("pack" + IAPManager.Instance.id_item_shop, 1);
						UpdateBuyPack();
					}
					// Ids 16 and 20 also update hyperloop; 20 therefore updates both auto and
					// hyperloop.
					if (IAPManager.Instance.id_item_shop == 16 || IAPManager.Instance.id_item_shop == 20)
					{
						hyperloop = (int)response.ScriptData.GetInt("hyperloop");
					}
					// Ids 15, 17 and 18 send their own follow-up pack event, which hides the pack
					// object once the server confirms it.
					if (IAPManager.Instance.id_item_shop == 15)
					{
						EventStarterPack();
					}
					if (IAPManager.Instance.id_item_shop == 17)
					{
						UnityEngine.Object.Destroy(TowerMain.Instance.obj_popup_advance);
						EventAdvancePack();
					}
					// Id 18 also switches on the daimyo tier locally and removes the blitz popup
					// before the blitz event.
					if (IAPManager.Instance.id_item_shop == 18)
					{
						isDaimyo = (int)response.ScriptData.GetInt("isDaimyo");
						daimyo_day = (int)response.ScriptData.GetInt("daimyo");
						percent_daimyo = 0.5f;
						TowerMain.Instance.obj_vip2.SetActive(value: true);
						UnityEngine.Object.Destroy(TowerMain.Instance.obj_popup_blitzkrieg);
						EventBlitzPack();
					}
					// Id 21 reloads the owned backgrounds and switches the two background sprites
					// to a fixed set.
					if (IAPManager.Instance.id_item_shop == 21)
					{
						list_nameBG = response.ScriptData.GetStringList("listMyBG");
						nameCurrentBG = response.ScriptData.GetString("nameCurrentBG");
						TowerMain.Instance.BG1.sprite = Resources.Load<Sprite>("BackGround/Armageddon_1");
						TowerMain.Instance.BG2.sprite = Resources.Load<Sprite>("BackGround/Armageddon_2");
						pack_bg = response.ScriptData.GetInt("pack_bg").Value;
					}
					Debug.Log("Add Gold Sucessfully...");
					TowerMain.Instance.txtMaxGem.GetComponent<Text>().text = "MAX: " + max_gem;
					if (response.ScriptData.ContainsKey("list_collected"))
					{
						list_collected = response.ScriptData.GetIntList("list_collected");
					}
					if (response.ScriptData.ContainsKey("list_reward_iap"))
					{
						list_reward_iap = response.ScriptData.GetIntList("list_reward_iap");
					}
					// The news alert is switched on when either list contains a 1 after the
					// optional updates above.
					if (list_reward_iap.IndexOf(1) != -1 || list_collected.IndexOf(1) != -1)
					{
						TowerMain.Instance.obj_alert_news.SetActive(value: true);
						TowerMain.Instance.EffectAlertNews(false);
					}
					// Here firstPay is read only when the key is present, and nothing hides the
					// gold shop badge when it is not 1.
					if (response.ScriptData.ContainsKey("firstPay") && response.ScriptData.GetInt("firstPay") == 1)
					{
						TowerMain.Instance.obj_shopgold.transform.GetChild(0).gameObject.SetActive(value: true);
						time_gold = response.ScriptData.GetLong("time_gold").Value;
					}
				}
				else
				{
					// On failure the earlier scaling is undone: with id 8, 200 / 4 gives back 50,
					// so a retry scales again from the original value.
					if (IAPManager.Instance.id_item_shop == 7)
					{
						max_gem = (int)max_gem / 2;
					}
					else if (IAPManager.Instance.id_item_shop == 8)
					{
						max_gem = (int)max_gem / 4;
					}
					UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					ScenesManager.Instance.PanelReytry.SetActive(value: true);
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
					// Retry repeats the call with the same arguments; both buttons' listeners are
					// cleared first, and the second button only hides the panel.
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
					{
						BuyGoldGemIAP(money, gem, dollar);
					});
					ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
					ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
					{
						ScenesManager.Instance.PanelReytry.SetActive(value: false);
					});
					Debug.Log("Error Add Gold...");
					Debug.Log(response.Errors.JSON);
				}
			});
	}

	/// <summary>
	/// Confirms the starter pack with the server, then raises its event, marks it bought and hides
	/// its object.
	/// </summary>
	private void EventStarterPack()
	{
		new LogEventRequest().SetEventKey("STARTER_PACK").Send(delegate(LogEventResponse response)
		{
			if (!response.HasErrors)
			{
				UpdateStarterPack();
				starter_pack = 1;
				TowerMain.Instance.obj_stater_pack.SetActive(value: false);
			}
		});
	}

	/// <summary>
	/// Same flow as the starter pack, for the advance pack.
	/// </summary>
	private void EventAdvancePack()
	{
		new LogEventRequest().SetEventKey("ADVANCE_PACK").Send(delegate(LogEventResponse response)
		{
			if (!response.HasErrors)
			{
				UpdateAdvancePack();
				advance_pack = 1;
				TowerMain.Instance.obj_advance_pack.SetActive(value: false);
			}
		});
	}

	/// <summary>
	/// Same flow as the starter pack, for the blitz pack.
	/// </summary>
	private void EventBlitzPack()
	{
		new LogEventRequest().SetEventKey("BLITZ_PACK").Send(delegate(LogEventResponse response)
		{
			if (!response.HasErrors)
			{
				UpdateBlitzPack();
				blitz_pack = 1;
				TowerMain.Instance.obj_blitz_pack.SetActive(value: false);
			}
		});
	}

	/// <summary>
	/// Charges the given gold as a BUY_SHOP purchase with no gems; on success TowerMain applies the
	/// castle upgrade and the totals are refreshed from account details.
	/// </summary>
	public void UpgradeCastle(int money)
	{
		if (TowerMain.Instance.icon_loading == null)
		{
			TowerMain.Instance.icon_loading = UnityEngine.Object.Instantiate(TowerMain.Instance.prb_icon_loading, TowerMain.Instance.main_canvas.transform);
			TowerMain.Instance.icon_loading.transform.GetChild(0).DORotate(new Vector3(0f, 0f, 180f), 1f, RotateMode.FastBeyond360).SetLoops(100, LoopType.Incremental);
		}
		ScenesManager.Instance.PanelReytry.SetActive(value: false);
		new LogEventRequest().SetEventKey("BUY_SHOP").SetEventAttribute("PURSE", money).SetEventAttribute("GEM", 0)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					if (TowerMain.Instance.icon_loading != null)
					{
						UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					}
					TowerMain.Instance.SetUpgradeCastle();
					// The purchase response is not read for currency; UpdataInfoPlayer sends a
					// second request to fetch the totals.
					UpdataInfoPlayer();
					isAddGold = true;
				}
				else
				{
					UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					ScenesManager.Instance.PanelReytry.SetActive(value: true);
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
					{
						// Retry repeats the upgrade with the same amount; the other button quits
						// the application.
						UpgradeCastle(money);
					});
					ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
					{
						Application.Quit();
					});
					Debug.Log("Error Add Gold...");
					Debug.Log(response.Errors.JSON);
				}
			});
	}

	/// <summary>
	/// Same flow as UpgradeCastle, but TowerMain applies the archer upgrade.
	/// </summary>
	public void UpgradeArcher(int money)
	{
		if (TowerMain.Instance.icon_loading == null)
		{
			TowerMain.Instance.icon_loading = UnityEngine.Object.Instantiate(TowerMain.Instance.prb_icon_loading, TowerMain.Instance.main_canvas.transform);
			TowerMain.Instance.icon_loading.transform.GetChild(0).DORotate(new Vector3(0f, 0f, 180f), 1f, RotateMode.FastBeyond360).SetLoops(100, LoopType.Incremental);
		}
		ScenesManager.Instance.PanelReytry.SetActive(value: false);
		new LogEventRequest().SetEventKey("BUY_SHOP").SetEventAttribute("PURSE", money).SetEventAttribute("GEM", 0)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					if (TowerMain.Instance.icon_loading != null)
					{
						UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					}
					TowerMain.Instance.UpdateArCher();
					UpdataInfoPlayer();
					isAddGold = true;
				}
				else
				{
					UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					ScenesManager.Instance.PanelReytry.SetActive(value: true);
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
					{
						UpgradeArcher(money);
					});
					ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
					{
						Application.Quit();
					});
					Debug.Log("Error Add Gold...");
					Debug.Log(response.Errors.JSON);
				}
			});
	}

	/// <summary>
	/// Sends a BUY_SHOP purchase with both gold and gem amounts, then refreshes totals from account
	/// details and redraws the max gem label from the local value.
	/// </summary>
	public void AddGoldToSever(long money, int gem)
	{
		if (TowerMain.Instance.icon_loading == null)
		{
			TowerMain.Instance.icon_loading = UnityEngine.Object.Instantiate(TowerMain.Instance.prb_icon_loading, TowerMain.Instance.main_canvas.transform);
			TowerMain.Instance.icon_loading.transform.GetChild(0).DORotate(new Vector3(0f, 0f, 180f), 1f, RotateMode.FastBeyond360).SetLoops(100, LoopType.Incremental);
		}
		ScenesManager.Instance.PanelReytry.SetActive(value: false);
		new LogEventRequest().SetEventKey("BUY_SHOP").SetEventAttribute("PURSE", money).SetEventAttribute("GEM", gem)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					if (TowerMain.Instance.icon_loading != null)
					{
						UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					}
					UpdataInfoPlayer();
					isAddGold = true;
					TowerMain.Instance.txtMaxGem.GetComponent<Text>().text = "MAX: " + max_gem;
				}
				else
				{
					UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					ScenesManager.Instance.PanelReytry.SetActive(value: true);
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
					{
						AddGoldToSever(money, gem);
					});
					ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
					{
						Application.Quit();
					});
					Debug.Log("Error Add Gold...");
					Debug.Log(response.Errors.JSON);
				}
			});
	}

	/// <summary>
	/// Reads account details, where currency 1 becomes money and currency 2 becomes gem, and
	/// redraws the text only if TowerMain exists, so it also works outside the tower scene.
	/// </summary>
	public void UpdataInfoPlayer()
	{
		new AccountDetailsRequest().Send(delegate(AccountDetailsResponse response)
		{
			if (!response.HasErrors)
			{
				Debug.Log("Account Details Found...");
				money = (long)response.Currency1.Value;
				gem = (int)response.Currency2.Value;
				isSumGold = true;
				if (TowerMain.Instance != null)
				{
					TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)money);
					TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)gem);
				}
				isLoadData = true;
			}
			else
			{
				Debug.Log(response.Errors.JSON);
				Debug.Log("Error Retrieving Account Details...");
			}
		});
	}

	/// <summary>
	/// Asks the server to change skill points and shows the skill point popup with the returned
	/// value; errors are only logged.
	/// </summary>
	public void EventChangeSkillPoint()
	{
		new LogEventRequest().SetEventKey("CHANGE_SKILL_POINT").Send(delegate(LogEventResponse response)
		{
			if (!response.HasErrors)
			{
				skill_point = (int)response.ScriptData.GetInt("skill_point");
				GameManager.Instance.SetPopupSkillPoint();
			}
			else
			{
				Debug.Log(response.Errors.JSON);
			}
		});
	}

	/// <summary>
	/// Sends every hero's state, upgrade price, level and first skill level as one JSON array; it
	/// loops over list_model_item's count but reads list_model_state, so the state list must be at
	/// least as long.
	/// </summary>
	public void EventBuyHero()
	{
		JSONObject heroArray = new JSONObject(JSONObject.Type.ARRAY);
		heroArray.Clear();
		for (int i = 0; i < list_model_item.Count; i++)
		{
			JSONObject heroJson = new JSONObject(JSONObject.Type.OBJECT);
			heroJson.AddField("state", (int)list_model_state[i].state);
			heroJson.AddField("price_upgrade", (int)list_model_state[i].price_upgrade_hero);
			heroJson.AddField("level", (int)list_model_state[i].level_hero);
			heroJson.AddField("level_skill_1", (int)list_model_state[i].level_skill_1);
			heroArray.Add(heroJson);
		}
		new LogEventRequest().SetEventKey("EditHero").SetEventAttribute("JSON_HERO", heroArray.ToString()).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				Debug.Log(response.Errors.JSON);
			}
		});
	}

	/// <summary>
	/// Reports consumed auto uses and shows the server's remaining count; usingAuto changes only
	/// when the response includes it, and errors are ignored.
	/// </summary>
	public void EventAuto(int consume)
	{
		new LogEventRequest().SetEventKey("EVENT_AUTO").SetEventAttribute("CONSUME", consume).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				return;
			}
			auto = (int)response.ScriptData.GetInt("auto");
			if (response.ScriptData.ContainsKey("usingAuto"))
			{
				usingAuto = response.ScriptData.GetInt("usingAuto").Value;
			}
			GameManager.Instance.txt_auto.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = auto + string.Empty;
		});
	}

	/// <summary>
	/// Reports the current boss index; the response is not read.
	/// </summary>
	public void EventIndexBoss()
	{
		new LogEventRequest().SetEventKey("INDEX_BOSS").SetEventAttribute("INDEX", (int)index_boss).Send(delegate(LogEventResponse response)
		{
		});
	}

	/// <summary>
	/// Reports the device type, always sent as "ANDROID", together with the device model; the
	/// response is not read.
	/// </summary>
	public void Event_CheckDevice()
	{
		string device = null;
		string deviceModel = SystemInfo.deviceModel;
		Debug.Log("device Model: " + deviceModel);
		device = "ANDROID";
		new LogEventRequest().SetEventKey("CHECK_DEVICE").SetEventAttribute("DEVICE", device).SetEventAttribute("MODEL", deviceModel)
			.Send(delegate(LogEventResponse response)
			{
			});
	}

	/// <summary>
	/// Activates a VIP tier by sending the uppercased name with the value 15, so "Meika" sends the
	/// attribute "MEIKA", and the name is then matched case-sensitively to choose which fields to
	/// update.
	/// </summary>
	public void Event_Actived_Vip(string name, int dollar)
	{
		new LogEventRequest().SetEventKey("ACTIVED_VIP").SetEventAttribute(name.ToUpper(), 15).SetEventAttribute("DOLLAR", dollar)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					TowerMain.Instance.isBuyVip = true;
					total_dollar = response.ScriptData.GetInt("total_dollar").Value;
					if (name == "Meika")
					{
						meika_day = response.ScriptData.GetInt("meika").Value;
						percent_meika = 0.2f;
						TowerMain.Instance.StartCoroutine("ShowVip");
						if ((int)meika_day > 0)
						{
							TowerMain.Instance.obj_vip1.SetActive(value: true);
						}
					}
					else if (name == "Daimyo")
					{
						// Daimyo and Shogun exclude each other's auto bonus: activating one sets
						// the other's auto value to 0.
						daimyo_day = response.ScriptData.GetInt("daimyo").Value;
						isDaimyo = response.ScriptData.GetInt("isDaimyo").Value;
						auto_daimyo = 50;
						auto_shogun = 0;
						percent_daimyo = 0.5f;
						TowerMain.Instance.StartCoroutine("ShowVip");
						if ((int)daimyo_day > 0)
						{
							TowerMain.Instance.obj_vip2.SetActive(value: true);
						}
					}
					else if (name == "Shogun")
					{
						shogun_day = response.ScriptData.GetInt("shogun").Value;
						isShogun = response.ScriptData.GetInt("isShogun").Value;
						auto_shogun = 150;
						auto_daimyo = 0;
						percent_shogun = 1f;
						TowerMain.Instance.StartCoroutine("ShowVip");
						if ((int)shogun_day > 0)
						{
							TowerMain.Instance.obj_vip3.SetActive(value: true);
						}
					}
					if (response.ScriptData.ContainsKey("list_collected"))
					{
						list_collected = response.ScriptData.GetIntList("list_collected");
					}
					if (response.ScriptData.ContainsKey("list_reward_iap"))
					{
						list_reward_iap = response.ScriptData.GetIntList("list_reward_iap");
					}
					if (list_reward_iap.IndexOf(1) != -1 || list_collected.IndexOf(1) != -1)
					{
						TowerMain.Instance.obj_alert_news.SetActive(value: true);
						TowerMain.Instance.EffectAlertNews(false);
					}
					// The purchase is logged with the entry of list_model_vip at IAPManager's
					// current shop id, so that id must be a valid index into the VIP list.
					IAPManager.Instance.EventLog("vip", name, list_model_vip[IAPManager.Instance.id_item_shop].price, list_model_vip[IAPManager.Instance.id_item_shop].gold, list_model_vip[IAPManager.Instance.id_item_shop].gem, list_model_vip[IAPManager.Instance.id_item_shop].auto_wave, 0);
					GameManager.Instance.LogPurchased(list_model_vip[IAPManager.Instance.id_item_shop].package);
					UpdateBuyVip();
				}
				else
				{
					Debug.Log(response.Errors.JSON);
				}
			});
	}

	/// <summary>
	/// Reports a purchase amount and stores the dollar value the server returns; errors are
	/// ignored.
	/// </summary>
	public void EventMoneyIAP(int _dollar)
	{
		new LogEventRequest().SetEventKey("MONEY_IAP").SetEventAttribute("DOLLAR", _dollar).Send(delegate(LogEventResponse response)
		{
			if (!response.HasErrors)
			{
				dollar = response.ScriptData.GetFloat("dollar").Value;
			}
		});
	}

	/// <summary>
	/// On resume the Facebook app is activated again, initializing the SDK first if needed.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			if (FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				FB.Init(delegate
				{
					FB.ActivateApp();
				});
			}
		}
	}

	/// <summary>
	/// Logs a purchase with Facebook, converting the whole-number amount to float and attaching a
	/// single fixed parameter.
	/// </summary>
	private void LogIAP(int priceAmount, string priceCurrency)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["com.ralrera.castlewar"] = "com.ralrera.castlewar";
		FB.LogPurchase((float)priceAmount, priceCurrency, parameters);
	}

	/// <summary>
	/// Fetches updated material counts and overwrites the book and ore fields; as at sign-in, the
	/// last list entry decides each count.
	/// </summary>
	public void AddMaterial()
	{
		new LogEventRequest().SetEventKey("AddMaterial").Send(delegate(LogEventResponse response)
		{
			if (!response.HasErrors)
			{
				GSData scriptData = response.ScriptData;
				GSData materials = scriptData.GetGSData("list_material");
				List<GSData> bookList = materials.GetGSDataList("book");
				Debug.Log(bookList.Count);
				int i;
				for (i = 0; i < bookList.Count; i++)
				{
					JSONObject bookJson = new JSONObject(bookList[i].JSON, -2, false, false);
					ancient_book_1 = (int)bookJson.GetField("ancient").i;
					archery_book_1 = (int)bookJson.GetField("archery").i;
					control_book_1 = (int)bookJson.GetField("control").i;
					guardian_book_1 = (int)bookJson.GetField("guardian").i;
					sealed_book_1 = (int)bookJson.GetField("sealed").i;
				}
				List<GSData> oreList = materials.GetGSDataList("ore");
				for (i = 0; i < oreList.Count; i++)
				{
					JSONObject oreJson = new JSONObject(oreList[i].JSON, -2, false, false);
					opal_ore_1 = (int)oreJson.GetField("opal").i;
					emerald_ore_1 = (int)oreJson.GetField("emerald").i;
					garnet_ore_1 = (int)oreJson.GetField("garnet").i;
					saphire_ore_1 = (int)oreJson.GetField("saphire").i;
					topaz_ore_1 = (int)oreJson.GetField("topaz").i;
				}
			}
			else
			{
				Debug.Log(response.Errors.JSON);
			}
		});
	}

	/// <summary>
	/// Reports a won wave with level, exp, gold and kill data, then shows the server's gold, gem,
	/// replay values and wave number.
	/// </summary>
	public void EventPushWin(long _gold, long check_gold, int killEnemy, int isnextwave)
	{
		if (TowerMain.Instance.icon_loading == null)
		{
			TowerMain.Instance.icon_loading = UnityEngine.Object.Instantiate(TowerMain.Instance.prb_icon_loading, TowerMain.Instance.main_canvas.transform);
			TowerMain.Instance.icon_loading.transform.GetChild(0).DORotate(new Vector3(0f, 0f, 180f), 1f, RotateMode.FastBeyond360).SetLoops(100, LoopType.Incremental);
		}
		ScenesManager.Instance.PanelReytry.SetActive(false);
		// Exp values are truncated to whole numbers when sent, so 12.7 is sent as 12.
		new LogEventRequest().SetEventKey("PUSH_WIN").SetEventAttribute("LEVEL", (int)level).SetEventAttribute("EXP", (long)(float)exp)
			.SetEventAttribute("MAX_EXP", (long)(float)max_exp)
			.SetEventAttribute("GOLD", _gold)
			.SetEventAttribute("CHECK_GOLD", check_gold)
			.SetEventAttribute("KILL_ENEMY", killEnemy)
			.SetEventAttribute("CHECK_WAVE", isnextwave)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					if (TowerMain.Instance.icon_loading != null)
					{
						UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					}
					money = (long)response.ScriptData.GetLong("gold");
					gem = (int)response.ScriptData.GetInt("gem");
					TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)money);
					TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)gem);
					isAddGold = true;
					gold_replay = (int)response.ScriptData.GetInt("gold_replay");
					exp_replay = (long)response.ScriptData.GetLong("exp_replay");
					// The wave label shows the wave number the server returns, not a locally
					// incremented one.
					wave = (int)response.ScriptData.GetInt("wave");
					GameManager.Instance.numberwave.text = "Wave : " + wave;
				}
				else
				{
					Debug.Log(response.Errors.JSON);
					UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					ScenesManager.Instance.PanelReytry.SetActive(value: true);
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
					{
						// Retry sends the same values again; the other button quits the
						// application.
						EventPushWin(_gold, check_gold, killEnemy, isnextwave);
					});
					ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
					{
						Application.Quit();
					});
				}
			});
	}

	/// <summary>
	/// Reports a replay with gold, level, exp and pass count, then shows the server's gold and gem;
	/// failure offers retry or quit.
	/// </summary>
	public void PUSH_REPLAY(long gold, int count)
	{
		if (TowerMain.Instance.icon_loading == null)
		{
			TowerMain.Instance.icon_loading = UnityEngine.Object.Instantiate(TowerMain.Instance.prb_icon_loading, TowerMain.Instance.main_canvas.transform);
			TowerMain.Instance.icon_loading.transform.GetChild(0).DORotate(new Vector3(0f, 0f, 180f), 1f, RotateMode.FastBeyond360).SetLoops(100, LoopType.Incremental);
		}
		ScenesManager.Instance.PanelReytry.SetActive(value: false);
		new LogEventRequest().SetEventKey("PUSH_REPLAY").SetEventAttribute("GOLD", gold)
			.SetEventAttribute("LEVEL", (int)level)
			.SetEventAttribute("EXP", (long)(float)exp)
			.SetEventAttribute("MAX_EXP", (long)(float)max_exp)
			.SetEventAttribute("COUNT_PASS", count)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					if (TowerMain.Instance.icon_loading != null)
					{
						UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					}
					money = (long)response.ScriptData.GetLong("gold");
					gem = (int)response.ScriptData.GetInt("gem");
					TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)money);
					TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)gem);
					isAddGold = true;
				}
				else
				{
					Debug.Log(response.Errors.JSON);
					UnityEngine.Object.Destroy(TowerMain.Instance.icon_loading);
					ScenesManager.Instance.PanelReytry.SetActive(value: true);
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
					{
						PUSH_REPLAY(gold, count);
					});
					ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
					{
						Application.Quit();
					});
				}
			});
	}

	/// <summary>
	/// Reports a loss without a spinner, then rebuilds the current wave info from the stored wave
	/// index so the next attempt starts from it.
	/// </summary>
	public void PUSH_LOSE(long _gold, long check_gold, int killEnemy)
	{
		new LogEventRequest().SetEventKey("PUSH_LOSE").SetEventAttribute("GOLD", _gold).SetEventAttribute("CHECK_GOLD", check_gold).SetEventAttribute("KILL_ENEMY", killEnemy)
			.Send(delegate(LogEventResponse response)
			{
				if (!response.HasErrors)
				{
					money = (long)response.ScriptData.GetLong("money");
					TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)money);
					GameManager.Instance.wavecurrent.waveindex = wave;
					GameManager.Instance.wavecurrent = GameManager.Instance.WaveInfo(GameManager.Instance.wavecurrent);
				}
				else
				{
					Debug.Log(response.Errors.JSON);
					ScenesManager.Instance.PanelReytry.SetActive(value: true);
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
					ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
					{
						PUSH_LOSE(_gold, check_gold, killEnemy);
					});
					ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
					{
						Application.Quit();
					});
				}
			});
	}

	/// <summary>
	/// Decides the news alert: a non-empty server check list shows it; otherwise it is hidden only
	/// when neither list_reward_iap nor list_collected contains a 1, so for example a server list
	/// of zero entries with list_collected [0, 1] keeps the alert on.
	/// </summary>
	public void CheckRewardsNews()
	{
		new LogEventRequest().SetEventKey("CHECK_ADDREWARDS").Send(delegate(LogEventResponse response)
		{
			if (!response.HasErrors)
			{
				List<string> listCheck = response.ScriptData.GetStringList("listcheck");
				if (listCheck.Count > 0)
				{
					TowerMain.Instance.obj_alert_news.SetActive(value: true);
					TowerMain.Instance.EffectAlertNews(false);
				}
				else if (list_reward_iap.IndexOf(1) == -1 && list_collected.IndexOf(1) == -1)
				{
					TowerMain.Instance.obj_alert_news.SetActive(value: false);
				}
				else
				{
					TowerMain.Instance.obj_alert_news.SetActive(value: true);
					TowerMain.Instance.EffectAlertNews(false);
				}
			}
		});
	}
}
