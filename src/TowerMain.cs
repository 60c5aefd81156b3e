/*
 * Runs the home screen and the battle screen of a tower defense scene from one MonoBehaviour
 * singleton. Start waits for NetWorkManager.Instance to finish loading, then builds the
 * background, slots, heroes, archers and castle HP/mana. It then opens the news, daily reward, VIP
 * and push popups in a fixed order. Player state lives on NetWorkManager.Instance: this class
 * reads it to draw UI and writes back values returned in GameSparks LogEventRequest responses
 * (upgrades, mining, rewards). Update has two modes set by GameState: in battle it regenerates
 * mana and drains the wave bar; otherwise it ticks the mining, gold and pack countdowns and sends
 * mining requests when they expire. Popups are instantiated under main_canvas and reached by fixed
 * child indices, so prefab hierarchies must keep their child order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TowerMain : MonoBehaviour
{
    /// <summary>
    /// Parameterless delegate type for the static UpdateBook and UpdateOre events that mine-related
    /// listeners subscribe to.
    /// </summary>
    public delegate void EvenMine();

    [Header("Archer")]
    public List<GameObject> lsarcher = new List<GameObject>();

    public GameObject popup_buy_gem;

    public GameObject obj_slot_mine;
    public GameObject obj_tokingdom;
    public GameObject obj_alert_news;
    /// <summary>
    /// ObscuredInt and the other Obscured types come from the CodeStage Anti-Cheat library; they
    /// keep the value encoded in memory and are cast to plain types where arithmetic or formatting
    /// needs it.
    /// </summary>
    public ObscuredInt id_inventory;

    /// <summary>
    /// Chooses between the home (frontier) view and the kingdom view. Btn_ToKingdom_Click flips it
    /// first and then branches on the new value.
    /// </summary>
    private bool isTokingdom;

    /// <summary>
    /// Miner object spawned on entering the kingdom when slot 20 has a child; Btn_ToKingdom_Click
    /// destroys it when returning home.
    /// </summary>
    private GameObject miner;
    public float timeConnectServer;
    public bool isStartSound;

    /// <summary>
    /// Singleton reference set in Awake only when it is still empty; other scripts and the popups
    /// reach this component through it.
    /// </summary>
    public static TowerMain Instance;

    public TYPE_SHOP type_shop;

    public Transform[] list_slot;

    public ObscuredInt slot_id;

    public ObscuredInt hero_id;

    public ObscuredInt point_skill;

    public GameObject obj_current_hero;

    private ObscuredFloat timecreatenemy = 0f;

    public Transform Hero;

    public GameObject PanelMain;

    [Header("BackGround")] public SpriteRenderer BG1;

    public SpriteRenderer BG2;

    public GameObject EffectBG;

    /// <summary>
    /// Maximum castle HP, set in Start to 200 + (level_castle - 1) * 50 (castle level 3 gives 300)
    /// and raised by 50 on each castle upgrade.
    /// </summary>
    [Header("HP&MP")] public ObscuredFloat hp;

    /// <summary>
    /// Current HP. TakeDamage keeps it as a whole number floored at 0, and a castle upgrade refills
    /// it to hp.
    /// </summary>
    public ObscuredFloat current_hp;

    public ObscuredFloat current_mana;

    /// <summary>
    /// Maximum mana, set in Start to 100 + (level_castle - 1) * 10 (castle level 3 gives 120) and
    /// raised by 10 on each castle upgrade.
    /// </summary>
    public ObscuredFloat mana;

    /// <summary>
    /// Mana added each second by RegenManaOverTime before clamping to the maximum.
    /// </summary>
    public ObscuredInt regen_mana = 2;

    public Image img_hp;

    public Image img_mana;

    public Text txt_hp;

    public Text txt_mana;

    public GameObject EffectXXX;

    [Header("Upgrade")] public Text txt_upgrade_archer; // giá nâng cấp cung thủ

    public Text txt_level_archer;
    public Text txt_damage_archer;
    public Text txt_upgrade_castle; // giá nâng cấp lâu đài
    public Text txt_level_castle;

    public GameObject effectUpArcher;

    public GameObject effectUpCastle;

    public GameObject effectUpDameArcher;

    public int price_castle;

    public int price_archer;

    public GameObject archer;

    /// <summary>
    /// First archer placed in the scene. Its x position starts every new archer row, and its
    /// position seeds checkp.
    /// </summary>
    public GameObject archerFrist;

    public Transform parentArcher;

    public Transform parentArrow;

    public ObscuredFloat damage_archer;

    /// <summary>
    /// Position for the next archer. Each archer moves it 0.6 units right, and each new row resets
    /// x to archerFrist and moves it 0.7 units down.
    /// </summary>
    public Vector3 checkp;

    public ObscuredFloat speedAttack_archer;

    [Header("Enemy")] public Transform parentEnemy;

    [Header("Level")] public Text txt_level;

    public ObscuredFloat currentExp;

    public Image img_exp;

    [Header("Money")] public Text txt_money;

    public Text txt_gem;

    [Header("Wave")] public ObscuredInt wave;

    /// <summary>
    /// Wave length in seconds, set by SetWave to 5 + player level (level 10 gives 15 seconds);
    /// current_time counts down from it.
    /// </summary>
    public ObscuredFloat time_wave;

    public Image img_wave;

    public Text txt_wave;

    /// <summary>
    /// Seconds left in the current wave; Update subtracts Time.deltaTime from it while isWaved is
    /// set.
    /// </summary>
    private float current_time;

    public ObscuredInt countArcher;

    public GameObject UI_Menu;

    public GameObject UI_Play;

    public GameObject ShopListHero;

    public GameObject obj_slot;

    public Transform main_canvas;

    public ObscuredInt price_hero;

    /// <summary>
    /// Set by Btn_Battle_Click and cleared by Update once current_time reaches 0; the wave bar
    /// drains only while it is true.
    /// </summary>
    private bool isWaved;

    public bool isActivedShop;

    public List<Sprite> list_spr_avatar = new List<Sprite>();

    public List<Sprite> list_spr_skill = new List<Sprite>();

    public List<ItemLeaderboard> list_item = new List<ItemLeaderboard>();

    public List<ModelItemShop> list_item_shop = new List<ModelItemShop>();

    public List<ModelItemDetailNews> list_model_news = new List<ModelItemDetailNews>();

    public List<ModelItemDetailNews> list_model_nc = new List<ModelItemDetailNews>();

    public GameObject prb_tab_skill;

    public GameObject obj_detail_item;

    public Transform SoliderParent;

    /// <summary>
    /// Scroll step used by Increment and Decrement, which both set it to 1 before use.
    /// </summary>
    private float Step = 0.2f;

    private float time_main;
    /// <summary>
    /// True while the camera is on the home view; the full-storage badge on the kingdom button is
    /// only turned on while this holds.
    /// </summary>
    private bool isHome = true;

    public GameObject prb_leaderboard;

    public GameObject obj_leaderboard;

    public ObscuredLong money_temp;

    public long check_gold;

    public ObscuredLong money_fake = 0;

    [Header("SHOP")] public GameObject prb_shop;

    public GameObject prb_icon_loading;

    public GameObject icon_loading;

    public ObscuredInt id_hero_slot;

    public ObscuredFloat timeAuto;

    public ObscuredLong exp_temp;

    public GameObject obj_popup_buygold;

    public Text txt_test;

    public GameObject prb_popup_comfirm;

    /// <summary>
    /// Currently open shop popup. Btn_GoToShop_Click destroys it before opening a new one, so only
    /// one shop instance is tracked.
    /// </summary>
    public GameObject go;

    public GameObject effect_level_up;

    public Image panel_hp;

    public Image panel_mana;

    public GameObject prb_tutorial;

    public GameObject obj_tutorial;

    public GameObject btn_battle;

    public GameObject skilltree_1;

    public GameObject skilltree_2;

    public GameObject upgrade_skill_tree;

    public GameObject obj_tabskill;

    public GameObject prb_nc;

    public ObscuredFloat temp_damage;

    public ObscuredFloat temp_cooldown;

    public ObscuredFloat temp_timelife;

    public ObscuredFloat temp_speed_attack;

    public ObscuredFloat temp_damage_unit;

    [Header("Solider")] public List<GameObject> list_solider = new List<GameObject>();

    public GameObject txtMaxGem;

    public GameObject obj_nc;

    [Header("Network")] public Text txt_uid;

    public GameObject obj_fb;

    public GameObject obj_txt_hint;

    public GameObject prb_error;

    public GameObject prb_daily_reward;

    public GameObject obj_daily_reward;
    
    public GameObject prb_vip;
    public GameObject obj_vip;
    /// <summary>
    /// Start waits until this is true before calling ShowVip for Shogun or Daimyo players.
    /// </summary>
    public bool isShowVip = false; //object show ở day login
    public GameObject obj_vip1; //object vip
    public GameObject obj_vip2;
    public GameObject obj_vip3;
    /// <summary>
    /// When set, ShowVip plays the purchase effect once and clears the flag.
    /// </summary>
    public bool isBuyVip; //check lúc mua

    public GameObject obj_shop_mine;

    public GameObject prb_shop_mine;

    public GameObject obj_mine;

    public GameObject obj_inventory;

    public GameObject prb_inventory;

    public GameObject obj_miner;

    /// <summary>
    /// Set when the book or ore count equals its maximum. While a flag is set, Update stops
    /// counting down that mine's timer; EventBook and EventOre clear them.
    /// </summary>
    public bool isFullBook;

    public bool isFullOre;

    /// <summary>
    /// While set, Update does not send a mining request when the timer reaches zero; the mining
    /// response clears the flag.
    /// </summary>
    public bool isResetBook;

    public bool isResetOre;

    public GameObject obj_stater_pack;

    public GameObject obj_advance_pack;

    public GameObject obj_blitz_pack;

    public GameObject obj_shopgold;

    public Text txt_timegold;

    /// <summary>
    /// Work fields for the hours:minutes:seconds text of the gold countdown shown in Update.
    /// </summary>
    private int seconds;

    private int minutes;

    private int hours;

    public GameObject prb_popup_advance;

    public GameObject obj_popup_advance;

    public GameObject prb_popup_blitzkrieg;

    public GameObject obj_popup_blitzkrieg;
    
    public GameObject obj_popup_push;

    public GameObject obj_pvp;

    public GameObject prb_pvp;

    public GameObject popupGiftBG;

    public GameObject iconBG;

    public Transform btnInventory;

    public Transform parentKingdom;
    public Transform trans_replay;
    public Transform trans_auto;
    public Transform parent_auto;

    public GameObject obj_hand;

    public Transform skill_up;

    //Scroll View
    public ScrollRect Target;

    public Button Btn_Increment;

    public Button Btn_Decrement;

    /// <summary>
    /// Raises UpdateBook only when at least one handler is subscribed, because invoking an event
    /// with no subscribers would throw NullReferenceException.
    /// </summary>
    public void OnUpdateBook()
    {
        if (UpdateBook != null) //kiểm tra số lượng đăng ký
            UpdateBook();
    }

    /// <summary>
    /// Static event raised through OnUpdateBook after mining responses and when switching to the
    /// kingdom view, so listeners can refresh mine displays.
    /// </summary>
    public static event EvenMine UpdateBook;

    public static event EvenMine UpdateOre;

    /// <summary>
    /// Coroutine that shows a message popup for 2 seconds. The null check on obj_txt_hint drops
    /// calls made while a hint is already on screen; once the popup is destroyed, the field
    /// compares equal to null again and the next call can show a new one.
    /// </summary>
    public IEnumerator ErrorConnection(string message)
    {
        if (obj_txt_hint == null)
        {
            // Any loading spinner is removed first so it does not stay over the error message.
            if (icon_loading != null) Destroy(icon_loading);

            obj_txt_hint = Instantiate(prb_error, main_canvas);
            obj_txt_hint.transform.GetChild(0).GetComponent<Text>().text = message;
            // Scales the popup to 1.3 with an OutBack overshoot over 0.25 seconds.
            obj_txt_hint.transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(2f);
            Destroy(obj_txt_hint);
        }
    }

    /// <summary>
    /// Spawns archerCount - 1 archers, because archerFrist already counts as the first one. Every
    /// index divisible by 5 starts a new row. With archerCount 7: i = 1..4 go 0.6, 1.2, 1.8 and 2.4
    /// units right of the first archer, i = 5 returns to archerFrist's x and moves 0.7 down, and i
    /// = 6 sits 0.6 right of that. Rows therefore hold 5 archers, counting the first.
    /// </summary>
    public void CreatArcherStart(int archerCount)
    {
        for (int i = 1; i < archerCount; i++)
            if (i % 5 != 0)
            {
                // Moves the cursor one archer to the right on the current row.
                checkp += new Vector3(0.6f, 0, 0);
                var newArcher = Instantiate(archer, checkp, Quaternion.Euler(new Vector3(0, 180, 0)), parentArcher);
                // The id equals the list count before Add, which is the archer's own index in
                // lsarcher.
                newArcher.GetComponent<ArCher>().id = lsarcher.Count;
                lsarcher.Add(newArcher);
            }
            else
            {
                // Starts a new row at archerFrist's x, 0.7 units below the previous row.
                checkp = new Vector3(archerFrist.transform.position.x, checkp.y - 0.7f, 0f);
                var newArcher = Instantiate(archer, checkp, Quaternion.Euler(new Vector3(0, 180, 0)), parentArcher);
                newArcher.GetComponent<ArCher>().id = lsarcher.Count;
                lsarcher.Add(newArcher);
            }
    }

    /// <summary>
    /// Archer damage is a flat 4 up to level 20, because those levels add archers instead. Above 20
    /// each level adds 0.1: level 35 gives 4 + 15 * 0.1 = 5.5.
    /// </summary>
    public float DamageArcher(int levelarcher)
    {
        if (levelarcher > 20)
            return 4 + (levelarcher - 20) * 0.1f;
        return 4;
    }

    /// <summary>
    /// Writes the archer level label, and the damage label only above level 20. At lower levels the
    /// damage text stays as SetLevelCastle wrote it.
    /// </summary>
    private void ShowInfo()
    {
        txt_level_archer.text = NetWorkManager.Instance.level_archer.ToString();
        // Repeats DamageArcher's formula inline. The format "#,###.##" shows up to two decimals
        // and drops trailing zeros, so 5.5 shows as "5.5".
        if (NetWorkManager.Instance.level_archer > 20)
            txt_damage_archer.text = string.Format("{0:#,###.##}",
                4 + 0.1f * (NetWorkManager.Instance.level_archer - 20));
    }

    /// <summary>
    /// Plays the upgrade sound and sends the UP_ARCHER request. The money check is done by
    /// UpgradeArcher before this is called.
    /// </summary>
    public void UpdateArCher()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/archer_upgrade");
        EventUpgradeArcher();
    }

    //speed x2

    public GameObject btn_x2_speed;

    /// <summary>
    /// Whether double speed is on; mirrored in PlayerPrefs "x2_speed" as 2 (on) or 1 (off).
    /// </summary>
    public bool x2 = false;

    /// <summary>
    /// Set while a RegenManaOverTime coroutine is running so Update does not start a second one.
    /// </summary>
    private bool isRegenHealth;

    public Sprite tower_2;
    public Sprite tower_3;

    public bool isAuto;

    public Canvas canvas;

    /// <summary>
    /// Toggles between normal and double speed, stores 1 or 2 under "x2_speed" for SetTimeScale and
    /// RunGame, and switches the button's Spine animation between "tua" and "not tua".
    /// </summary>
    public void Btn_X2Speed_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (!x2)
        {
            PlayerPrefs.SetInt("x2_speed", 2);
            btn_x2_speed.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tua", true);
            // Time.timeScale affects scaled time everywhere, so WaitForSeconds delays and scaled
            // tweens also run twice as fast.
            Time.timeScale = 2.0f;
            x2 = true;
        }
        else
        {
            PlayerPrefs.SetInt("x2_speed", 1);
            btn_x2_speed.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "not tua", true);
            Time.timeScale = 1f;
            x2 = false;
        }
    }

    /// <summary>
    /// Assigns the main camera to the canvas, adjusts canvas scaling for one resolution, caps the
    /// frame rate at 60 and registers the singleton.
    /// </summary>
    private void Awake()
    {
        canvas.worldCamera = Camera.main;

        // Only at exactly 2436x1125 does the CanvasScaler match fully on height (1); other
        // resolutions keep the prefab's setting.
        if (Screen.width == 2436 && Screen.height == 1125)
            canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;

        Application.targetFrameRate = 60;

        // If an Instance already exists, it is kept. The camera and frame-rate setup above still
        // runs for this object.
        if (Instance != null) return;
        Instance = this;
    }

    /// <summary>
    /// Adjusts how a hero draws depending on its slot. On slots whose SlotController id is 13 or
    /// 15, a BARRACK shows its second visual child and hides the first, and other heroes get
    /// sorting order 0. On every other slot this is reversed and other heroes get sorting order 10.
    /// go's parent must carry a SlotController and go must carry a Hero.
    /// </summary>
    public void TowerBuilding(GameObject go)
    {
        if (go.transform.parent.GetComponent<SlotController>().id == 13 ||
            go.transform.parent.GetComponent<SlotController>().id == 15)
        {
            // BARRACK heroes swap between two child visuals instead of changing sorting order.
            if (go.GetComponent<Hero>().name_Hero == NAME_HERO.BARRACK)
            {
                go.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                go.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                // Non-barrack heroes draw their first child's mesh at sorting order 0 on these
                // slots.
                go.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 0;
            }
        }
        else
        {
            if (go.GetComponent<Hero>().name_Hero == NAME_HERO.BARRACK)
            {
                go.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                go.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                go.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 10;
            }
        }
    }

    /// <summary>
    /// Rebuilds placed buildings and heroes from server state. A state of -1 means not placed. Mine
    /// entries are parented under list_slot[state + 19]; hero entries go under list_slot[state].
    /// For example, a hero whose state is 2 is instantiated under list_slot[2] and recorded in that
    /// slot's SlotController.id_hero.
    /// </summary>
    public void LoadStartData()
    {
        // Creates the "hero0" key with -1 the first time, so later reads find a value.
        if (!PlayerPrefs.HasKey("hero0")) PlayerPrefs.SetInt("hero0", -1);

        // list_state_mine and list_mine are read with the same index, so both lists must line up
        // entry for entry.
        for (var i = 0; i < NetWorkManager.Instance.list_state_mine.Count; i++)
            if (NetWorkManager.Instance.list_state_mine[i].state >= 0)
                obj_current_hero = Instantiate(Resources.Load<GameObject>("Heros/" + NetWorkManager.Instance.list_mine[i].name),
                    list_slot[NetWorkManager.Instance.list_state_mine[i].state + 19]);

        // list_model_state and list_model_item also share the index i, which identifies the hero.
        for (var i = 0; i < NetWorkManager.Instance.list_model_state.Count; i++)
            if (NetWorkManager.Instance.list_model_state[i].state >= 0)
            {
                // Stores which hero index occupies the slot so other slot logic can find it.
                list_slot[NetWorkManager.Instance.list_model_state[i].state].GetComponent<SlotController>().id_hero =
                    i;
                obj_current_hero = Instantiate(
                    Resources.Load<GameObject>("Heros/" + NetWorkManager.Instance.list_model_item[i].name),
                    list_slot[NetWorkManager.Instance.list_model_state[i].state]);
                // Heroes on slots 12 and 14 are moved 0.5 units below the slot position.
                if (NetWorkManager.Instance.list_model_state[i].state == 12 ||
                    NetWorkManager.Instance.list_model_state[i].state == 14)
                    obj_current_hero.transform.position = list_slot[NetWorkManager.Instance.list_model_state[i].state]
                        .transform.position - new Vector3(0, 0.5f);
                // Records in PlayerPrefs that hero i is placed.
                PlayerPrefs.SetInt("hero" + i, i);
                // TowerBuilding reads the SlotController id of the parent, which may differ from
                // the list_slot index used here.
                TowerBuilding(obj_current_hero);
            }

        // Set after all heroes are built; other scripts can check it before playing start sounds.
        isStartSound = true;
    }

    //Add rewards Replay
    public void AddRewardReplay(GameObject goreplay)
    {
        // Random.Range with ints excludes the upper bound, so the book type is 0–4 and the ore
        // type is 5–9. Both are sent to the server and also passed to GiftReward as Spine
        // animation names.
        var typebook = UnityEngine.Random.Range(0, 5);
        var typeore = UnityEngine.Random.Range(5, 10);
        // The request is asynchronous and the callback runs later, which is why the claim button
        // is disabled at the end of this method and not inside the callback.
        new LogEventRequest().SetEventKey("ADD_REWARDS_REPLAY")
            .SetEventAttribute("TYPE_BOOK", typebook)
            .SetEventAttribute("TYPE_ORE", typeore).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    // The amounts shown come from list_rewardReplay, loaded earlier, not from this
                    // response.
                    StartCoroutine(GiftReward(goreplay, NetWorkManager.Instance.list_rewardReplay.addgold,
                        NetWorkManager.Instance.list_rewardReplay.addgem,
                        NetWorkManager.Instance.list_rewardReplay.addbook, typebook,
                        NetWorkManager.Instance.list_rewardReplay.addore, typeore,
                        NetWorkManager.Instance.list_rewardReplay.addhyper));
                    NetWorkManager.Instance.UpdataInfoPlayer();
                    // Hyperloop is added locally on top of the stored total.
                    NetWorkManager.Instance.hyperloop += NetWorkManager.Instance.list_rewardReplay.addhyper;
                    // The response's list_material holds "book" and "ore" lists. Each entry
                    // overwrites all five counts, so with several entries the last one decides the
                    // values.
                    var response_material = response.ScriptData.GetGSData("list_material");
                    var mapData_book = response_material.GetGSDataList("book");
                    int i = 0;
                    for (i = 0; i < mapData_book.Count; i++)
                    {
                        var mapBook = new JSONObject(mapData_book[i].JSON, -2, false, false);
                        NetWorkManager.Instance.ancient_book_1 = (int) mapBook.GetField("ancient").i;
                        NetWorkManager.Instance.archery_book_1 = (int) mapBook.GetField("archery").i;
                        NetWorkManager.Instance.control_book_1 = (int) mapBook.GetField("control").i;
                        NetWorkManager.Instance.guardian_book_1 = (int) mapBook.GetField("guardian").i;
                        NetWorkManager.Instance.sealed_book_1 = (int) mapBook.GetField("sealed").i;
                    }

                    var mapData_ore = response_material.GetGSDataList("ore");
                    for (var j = 0; j < mapData_ore.Count; j++)
                    {
                        var mapOre = new JSONObject(mapData_ore[j].JSON, -2, false, false);
                        NetWorkManager.Instance.opal_ore_1 = (int) mapOre.GetField("opal").i;
                        NetWorkManager.Instance.emerald_ore_1 = (int) mapOre.GetField("emerald").i;
                        NetWorkManager.Instance.garnet_ore_1 = (int) mapOre.GetField("garnet").i;
                        NetWorkManager.Instance.saphire_ore_1 = (int) mapOre.GetField("saphire").i;
                        NetWorkManager.Instance.topaz_ore_1 = (int) mapOre.GetField("topaz").i;
                    }
                }
                else
                {
                    // On error only a log line is written; the popup stays open with its claim
                    // button disabled.
                    Debug.Log("ADD_REWARDS_REPLAY EROR!");
                }
            });
        // Disabling the claim button right after sending means repeated taps cannot send more
        // requests while the response is pending.
        goreplay.transform.GetChild(0).GetChild(1).GetComponent<Button>().interactable = false;
    }

    //iewnumator gift replay hero
    private IEnumerator GiftReward(GameObject goreplay, int gold, int gem, int book, int type_book, int ore,
        int type_ore, int hyperloop)
    {
        // Shows each non-zero reward in a fixed order (gold, gem, book, ore, hyperloop), about 1
        // second each (1.2 seconds for hyperloop), then destroys the replay popup. With gold 1500,
        // book 2 and the rest 0, two steps play over about 2 seconds. vec is the camera position
        // pushed 10 units forward along z, so the text spawns in front of the camera.
        var vec = Camera.main.transform.position + new Vector3(0f, 0f, 10f);
        if (gold > 0)
        {
            IAPManager.Instance.obj_effect_buy.SetActive(true);
            var go = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f) + vec, Quaternion.identity);
            IAPManager.Instance.anim_buy_gold.state.SetAnimation(0, "gold2", false);
            // Gold uses SubstringNumberGoldReplay for abbreviation; the other amounts are shown in
            // full.
            go.GetComponent<TextMesh>().text = "+ " + SubstringNumberGoldReplay(gold);
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            IAPManager.Instance.obj_effect_buy.SetActive(false);
            Destroy(go);
        }

        if (gem > 0)
        {
            IAPManager.Instance.obj_effect_buy_gem.SetActive(true);
            var go = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f) + vec, Quaternion.identity);
            IAPManager.Instance.anim_buy_gem.state.SetAnimation(0, "gem2", false);
            ;
            go.GetComponent<TextMesh>().text = "+ " + gem;
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            IAPManager.Instance.obj_effect_buy_gem.SetActive(false);
            Destroy(go);
        }

        if (book > 0)
        {
            var go_spine = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), Instance.main_canvas);
            var go = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f) + vec, Quaternion.identity);
            go_spine.transform.localPosition = Vector3.zero;
            // The Spine animation name is the material type as a string, for example "3", so the
            // Effect_Material skeleton needs one animation per type number.
            go_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty + type_book, false);
            go.GetComponent<TextMesh>().text = "+ " + book;
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            Destroy(go_spine);
            Destroy(go);
        }

        if (ore > 0)
        {
            var go_spine = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), Instance.main_canvas);
            var go = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f) + vec, Quaternion.identity);
            go_spine.transform.localPosition = Vector3.zero;
            go_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty + type_ore, false);
            go.GetComponent<TextMesh>().text = "+ " + ore;
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            Destroy(go_spine);
            Destroy(go);
        }

        // Hyperloop uses its own effect prefab and holds for 1.2 seconds instead of 1.
        if (hyperloop > 0)
        {
            var go_spine = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Hyperloop"), Instance.main_canvas);
            go_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "hyperloop", false);
            go_spine.transform.localPosition = Vector3.zero;
            var go_ = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f) + vec, Quaternion.identity);
            go_.GetComponent<TextMesh>().text = "+ " + hyperloop;
            go_.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.2f);
            Destroy(go_spine);
            Destroy(go_);
        }

        // The popup is destroyed only after all effects finish, so it stays visible during the
        // sequence.
        Destroy(goreplay);
    }

    /// <summary>
    /// Flies a background icon from the world origin to the inventory button over 1 second and
    /// destroys it on arrival. The popup passed in is destroyed at once.
    /// </summary>
    public void DoMoveBGtoInventory(GameObject go)
    {
        var bg = Instantiate(iconBG, Vector3.zero, Quaternion.identity);
        bg.transform.DOMove(btnInventory.position, 1f).OnComplete(() => { Destroy(bg); });
        Destroy(go);
    }

    /// <summary>
    /// Abbreviates by the length of the "n0"-formatted text (group separators from the current
    /// culture). The single-digit-leading lengths 5, 9, 13 and 17 keep one digit after the
    /// separator; longer lengths in each band drop the whole last group. Values under 1,000 are
    /// returned unchanged. Examples: 1234 → "1,234" → "1,2 K"; 1034 → "1 K"; 12345 → "12 K";
    /// 1234567 → "1,2 M"; 12345678 → "12 M".
    /// </summary>
    public string SubstringNumberGoldReplay(long number)
    {
        var money_text = string.Format("{0:n0}", number);

        // Length 5 means one to nine thousand.
        if (money_text.Length == 5)
        {
            // When the digit after the separator is '0', the short form drops the fraction:
            // "1,034" becomes "1 K" instead of "1,0 K".
            if (money_text[2] == '0')
            {
                money_text = money_text.Substring(0, money_text.Length - 4);
                money_text += " K";
            }
            else
            {
                money_text = money_text.Substring(0, money_text.Length - 2);
                money_text += " K";
            }
        }
        else if (money_text.Length > 5 && money_text.Length < 9)
        {
            // Lengths 6–8 (10,000 to 999,999) drop the last group of three digits and its
            // separator.
            money_text = money_text.Substring(0, money_text.Length - 4);
            money_text += " K";
        }
        else if (money_text.Length == 9)
        {
            // Length 9 is one to nine million; keeping the first three characters leaves one digit
            // after the separator, "1,234,567" → "1,2 M".
            money_text = money_text.Substring(0, money_text.Length - 6);
            money_text += " M";
        }
        else if (money_text.Length > 9 && money_text.Length < 13)
        {
            // Lengths 10–12 drop the last two groups, 8 characters.
            money_text = money_text.Substring(0, money_text.Length - 8);
            money_text += " M";
        }
        else if (money_text.Length == 13)
        {
            // Length 13, single-digit billions, keeps one digit after the separator.
            money_text = money_text.Substring(0, money_text.Length - 10);
            money_text += " B";
        }
        else if (money_text.Length > 13 && money_text.Length < 17)
        {
            // Lengths 14–16 drop three groups.
            money_text = money_text.Substring(0, money_text.Length - 12);
            money_text += " B";
        }
        else if (money_text.Length == 17)
        {
            // Length 17 and above use the "KB" suffix, with the same one-digit-after-separator
            // rule at exactly 17.
            money_text = money_text.Substring(0, money_text.Length - 14);
            money_text += " KB";
        }
        else if (money_text.Length > 17)
        {
            money_text = money_text.Substring(0, money_text.Length - 16);
            money_text += " KB";
        }

        return money_text;
    }

    /// <summary>
    /// Coroutine whose steps must run in this order: wait for data, build the scene from it, end
    /// the loading screen, then show popups one after another. If the inventory list never fills,
    /// Start stops at the second wait and nothing below runs.
    /// </summary>
    private IEnumerator Start()
    {
        // The first wait blocks until NetWorkManager has loaded the player data that everything
        // below reads.
        yield return new WaitUntil(() => NetWorkManager.Instance.isLoadData == true);
        NetWorkManager.Instance.CheckRewardsNews();
        // Also waits for at least one inventory entry before building the scene.
        yield return new WaitUntil(() => NetWorkManager.Instance.list_model_inv.Count > 0);

        // Background sprites are loaded by name with "_1" and "_2" suffixes; the "_Effect" prefab
        // is optional and skipped when Resources.Load returns null.
        BG1.sprite = Resources.Load<Sprite>("BackGround/" + NetWorkManager.Instance.nameCurrentBG + "_1");
        BG2.sprite = Resources.Load<Sprite>("BackGround/" + NetWorkManager.Instance.nameCurrentBG + "_2");
        var effectbg = Resources.Load<GameObject>("BackGround/" + NetWorkManager.Instance.nameCurrentBG + "_Effect");
        if (effectbg != null) EffectBG = Instantiate(effectbg);

        //pop up reward replay game
        if ((int) NetWorkManager.Instance.ischeckrewardsbate != 0)
        {
            // A non-zero flag opens the background gift popup; its button (child 0, then child 2)
            // flies the icon to the inventory.
            var go = Instantiate(popupGiftBG, main_canvas);
            go.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
            {
                DoMoveBGtoInventory(go);
            });
        }

        txt_uid.text = "UID: " + NetWorkManager.Instance.UserID;
        // Time scale is set to 1 here regardless of the saved x2 choice.
        Time.timeScale = 1f;
        Destroy(icon_loading);
        list_item_shop.Clear();

        // InitSlot activates the slots unlocked by castle level before LoadStartData parents
        // heroes under them.
        InitSlot();
        LoadStartData();

        // HP and mana come from castle level: level 1 gives 200 HP and 100 mana, and each level
        // adds 50 HP and 10 mana.
        hp = 200 + ((int) NetWorkManager.Instance.level_castle - 1) * 50;
        mana = 100 + ((int) NetWorkManager.Instance.level_castle - 1) * 10;
        current_hp = hp;
        current_mana = mana;

        // archerFrist must be the first entry and the starting position so that CreatArcherStart
        // continues the rows from it.
        lsarcher.Add(archerFrist);
        checkp = archerFrist.transform.position;
        speedAttack_archer = 1;
        // Up to level 20 there is one archer per level (level 7 → 7 archers). Above 20 the count
        // stays at 20 and higher levels change skins instead.
        if (NetWorkManager.Instance.level_archer <= 20)
        {
            damage_archer = DamageArcher((int) NetWorkManager.Instance.level_archer);
            CreatArcherStart((int) NetWorkManager.Instance.level_archer);
        }
        else
        {
            damage_archer = DamageArcher((int) NetWorkManager.Instance.level_archer);
            // Exactly 20 archers exist here, which ShowSkinArcher's loops up to index 19 rely on.
            CreatArcherStart(20);
            ShowSkinArcher();
        }

        ShowInfo();

        // In Start, castle levels 6–26 use tower_2 and 27 and above use tower_3.
        if (NetWorkManager.Instance.level_castle > 5 && NetWorkManager.Instance.level_castle < 27) GetComponent<SpriteRenderer>().sprite = tower_2;

        if (NetWorkManager.Instance.level_castle >= 27) GetComponent<SpriteRenderer>().sprite = tower_3;

        // Must run after hp and mana are computed, since the bars and labels read them.
        SetIndexUI();

        // The first tutorial step points at the battle button and disables the colliders on the
        // first three slots so they cannot be tapped.
        if (NetWorkManager.Instance.isTutorial == true)
        {
            Tutorial(new Vector3(-474f, -193f, 0f), new Vector3(-1f, 1f, 1f), new Vector3(194f, -29f, 0f),
                new Vector3(482f, -156f, 0f), new Vector3(0f, 0f, -137f), btn_battle, "Tap here to start");
            for (var i = 0; i < 3; i++) list_slot[i].GetComponent<BoxCollider2D>().enabled = false;
        }
        
        yield return new WaitUntil(() => (bool)NetWorkManager.Instance.isLoadData);
        ScenesManager.Instance.SetScaleTimeStart(100f, 1f);
        // Waits until the loading bar's fill image is exactly 1 before unmuting music, checking
        // storage alerts and removing the loading panel.
        yield return new WaitUntil(() =>
            ScenesManager.Instance.PanelLoading.transform.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount ==
            1f);
        SoundManager.Instance.audioSourceMusic.mute = false;
        ArletKingdom();
        // The loading panel is destroyed, so later code must not access
        // ScenesManager.Instance.PanelLoading.
        Destroy(ScenesManager.Instance.PanelLoading);

        //pop up reward replay game
        if (NetWorkManager.Instance.list_rewardReplay.textreward != string.Empty)
        {
            // A non-empty reward text from the server opens the replay gift popup. Reward rows 0–4
            // under child 1 (gold, gem, book, ore, hyperloop) are turned on only for amounts above
            // zero.
            var goreplay = Instantiate(Resources.Load<GameObject>("SpawnEffect/Popup_Gift_ReplayGame"),
                main_canvas);
            goreplay.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text =
                NetWorkManager.Instance.list_rewardReplay.textreward;
            if (NetWorkManager.Instance.list_rewardReplay.addgold > 0)
            {
                // Gold uses the replay-specific abbreviation; other rows show plain integers.
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>()
                    .text = SubstringNumberGoldReplay(NetWorkManager.Instance.list_rewardReplay.addgold);
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(true);
            }

            if (NetWorkManager.Instance.list_rewardReplay.addgem > 0)
            {
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>()
                    .text = NetWorkManager.Instance.list_rewardReplay.addgem.ToString();
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(1).gameObject.SetActive(true);
            }

            if (NetWorkManager.Instance.list_rewardReplay.addbook > 0)
            {
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>()
                    .text = NetWorkManager.Instance.list_rewardReplay.addbook.ToString();
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(2).gameObject.SetActive(true);
            }

            if (NetWorkManager.Instance.list_rewardReplay.addore > 0)
            {
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>()
                    .text = NetWorkManager.Instance.list_rewardReplay.addore.ToString();
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(3).gameObject.SetActive(true);
            }

            if (NetWorkManager.Instance.list_rewardReplay.addhyper > 0)
            {
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(4).GetChild(0).GetComponent<Text>()
                    .text = NetWorkManager.Instance.list_rewardReplay.addhyper.ToString();
                goreplay.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(4).gameObject.SetActive(true);
            }

            // The claim button sends the reward request and plays the effects through
            // AddRewardReplay.
            goreplay.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
            {
                AddRewardReplay(goreplay);
            });
        }

        // The Facebook login button is hidden once the account is linked.
        if (NetWorkManager.Instance.isAuthentFB) obj_fb.SetActive(false);

        // Each pack offer is hidden when its flag is 1 (bought) or when the shared offer timer has
        // run out.
        if ((int) NetWorkManager.Instance.starter_pack == 1 || NetWorkManager.Instance.deltaTime <= 0)
            obj_stater_pack.SetActive(false);

        if ((int) NetWorkManager.Instance.advance_pack == 1 || NetWorkManager.Instance.deltaTime <= 0)
            obj_advance_pack.SetActive(false);

        if ((int) NetWorkManager.Instance.blitz_pack == 1 || NetWorkManager.Instance.deltaTime <= 0)
            obj_blitz_pack.SetActive(false);
        // The kingdom button appears from wave 20 onward.
        if ((int) NetWorkManager.Instance.wave >= 20)
            obj_tokingdom.SetActive(true);
        txtMaxGem.GetComponent<Text>().text =
            "MAX: " + NetWorkManager.Instance.max_gem;

        // News, a 1-second pause and then the daily reward; both popups are skipped during the
        // tutorial.
        if (NetWorkManager.Instance.isTutorial == false)
        {
            ShowNews();
            yield return new WaitForSeconds(1);
        }

        
        if (NetWorkManager.Instance.isTutorial == false)
        {
            ShowDailyReward();
        }

        // VIP icons reflect the remaining days of each tier.
        ShowIconVip();
        // On day 7 with a pending reward, ShowDailyReward returns early and ShowVip runs instead.
        if (NetWorkManager.Instance.check_reward == 1 && NetWorkManager.Instance.index_day == 7)
        {
            StartCoroutine(ShowVip());
        }
        NetWorkManager.Instance.isOnline = true;
        if (NetWorkManager.Instance.isShogun == 1 || NetWorkManager.Instance.isDaimyo == 1)
        {
            // Shogun and Daimyo players wait here until isShowVip is true; until then the push
            // popup below is not shown.
            yield return new WaitUntil(() => isShowVip == true);
			StartCoroutine(ShowVip());
        }

        // The push popup appears only outside battle. check_notify is set after the popup's
        // buttons are wired, but their handlers read it when clicked, so they log "notify".
        if (GameState.Instance.gamestate != STATE.PLAYING)
        {
            ShowPopupPush();
            NetWorkManager.Instance.check_notify = "notify";
        }
    }

    /// <summary>
    /// With unread news (count_nc &gt; 0) the alert dot starts pulsing and the news panel opens.
    /// </summary>
    public void ShowNews()
    {
        if (NetWorkManager.Instance.count_nc > 0)
        {
            obj_alert_news.SetActive(true);
            EffectAlertNews(false);
            obj_nc = Instantiate(prb_nc, main_canvas);
        }
    }

    /// <summary>
    /// Builds a JSON object with select, src and platform and sends it as the LOG_CLICK event.
    /// Success and errors are both ignored.
    /// </summary>
    public void EventLogNotify(string select, string src)
    {
        JSONObject json = new JSONObject();
        json.AddField("select", select);
        json.AddField("src", src);
        // The platform value is fixed as "ANDROID" on every build.
        json.AddField("platform", "ANDROID");
        new LogEventRequest().SetEventKey("LOG_CLICK")
            .SetEventAttribute("JSON_LOG", json.ToString())
            .Send((response) => { if (!response.HasErrors) {}});
    }

    //show popup click notify chung chung
    public void ShowPopupPush()
    {
        // Opens only when a target is set and no push popup exists; a destroyed popup counts as
        // false in Unity's object check. The reused prefab has the message in child 0, the OK
        // button in child 1 and the Cancel button in child 2.
        if (NetWorkManager.Instance.target != string.Empty && !obj_popup_push)
        {
            obj_popup_push = Instantiate(Resources.Load<GameObject>("SpawnEffect/PanelBuyHyperloop"), main_canvas);
            // Places the popup below the canvas's last three children, so those keep drawing over
            // it.
            obj_popup_push.GetComponent<RectTransform>().SetSiblingIndex(main_canvas.childCount - 3);
            obj_popup_push.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = NetWorkManager.Instance.message_push;
            obj_popup_push.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "OK";
            obj_popup_push.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Cancel";
            obj_popup_push.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
            {
                OpenTargetPush();
            });
            // The handler reads obj_popup_push when clicked, so it destroys whatever the field
            // holds at that time.
            obj_popup_push.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
            {
                CancelNotify(obj_popup_push);
            });
        }
    }
    
    /// <summary>
    /// Closes the given popup and logs "no" for the current notify source.
    /// </summary>
    public void CancelNotify(GameObject go)
    {
        Destroy(go);
        EventLogNotify(NetWorkManager.Instance.check_notify, "no");
    }

    /// <summary>
    /// Logs "yes" and routes by target: "gold", "gem" and "pack" open shop tabs 2, 3 and 1; "url"
    /// opens NetWorkManager.Instance.data; "news" opens the news panel if it is closed; "vip" shows
    /// a spinner and the VIP panel; "kingdom" switches view when wave ≥ 20. Any other target only
    /// logs. The popup is destroyed in every case once a target is set.
    /// </summary>
    public void OpenTargetPush()
    {
        if (NetWorkManager.Instance.target != string.Empty)
        {
            EventLogNotify(NetWorkManager.Instance.check_notify, "yes");
            // String switch; target values must match these cases exactly, including case.
            switch (NetWorkManager.Instance.target)
            {
                case "gold":
                    Btn_GoToShop_Click(2);
                    break;
                case "gem":
                    Btn_GoToShop_Click(3);
                    break;
                case "pack":
                    Btn_GoToShop_Click(1);
                    break;
                case "url":
                    // Application.OpenURL hands the address to the system browser or handler.
                    Application.OpenURL(NetWorkManager.Instance.data);
                    break;
                case "news":
                    if (obj_nc == null) obj_nc = Instantiate(prb_nc, main_canvas);
                    break;
                case "vip":
                    type_shop = TYPE_SHOP.VIP;
                    if (obj_vip == null)
                    {
                        icon_loading = Instantiate(prb_icon_loading, main_canvas);
                        icon_loading.transform.GetChild(0).DORotate(new Vector3(0, 0, 180), 1, RotateMode.FastBeyond360)
                            .SetLoops(-1, LoopType.Incremental);
                        obj_vip = Instantiate(prb_vip, main_canvas);
                    }
                    break;
                case "kingdom":
                    // Repeats Openkingdom's steps for the push target.
                    if ((int)NetWorkManager.Instance.wave >= 20)
                    {
                        isTokingdom = !isTokingdom;
                        isHome = false;
                        OnUpdateBook();
                        obj_tokingdom.transform.GetChild(1).gameObject.SetActive(false);
                        SoundManager.Instance.PlayMusic(2);
                        // The miner only appears when slot 20 holds a child object.
                        if (list_slot[20].childCount > 0)
                            miner = Instantiate(obj_miner, new Vector3(-18f, -2f, 0f), Quaternion.identity);
                        // The camera slides to x = -17.77 over 0.5 seconds, where the kingdom view
                        // is.
                        Camera.main.transform.DOMoveX(-17.77f, 0.5f).SetEase(Ease.InCirc);
                        UI_Menu.transform.GetChild(1).gameObject.SetActive(false);
                        UI_Menu.transform.GetChild(2).gameObject.SetActive(false);
                        obj_tokingdom.transform.GetChild(0).GetComponent<Text>().text = "TO FRONTIER";
                    }
                    break;
            }
            Destroy(obj_popup_push);
        }
    }
    
    /// <summary>
    /// Switches to the kingdom view from outside the kingdom button, without the tutorial and
    /// analytics that Btn_ToKingdom_Click adds. It requires wave 20 or higher.
    /// </summary>
    public void Openkingdom() {
        if ((int)NetWorkManager.Instance.wave >= 20) {
            isTokingdom = !isTokingdom;
            isHome = false;
            OnUpdateBook();
            obj_tokingdom.transform.GetChild(1).gameObject.SetActive(false);
            SoundManager.Instance.PlayMusic(2);
            if (list_slot[20].childCount > 0)
                miner = Instantiate(obj_miner, new Vector3(-18f, -2f, 0f), Quaternion.identity);
            Camera.main.transform.DOMoveX(-17.77f, 0.5f).SetEase(Ease.InCirc);
            UI_Menu.transform.GetChild(1).gameObject.SetActive(false);
            UI_Menu.transform.GetChild(2).gameObject.SetActive(false);
            obj_tokingdom.transform.GetChild(0).GetComponent<Text>().text = "TO FRONTIER";
        }
    }

    /// <summary>
    /// Marks storage full when the book or ore count equals its maximum, and shows the pulsing
    /// badge on the kingdom button while on the home view. The badge is hidden only when both
    /// counts are below their maximums. The full flags are cleared by the mining responses, not
    /// here.
    /// </summary>
    public void ArletKingdom()
    {
        // The check uses equality, so a count above the maximum does not mark storage full.
        if (NetWorkManager.Instance.countBook == NetWorkManager.Instance.maxBook)
        {
            isFullBook = true;
            if (isHome)
            {
                obj_tokingdom.transform.GetChild(1).gameObject.SetActive(true);
                EffectAlertKD(false);
            }
        }

        if (NetWorkManager.Instance.countOre == NetWorkManager.Instance.maxOre)
        {
            isFullOre = true;
            if (isHome)
            {
                obj_tokingdom.transform.GetChild(1).gameObject.SetActive(true);
                EffectAlertKD(false);
            }
        }

        // With one store full and the other not, the badge stays on.
        if (NetWorkManager.Instance.countOre < NetWorkManager.Instance.maxOre &&
            NetWorkManager.Instance.countBook < NetWorkManager.Instance.maxBook)
            obj_tokingdom.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Pulses the news alert's alpha between 0.2 and 1 every 0.25 seconds without end: each tween's
    /// OnComplete starts the next one with the flag flipped. Every call starts a separate chain on
    /// the same image.
    /// </summary>
    public void EffectAlertNews(bool istrans)
    {
        var alpha = 1f;
        if (!istrans) alpha = 0.2f;
        DOTween.ToAlpha(
                () => { return obj_alert_news.transform.GetComponent<Image>().color; },
                X => { obj_alert_news.transform.GetComponent<Image>().color = X; },
                alpha,
                0.25f)
            .OnComplete(() => { EffectAlertNews(!istrans); });
    }

    /// <summary>
    /// Same endless pulse for the kingdom button's badge (child 1). ArletKingdom, EventBook and
    /// EventOre start a new chain each time a store is found full at home.
    /// </summary>
    private void EffectAlertKD(bool istrans)
    {
        var alpha = 1f;
        if (!istrans) alpha = 0.2f;
        DOTween.ToAlpha(
                () => { return obj_tokingdom.transform.GetChild(1).GetComponent<Image>().color; },
                X => { obj_tokingdom.transform.GetChild(1).GetComponent<Image>().color = X; },
                alpha,
                0.25f)
            .OnComplete(() => { EffectAlertKD(!istrans); });
    }

    /// <summary>
    /// Sets archer skins from archer level. Levels 21–40 give level_2 to the first (level - 20)
    /// archers. Levels 41–60 give level_3 to the first (level - 40) archers and level_2 to the rest
    /// up to index 19. Above 60 all 20 get level_3. Level 45 gives indexes 0–4 level_3 and 5–19
    /// level_2. lsarcher must hold at least 20 archers.
    /// </summary>
    public void ShowSkinArcher()
    {
        // Level 20 and below match no branch, so the default skins stay.
        if (NetWorkManager.Instance.level_archer > 20 && NetWorkManager.Instance.level_archer <= 40)
        {
            for (var i = 0; i < NetWorkManager.Instance.level_archer - 20; i++)
                lsarcher[i].gameObject.GetComponent<SkeletonAnimator>().skeleton.SetSkin("level_2");
        }
        else if (NetWorkManager.Instance.level_archer > 40 && NetWorkManager.Instance.level_archer <= 60)
        {
            for (var i = 0; i < NetWorkManager.Instance.level_archer - 40; i++)
                lsarcher[i].gameObject.GetComponent<SkeletonAnimator>().skeleton.SetSkin("level_3");
            // Starting at level - 40 continues right after the last level_3 archer.
            for (var i = (int)NetWorkManager.Instance.level_archer - 40; i < 20; i++)
                lsarcher[i].gameObject.GetComponent<SkeletonAnimator>().skeleton.SetSkin("level_2");
        }
        else if (NetWorkManager.Instance.level_archer > 60)
            for (var i = 0; i < 20; i++)
                lsarcher[i].gameObject.GetComponent<SkeletonAnimator>().skeleton.SetSkin("level_3");
    }

    /// <summary>
    /// Each of the three VIP icons is shown while its tier's day counter is positive.
    /// </summary>
    public void ShowIconVip()
    {
        if (NetWorkManager.Instance.meika_day > 0)
        {
            obj_vip1.SetActive(true);
        }
        else
        {
            obj_vip1.SetActive(false);
        }
        
        if (NetWorkManager.Instance.daimyo_day > 0)
        {
            obj_vip2.SetActive(true);
        }
        else
        {
            obj_vip2.SetActive(false);
        }
        
        if (NetWorkManager.Instance.shogun_day > 0)
        {
            obj_vip3.SetActive(true);
        }
        else
        {
            obj_vip3.SetActive(false);
        }
    }
    
    /// <summary>
    /// First, if a VIP purchase just happened, plays the effect named "vip" + (id_item_shop + 1),
    /// for example "vip1" for item 0, and waits 1.5 seconds. Then Daimyo or Shogun players get
    /// their combined auto waves through EventAutoVip; Shogun players also receive a gold/gem
    /// grant.
    /// </summary>
    public IEnumerator ShowVip()
    {
        // Clearing the flag first means the purchase effect plays once per purchase.
        if (isBuyVip == true)
        {
            isBuyVip = false;
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
            var gofx = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectBuyVip"), Vector3.zero, Quaternion.identity);
            // The Spine animation name depends on the shop item index, so the EffectBuyVip
            // skeleton needs one animation per VIP item.
            gofx.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "vip" + (IAPManager.Instance.id_item_shop + 1), false);
            yield return new WaitForSeconds(1.5f);
        }

        // auto_daimyo and auto_shogun are added together, so a player with both tiers receives
        // both amounts in one request.
        if (NetWorkManager.Instance.isDaimyo == 1 || NetWorkManager.Instance.isShogun == 1)
        {
            EventAutoVip((int)(NetWorkManager.Instance.auto_daimyo + NetWorkManager.Instance.auto_shogun));
            yield return new WaitForSeconds(1.5f);
            if (NetWorkManager.Instance.isShogun == 1)
            {
                // The Shogun grant grows with player level: level 10 gives 50000 + 10 * 250 =
                // 52,500.
                NetWorkManager.Instance.EventVipGoldGem(50000 + (int) NetWorkManager.Instance.level * 250, IAPManager.Instance.id_item_shop);
            }
        }
    }



    /// <summary>
    /// check_reward == 1 means today's reward can be claimed. Day 7 is left to ShowVip. The reward
    /// requested is index_day - 1, so day 1 sends DAY 0.
    /// </summary>
    public void ShowDailyReward()
    {
        if (NetWorkManager.Instance.check_reward == 1)
        {
            // Returns before showDaily and isRewarded are set, so on day 7 no daily panel opens.
            if (NetWorkManager.Instance.index_day == 7) return;
            showDaily = 1;
            NetWorkManager.Instance.isRewarded = true;
            obj_daily_reward = Instantiate(prb_daily_reward, main_canvas);
            RewardDaily(NetWorkManager.Instance.index_day - 1);
        }
    }

    /// <summary>
    /// Set to 1 when the daily reward panel is opened automatically from Start.
    /// </summary>
    public int showDaily;

    /// <summary>
    /// Sends DAILY_REWARD for the zero-based day and plays the effects from the response script
    /// data. Errors are ignored, so a failed claim shows nothing.
    /// </summary>
    public void RewardDaily(int id)
    {
        new LogEventRequest().SetEventKey("DAILY_REWARD")
            .SetEventAttribute("DAY", id).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    StartCoroutine(EffectDaily(response.ScriptData));
                }
            });
    }

    /// <summary>
    /// Plays an effect for each reward key present in a fixed order (gold, gem, hyperloop, books,
    /// ores, heroes, auto), mostly 1.2 to 3 seconds each, and copies the server totals into
    /// NetWorkManager. When done it advances index_day and sends EVENT_REWARD.
    /// </summary>
    private IEnumerator EffectDaily(GSData response)
    {
        // Keys are checked one by one, so a response can hold any mix of rewards and absent types
        // are skipped.
        if (response.ContainsKey("gold"))
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
            IAPManager.Instance.anim_buy_gold.state.SetAnimation(0, "gold" + 2, false);
            IAPManager.Instance.obj_effect_buy.SetActive(true);
            var txt_gold = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), new Vector3(0f, -3f),
                Quaternion.identity);
            // The "goldAdd" key is the amount gained and is shown in the popup text, while "gold"
            // is the new total.
            txt_gold.GetComponent<TextMesh>().text = "+ " + SubstringNumber(response.GetInt("goldAdd").Value);
            txt_gold.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            // The local total is replaced by the server's value instead of being added to.
            NetWorkManager.Instance.money = (long) response.GetLong("gold");
            txt_money.text = SubstringNumber(NetWorkManager.Instance.money);
            Destroy(txt_gold, 1.2f);
            yield return new WaitForSeconds(1.2f);
            IAPManager.Instance.obj_effect_buy.SetActive(false);
        }

        if (response.ContainsKey("gem"))
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
            IAPManager.Instance.anim_buy_gem.state.SetAnimation(0, "gem" + 2, false);
            IAPManager.Instance.obj_effect_buy_gem.SetActive(true);
            var txt_gem = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), new Vector3(0f, -3f),
                Quaternion.identity);
            txt_gem.GetComponent<TextMesh>().text = "+ " + SubstringNumber(response.GetInt("gemAdd").Value);
            txt_gem.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            NetWorkManager.Instance.gem = (int) response.GetInt("gem");
            this.txt_gem.text = SubstringNumber(NetWorkManager.Instance.gem);
            Destroy(txt_gem, 1.2f);
            yield return new WaitForSeconds(1.2f);
            IAPManager.Instance.obj_effect_buy_gem.SetActive(false);
        }

        if (response.ContainsKey("hyperloop"))
        {
            var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Hyperloop"), Instance.main_canvas);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
            var txt = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), new Vector3(0f, -3f),
                Quaternion.identity);
            txt.GetComponent<TextMesh>().text = "+ " + SubstringNumber(response.GetInt("hyperAdd").Value);
            NetWorkManager.Instance.hyperloop = (int) response.GetInt("hyperloop");
            txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.2f);
            Destroy(go);
            Destroy(txt);
        } //ancient,sealed,archery,control,guardian

        // Books: the five totals are overwritten, then mapBook lists the amount gained per type
        // under keys "0" to "4", used both as lookup and as animation names.
        if (response.ContainsKey("Book"))
        {
            NetWorkManager.Instance.control_book_1 = (int) response.GetInt("control");
            NetWorkManager.Instance.ancient_book_1 = (int) response.GetInt("ancient");
            NetWorkManager.Instance.archery_book_1 = (int) response.GetInt("archery");
            NetWorkManager.Instance.guardian_book_1 = (int) response.GetInt("guardian");
            NetWorkManager.Instance.sealed_book_1 = (int) response.GetInt("sealed");
            var mapBook = response.GetObject("mapBook");
            var json = new JSONObject(mapBook.JSON, -2, false, false);
            Debug.Log("mapBook:" + json.Count);
            var panel_grid =
                Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_Grid"), Instance.main_canvas);
            // Only types with a positive amount get an effect. A map {"0":0,"1":3,...} spawns a
            // single effect playing animation "1" labelled "+ 3".
            for (var i = 0; i < json.Count; i++)
                if (json.GetField(i.ToString()).i > 0)
                {
                    var go_spine =
                        Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), panel_grid.transform);
                    go_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, i.ToString(), false);
                    // Advancing the skeleton by 0.02 seconds sets its first pose before it is
                    // drawn.
                    go_spine.GetComponent<SkeletonGraphic>().Update(0.02f);
                    var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), go_spine.transform);
                    go.transform.localScale = new Vector3(72f, 72f, 1f);
                    go.GetComponent<TextMesh>().text = "+ " + json.GetField(i.ToString()).i;
                    Destroy(go_spine, 0.8f);
                }

            
            Destroy(panel_grid, 2f);
            yield return new WaitForSeconds(1.2f);
        } //opal, emerald, garnet, saphire, topaz

        if (response.ContainsKey("Ore"))
        {
            NetWorkManager.Instance.emerald_ore_1 = (int) response.GetInt("emerald");
            NetWorkManager.Instance.garnet_ore_1 = (int) response.GetInt("garnet");
            NetWorkManager.Instance.opal_ore_1 = (int) response.GetInt("opal");
            NetWorkManager.Instance.saphire_ore_1 = (int) response.GetInt("saphire");
            NetWorkManager.Instance.topaz_ore_1 = (int) response.GetInt("topaz");
            var mapOre = response.GetObject("mapOre");
            var json = new JSONObject(mapOre.JSON, -2, false, false);
            Debug.Log("mapOre:" + json.Count);
            var panel_grid =
                Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_Grid"), main_canvas);
            // Ore keys start at 5, so a five-entry map is read as "5" to "9", matching the ore
            // type numbers from AddRewardReplay.
            for (var i = 5; i < json.Count + 5; i++)
                if (json.GetField(i.ToString()).i > 0)
                {
                    Debug.Log("Ore");
                    var go_spine =
                        Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), panel_grid.transform);
                    go_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, i.ToString(), false);
                    go_spine.GetComponent<SkeletonGraphic>().Update(0.02f);
                    var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), go_spine.transform);
                    go.transform.localScale = new Vector3(72f, 72f, 1f);
                    go.GetComponent<TextMesh>().text = "+ " + json.GetField(i.ToString()).i;
                    Destroy(go_spine, 0.8f);
                }

            Destroy(panel_grid, 2f);
            yield return new WaitForSeconds(1.2f);
        }

        // Each hero in list_hero_gift gets an icon placed by InitHeroBuyPack and its state set to
        // -1, meaning owned but not placed on a slot.
        if (response.ContainsKey("list_hero_gift"))
        {
            var list_hero = response.GetIntList("list_hero_gift");
            var go_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_PackHero"), Instance.main_canvas);
            var go_hero = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Pack"), Instance.main_canvas);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
            yield return new WaitForSeconds(2f);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
            for (var i = 0; i < list_hero.Count; i++)
            {
                InitHeroBuyPack(list_hero[i], i, go_pack);
                // list_hero_gift values are hero indexes into list_model_state.
                NetWorkManager.Instance.list_model_state[list_hero[i]].state = -1;
            }

            yield return new WaitForSeconds(1f);
            Destroy(go_pack);
            Destroy(go_hero);
        }
        // Auto waves: shows "+ N Auto Waves" and stores the new total. This branch does not wait,
        // so its effects are destroyed on their own 1.2-second timers.
        if (response.ContainsKey("auto"))
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
            var effect = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), Vector3.zero, Quaternion.identity);
            go = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f), Quaternion.identity);
            go.GetComponent<TextMesh>().text = "+ " + SubstringNumber(response.GetInt("addAuto").Value) + " Auto Waves";
            NetWorkManager.Instance.auto = (int) response.GetInt("auto");
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            Destroy(effect, 1.2f);
            Destroy(go, 1.2f);
        }

        // Advances the local day after the rewards are shown, then reports the new index to the
        // server.
        NetWorkManager.Instance.index_day++; // set + 1 sau khi nhận quà
        EventDayReward();
    }

    /// <summary>
    /// Places a hero icon for pack position count, spreading icons left and right of the camera's x
    /// at height 2.5. Offsets are 2 * mapped count: position 0 → 0, 1 → +2, 2 → -2, 3 → +4, 4 → -4,
    /// and 5 or more → +10, so later positions share one place.
    /// </summary>
    public void InitHeroBuyPack(int id, int count, GameObject panel)
    {
        var vec = Camera.main.transform.position + new Vector3(0f, 0f, 10f);
        var go =
            Instantiate(Resources.Load<GameObject>("SpawnEffect/Img_Hero_Pack"), panel.transform);
        go.GetComponent<Image>().sprite =
            Resources.Load<Sprite>("Hero_Icon/" + NetWorkManager.Instance.list_model_item[id].avatar);
        // Caps the position at 5 before the remapping below.
        if (count > 5) count = 5;
        if (count == 2)
        {
            count = -1;
        }else if (count == 3)
        {
            count = 2;
        }
        else if (count == 4)
        {
            count = -2;
        }
        
        // Moves to the target in 0.25 seconds while scaling to 1.3 with an overshoot.
        go.transform.DOMove(new Vector3(vec.x + 2 * count, 2.5f), 0.25f);
        go.transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.25f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// Sends GIFT_HYPER for the given id and stores the returned total. The "+ N" text reads the
    /// amount from list_model_reward[index_day - 1], not from the response.
    /// </summary>
    public void GiftHyperDaily(int id)
    {
        new LogEventRequest().SetEventKey("GIFT_HYPER").SetEventAttribute("ID", id)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    NetWorkManager.Instance.hyperloop = (int)response.ScriptData.GetInt("hyper");
                    var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Hyperloop"), main_canvas);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
                    var txt = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), new Vector3(0f, -3f),
                        Quaternion.identity);
                    // index_day must be at least 1 here, or the index is -1.
                    txt.GetComponent<TextMesh>().text = "+ " + NetWorkManager.Instance.list_model_reward[NetWorkManager.Instance.index_day - 1].value_reward;
                    txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                    Destroy(go, 1.2f);
                    Destroy(txt, 1.2f);
                }
            });
    }

    /// <summary>
    /// Reports index_day with EVENT_REWARD. On failure it shows the retry panel: retry resends this
    /// request and quit closes the app.
    /// </summary>
    public void EventDayReward()
    {
        new LogEventRequest().SetEventKey("EVENT_REWARD").SetEventAttribute("INDEX_DAY", NetWorkManager.Instance.index_day).Send((r) =>
        {
            if (!r.HasErrors)
            {
                NetWorkManager.Instance.index_day--;
            }
            else
            {
                ScenesManager.Instance.PanelReytry.SetActive(true);
                // Clearing the retry button first means one press sends one request, even after
                // several failures.
                ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick
                    .RemoveAllListeners();
                ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick
                    .AddListener(() =>
                    {
                        EventDayReward();
                        
                    });
                ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick
                    .AddListener(() =>
                    {
                        Application.Quit();
                    });
            }
        });
    }
    /// <summary>
    /// Sends EVENT_AUTO with the number of auto waves to apply and stores the returned total. On
    /// failure the retry panel resends the same amount.
    /// </summary>
    void EventAutoVip(int auto)
    {
        new LogEventRequest().SetEventKey("EVENT_AUTO").SetEventAttribute("CONSUME", auto).Send((r) =>
        {
            if (!r.HasErrors)
            {
                NetWorkManager.Instance.auto = (int) r.ScriptData.GetInt("auto").Value;
                IAPManager.Instance.SetEffectAutoVip();
            }
            else
            {
                ScenesManager.Instance.PanelReytry.SetActive(true);
                ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick
                    .RemoveAllListeners();
                ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick
                    .AddListener(() =>
                    {
                        EventAutoVip(auto);

                    });
                ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick
                    .AddListener(() =>
                    {
                        Application.Quit();
                    });
            }
        });
    }

    /// <summary>
    /// Same EVENT_AUTO request as EventAutoVip, but on success it plays IAPManager's reward
    /// coroutine instead of the VIP auto effect.
    /// </summary>
    void EventAutoReward(int auto)
    {
        new LogEventRequest().SetEventKey("EVENT_AUTO").SetEventAttribute("CONSUME", auto).Send((r) =>
        {
            if (!r.HasErrors)
            {
                NetWorkManager.Instance.auto = (int)r.ScriptData.GetInt("auto").Value;
                // StartCoroutine with a string finds the coroutine by name, so renaming
                // SetEffectReward on IAPManager would silently stop the effect.
                IAPManager.Instance.StartCoroutine("SetEffectReward");
            }
            else
            {
                ScenesManager.Instance.PanelReytry.SetActive(true);
                ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick
                    .RemoveAllListeners();
                ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick
                    .AddListener(() =>
                    {
                        EventAutoReward(auto);

                    });
                ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick
                    .AddListener(() =>
                    {
                        Application.Quit();
                    });
            }
        });
    }

    /// <summary>
    /// Event sử dụng mua vật phẩm bằng gold or gem
    /// </summary>
    void EventReward(int gold, int gem)
    {
        // Sends BUY_SHOP with gold under "PURSE" and gems under "GEM". On success it plays the
        // reward effect and reloads player info from the server; on failure the retry panel
        // resends the same values.
        new LogEventRequest().SetEventKey("BUY_SHOP").SetEventAttribute("PURSE", gold)
            .SetEventAttribute("GEM", gem).Send((r) =>
            {
                if (!r.HasErrors)
                {
                    IAPManager.Instance.StartCoroutine("SetEffectReward");
                    NetWorkManager.Instance.UpdataInfoPlayer();
                }
                else
                {
                    ScenesManager.Instance.PanelReytry.SetActive(true);
                    ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick
                        .RemoveAllListeners();
                    ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick
                        .AddListener(() =>
                        {
                            EventReward(gold, gem);

                        });
                    ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick
                        .AddListener(() =>
                        {
                            Application.Quit();
                        });
                }
            });
    }

    /// <summary>
    /// Restores the saved speed. A missing key is stored as 1 first. Values other than 1 or 2 leave
    /// timeScale and the button unchanged.
    /// </summary>
    public void SetTimeScale()
    {
        if (!PlayerPrefs.HasKey("x2_speed"))
        {
            PlayerPrefs.SetInt("x2_speed", 1);
        } // x2 speed
        // 1 means normal speed and 2 means double, matching what Btn_X2Speed_Click and
        // Btn_Auto_Click store.
        if (PlayerPrefs.GetInt("x2_speed") == 1)
        {
            Time.timeScale = 1f;
            btn_x2_speed.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "not tua", true);
            x2 = false;
        }
        else if (PlayerPrefs.GetInt("x2_speed") == 2)
        {
            Time.timeScale = 2f;
            btn_x2_speed.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tua", true);
            x2 = true;
        }
    }

    /// <summary>
    /// Refreshes HP, mana, experience, upgrade prices and labels from the current fields and
    /// NetWorkManager values.
    /// </summary>
    public void SetIndexUI()
    {
        SetHealthTower();
        SetManaTower(mana);
        SetExpLevelStart();
        SetLevelCastle();
        txt_level.text = "Level  " + NetWorkManager.Instance.level;
        txt_hp.text = hp.ToString();
        txt_mana.text = mana.ToString();
    }

    /// <summary>
    /// Shortens large values by formatted length; anything under 12 characters (up to 999,999,999)
    /// stays in full. Lengths 12–14 drop 4 characters and add K: 1,234,567,890 → "1,234,567 K".
    /// Lengths 15–16 drop 8 and add M: 123,456,789,012 → "123,456 M". Length 17 and above drop 12
    /// and add B: 1,234,567,890,123 → "1,234 B".
    /// </summary>
    public string SubstringNumber(long number)
    {
        var money_text = string.Format("{0:n0}", number);

        // The thresholds count characters including separators, so they rely on a one-character
        // group separator.
        if (money_text.Length >= 12 && money_text.Length < 15)
        {
            money_text = money_text.Substring(0, money_text.Length - 4);
            money_text += " K";
        }
        else if (money_text.Length >= 15 && money_text.Length < 17)
        {
            // Dropping 8 characters removes two groups with their separators.
            money_text = money_text.Substring(0, money_text.Length - 8);
            money_text += " M";
        }
        else if (money_text.Length >= 17)
        {
            // Dropping 12 characters removes three groups.
            money_text = money_text.Substring(0, money_text.Length - 12);
            money_text += " B";
        }

        return money_text;
    }


    /// <summary>
    /// Values with more than 8 formatted characters (10,000,000 and up with comma separators) drop
    /// two groups and get " M": 12,345,678 → "12 M". Shorter values stay in full.
    /// </summary>
    public string SubstringGoldVideo(long number)
    {
        var money_text = string.Format("{0:n0}", number);
        if (money_text.Length > 8)
        {
            money_text = money_text.Substring(0, money_text.Length - 8);
            money_text += " M";
        }

        return money_text;
    }

    /// <summary>
    /// Fills the experience bar with exp / max_exp; Image.fillAmount is clamped to 0–1, so overflow
    /// shows as a full bar.
    /// </summary>
    private void SetExpLevelStart()
    {
        // The float cast makes the division fractional, for example 40 / 121 ≈ 0.33.
        var expRatio = (float) NetWorkManager.Instance.exp / NetWorkManager.Instance.max_exp;
        img_exp.fillAmount = expRatio;
        txt_level.text = "Level " + NetWorkManager.Instance.level;
    }

    private void SetLevelCastle()
    {
        txt_level_castle.text = NetWorkManager.Instance.level_castle.ToString();
        txt_upgrade_castle.text = SubstringNumber(NetWorkManager.Instance.price_upgrade_castle) + " $";
        txt_level_archer.text = NetWorkManager.Instance.level_archer.ToString();
        txt_upgrade_archer.text = SubstringNumber(NetWorkManager.Instance.price_upgrade_archer) + " $";
        txt_damage_archer.text = string.Format("{0:#,###.##}", damage_archer);
    }

    /// <summary>
    /// Shows the wave number and resets the countdown to 5 + player level seconds.
    /// </summary>
    private void SetWave()
    {
        txt_wave.text = wave.ToString();
        time_wave = 5 + NetWorkManager.Instance.level;
        current_time = time_wave;
    }

    /// <summary>
    /// Scrolls the list to the top with a 0.25-second tween. It does nothing while the scroll view
    /// is stretched beyond -0.5..1.5. The target is one step plus 0.01 past the current position,
    /// so it always reaches the end.
    /// </summary>
    public void Increment()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");

        // Positions outside this range mean the view is being dragged or is stretched elastically,
        // so the tap is ignored.
        if (Target == null || Target.verticalNormalizedPosition < -0.5f ||
            Target.verticalNormalizedPosition > 1.5f) return; // check Scroll View có đang trong quá trình kéo thả ko

        Step = 1;
        // Tweens verticalNormalizedPosition through a getter and setter pair, since DOTween has no
        // built-in shortcut for it.
        DOTween.To(() => Target.verticalNormalizedPosition, x => Target.verticalNormalizedPosition = x,
            Target.verticalNormalizedPosition + Step + 0.01f, 0.25f);
        Target.verticalNormalizedPosition = Mathf.Clamp(Target.verticalNormalizedPosition, 0, 1);
    }

    /// <summary>
    /// Mirror of Increment toward the bottom (position 0).
    /// </summary>
    public void Decrement()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");

        if (Target == null || Target.verticalNormalizedPosition < -0.5f ||
            Target.verticalNormalizedPosition > 1.5f) return;

        Step = 1;
        DOTween.To(() => Target.verticalNormalizedPosition, x => Target.verticalNormalizedPosition = x,
            Target.verticalNormalizedPosition - Step - 0.01f, 0.25f);
        Target.verticalNormalizedPosition = Mathf.Clamp(Target.verticalNormalizedPosition, 0, 1);
    }

    /// <summary>
    /// In battle it regenerates mana and drains the wave bar. Outside battle it updates the scroll
    /// buttons and, once data is loaded, counts down the mining timers, the gold timer and the pack
    /// offer timer. The low-HP warning effect is turned off at the end of every frame.
    /// </summary>
    private void Update()
    {
        if (GameState.Instance.gamestate == STATE.PLAYING)
        {
            // Starts regeneration when mana is below maximum and none is running.
            if ((float) current_mana != (float) mana && !isRegenHealth)
                StartCoroutine(RegenManaOverTime());

            if (isWaved)
            {
                // Time.deltaTime is scaled, so at double speed the wave drains twice as fast.
                current_time -= Time.deltaTime;
                img_wave.fillAmount = current_time / (float) time_wave;
            }

            // Ends the wave countdown once time runs out; current_time stays at or below zero
            // until SetWave resets it.
            if (current_time <= 0) isWaved = false;
        }

        else
        {
            //Scrollview
            if (Target.verticalNormalizedPosition <= 0)
                Btn_Decrement.interactable = false;
            else
                Btn_Decrement.interactable = true;
            // The buttons are disabled at the ends of the scroll range: at 1 nothing is left
            // above, at 0 nothing is left below.
            if (Target.verticalNormalizedPosition >= 1)
                Btn_Increment.interactable = false;
            else
                Btn_Increment.interactable = true;
            //End Scrollview
            if (NetWorkManager.Instance.isLoadData)
            {
                // The book timer runs only while storage is not full and mine 0 has been built
                // (state ≥ 0). When it reaches zero, EventBook sends the MINING request unless
                // isResetBook is set.
                if (!isFullBook && NetWorkManager.Instance.list_state_mine[0].state >= 0)
                {
                    NetWorkManager.Instance.timeBook -= Time.deltaTime;
                    if (NetWorkManager.Instance.timeBook <= 0f)
                    {
                        if (!isResetBook)
                        {
                            EventBook();
                            Debug.Log("Event Mining");
                        }
                    }
                }

                // Same rule for ore with mine 1, isFullOre and isResetOre.
                if (!isFullOre && NetWorkManager.Instance.list_state_mine[1].state >= 0)
                {
                    NetWorkManager.Instance.timeOre -= Time.deltaTime;
                    if (NetWorkManager.Instance.timeOre <= 0f)
                    {
                        if (!isResetOre)
                        {
                            EventOre();
                            Debug.Log("Event Mining");
                        }
                    }
                }

                // The gold timer counts down only while its label is visible. 3725 seconds shows
                // as 01:02:05. Hours wrap at 24.
                if (NetWorkManager.Instance.time_gold > 0 && txt_timegold.gameObject.activeInHierarchy)
                {
                    NetWorkManager.Instance.time_gold -= Time.deltaTime;
                    // Truncating to int before % 60 gives whole seconds.
                    seconds = (int) NetWorkManager.Instance.time_gold % 60;
                    minutes = (int) (NetWorkManager.Instance.time_gold / 60) % 60;
                    hours = (int) (NetWorkManager.Instance.time_gold / 3600) % 24;
                    txt_timegold.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
                }

                // The pack offer timer is shared by all three pack buttons. pack_day is seconds
                // divided by 86,400 (60 * 1440). 200,000 seconds shows "2 day(s)". Under a day,
                // 5,000 seconds shows 01:23:20.
                if (NetWorkManager.Instance.deltaTime > 0)
                {
                    NetWorkManager.Instance.deltaTime -= Time.deltaTime;
                    // Integer truncation means any remaining time under one day shows as a clock
                    // instead of "0 day(s)".
                    pack_day = (int) (NetWorkManager.Instance.deltaTime / 60 / 1440);
                    if (pack_day == 0)
                    {
                        pack_sec = (int) NetWorkManager.Instance.deltaTime % 60;
                        pack_minutes = (int) (NetWorkManager.Instance.deltaTime / 60) % 60;
                        pack_hours = (int) (NetWorkManager.Instance.deltaTime / 3600) % 24;
                        if (obj_stater_pack.activeInHierarchy)
                            obj_stater_pack.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                                string.Format("{0:00}:{1:00}:{2:00}", pack_hours, pack_minutes, pack_sec);
                        if (obj_advance_pack.activeInHierarchy)
                            obj_advance_pack.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                                string.Format("{0:00}:{1:00}:{2:00}", pack_hours, pack_minutes, pack_sec);
                        if (obj_blitz_pack.activeInHierarchy)
                            obj_blitz_pack.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                                string.Format("{0:00}:{1:00}:{2:00}", pack_hours, pack_minutes, pack_sec);
                    }
                    else
                    {
                        if (obj_stater_pack.activeInHierarchy)
                            obj_stater_pack.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                                pack_day + " day(s)";
                        if (obj_advance_pack.activeInHierarchy)
                            obj_advance_pack.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                                pack_day + " day(s)";
                        if (obj_blitz_pack.activeInHierarchy)
                            obj_blitz_pack.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                                pack_day + " day(s)";
                    }
                }
            }
        }

        // TakeDamage turns this effect on when HP reaches 20% or less, and this line turns it off
        // again at the end of the same or the next frame.
        if (EffectXXX.activeInHierarchy) EffectXXX.SetActive(false);
    }

    /// <summary>
    /// Sends MINING with type 20 (books). When the returned count equals the maximum, the timer is
    /// set to 0, the store is marked full and the home badge pulses. Otherwise the timer becomes
    /// 3600 minus elapsed server time: total_time_book 1,200,000 ms gives 3600 - 1200 = 2400
    /// seconds. The random book list is stored and UpdateBook is raised.
    /// </summary>
    private void EventBook()
    {
        new LogEventRequest().SetEventKey("MINING")
            .SetEventAttribute("TYPE_MINING", 20)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Destroy(icon_loading);
                    isFullBook = false;
                    var gsdata = response.ScriptData;
                    // The count comes from the server, which keeps the authoritative mining state.
                    NetWorkManager.Instance.countBook = (int) gsdata.GetInt("count_mat_book");
                    if (NetWorkManager.Instance.countBook == NetWorkManager.Instance.maxBook)
                    {
                        if (isHome)
                        {
                            obj_tokingdom.transform.GetChild(1).gameObject.SetActive(true);
                            EffectAlertKD(false);
                        }

                        // Zero plus isFullBook stops Update from sending more requests until space
                        // frees up.
                        NetWorkManager.Instance.timeBook = 0f;
                        isFullBook = true;
                    }
                    else
                    {
                        obj_tokingdom.transform.GetChild(1).gameObject.SetActive(false);
                        // total_time_book is in milliseconds, so it is divided by 1000 to get
                        // seconds.
                        NetWorkManager.Instance.timeBook =
                            3600f - (int) gsdata.GetInt("total_time_book") / 1000f;
                    }

                    // Listeners raised through OnUpdateBook read this list for the new random
                    // books.
                    NetWorkManager.Instance.arr_rand_book = gsdata.GetIntList("list_rand_book");
                    OnUpdateBook();
                    isResetBook = false;
                    gameObject.SetActive(true);
                    transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Ore counterpart of EventBook, with type 21 and the ore fields: the same full-store handling
    /// and the same 3600 - total_time_ore / 1000 timer.
    /// </summary>
    private void EventOre()
    {
        new LogEventRequest().SetEventKey("MINING")
            .SetEventAttribute("TYPE_MINING", 21).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Destroy(icon_loading);
                    isFullOre = false;
                    var gsdata = response.ScriptData;
                    NetWorkManager.Instance.countOre = (int) gsdata.GetInt("count_mat_ore");
                    if (NetWorkManager.Instance.countOre == NetWorkManager.Instance.maxOre)
                    {
                        NetWorkManager.Instance.timeOre = 0f;
                        isFullOre = true;
                        if (isHome)
                        {
                            obj_tokingdom.transform.GetChild(1).gameObject.SetActive(true);
                            EffectAlertKD(false);
                        }
                    }
                    else
                    {
                        // 600,000 ms of server mining time gives 3000 seconds left.
                        NetWorkManager.Instance.timeOre =
                            3600f - (int) gsdata.GetInt("total_time_ore") / 1000f;
                        obj_tokingdom.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    NetWorkManager.Instance.arr_rand_ore = gsdata.GetIntList("list_rand_ore");
                    OnUpdateBook();
                    isResetOre = false;
                    gameObject.SetActive(true);
                    transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Applies any number of level-ups from the current experience. Each pass subtracts max_exp,
    /// raises max_exp by 10% and levels up once. Example: exp 250, max 100 → exp 150, max 110 → exp
    /// 40, max 121, two level-ups. max_exp must be positive or the loop never ends.
    /// </summary>
    public void SetExpLevel()
    {
        var expRatio = (float) NetWorkManager.Instance.exp / NetWorkManager.Instance.max_exp;
        img_exp.fillAmount = expRatio;
        // A while loop, not an if, so one large gain can cross several levels.
        while (NetWorkManager.Instance.exp >= NetWorkManager.Instance.max_exp)
        {
            NetWorkManager.Instance.exp -= NetWorkManager.Instance.max_exp;
            NetWorkManager.Instance.max_exp *= 1.1f;
            SetLevelPlayer();
            expRatio = (float) NetWorkManager.Instance.exp / NetWorkManager.Instance.max_exp;
            img_exp.fillAmount = expRatio;
            StartCoroutine(ShowPopupLevelUp());
        }
    }


    public void EffectMana()
    {
        StartCoroutine(SetEffectHP(panel_mana));
    }

    /// <summary>
    /// Flashes the given panel: fades alpha to 0.5 over 0.25 seconds, then back to 0. The wait uses
    /// scaled time, so the flash freezes while the game is paused.
    /// </summary>
    public IEnumerator SetEffectHP(Image img)
    {
        DOTween.ToAlpha(
                () => { return img.color; },
                X => { img.color = X; },
                0.5f,
                0.25f);
        yield return new WaitForSeconds(0.25f);
        DOTween.ToAlpha(
            () => { return img.color; },
            X => { img.color = X; },
            0f,
            0.25f);
    }

    /// <summary>
    /// Plays the level-up sound and a one-second Spine effect above the castle. Each level gained
    /// in SetExpLevel starts its own copy.
    /// </summary>
    private IEnumerator ShowPopupLevelUp()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/level up");
        var go = Instantiate(effect_level_up, new Vector3(0f, 2.3f), Quaternion.identity);
        go.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        yield return new WaitForSeconds(1f);
        Destroy(go);
    }

    /// <summary>
    /// Raises the player level by one up to 181 and tells NetWorkManager to update skill points. At
    /// 181 it only shows "Max Level".
    /// </summary>
    public void SetLevelPlayer()
    {
        // A level below 181 becomes at most 181.
        if (NetWorkManager.Instance.level < 181)
        {
            NetWorkManager.Instance.level += 1;
            txt_level.text = "Level " + NetWorkManager.Instance.level;
            NetWorkManager.Instance.EventChangeSkillPoint();
        }
        else
        {
            txt_level.text = "Max Level";
        }
    }

    /// <summary>
    /// The HP bar fill is current_hp / hp; the label shows HP rounded to a whole number.
    /// </summary>
    public void SetHealthTower()
    {
        var hpRatio = (float) current_hp / hp;
        img_hp.fillAmount = hpRatio;
        txt_hp.text = Mathf.Round((float) current_hp).ToString();
    }

    /// <summary>
    /// Takes the mana value to display instead of reading current_mana, so callers can pass a
    /// truncated value.
    /// </summary>
    public void SetManaTower(float cur_mana)
    {
        var manaRatio = cur_mana / mana;
        img_mana.fillAmount = manaRatio;
        txt_mana.text = Mathf.Round(cur_mana).ToString();
    }

    /// <summary>
    /// Adds regen_mana every second, scaled by time, until mana is full, clamping at the maximum.
    /// Example with max 120, current 115 and regen 2: 117, 119, 120. It pauses gains while
    /// GameManager.Instance.isSpeedEnemy is true, but the loop keeps waiting until mana is full.
    /// </summary>
    private IEnumerator RegenManaOverTime()
    {
        isRegenHealth = true;
        while ((float) current_mana < mana)
        {
            yield return new WaitForSeconds(1f);
            // While isSpeedEnemy is set the loop keeps ticking without adding mana, so the
            // coroutine stays alive.
            if (!GameManager.Instance.isSpeedEnemy) current_mana += regen_mana;
            if ((float) current_mana > mana) current_mana = mana;
            SetManaTower((int) current_mana);
        }

        isRegenHealth = false;
    }

    /// <summary>
    /// Damage applies only in battle. The amount is truncated to an int and HP is floored at 0, so
    /// current HP 50 hit by 7.9 becomes 43. The HP panel flashes, and at 20% HP or less the warning
    /// effect turns on.
    /// </summary>
    public void TakeDamage(float amount)
    {
        if (GameState.Instance.gamestate == STATE.PLAYING)
        {
            StartCoroutine(SetEffectHP(panel_hp));
            float temp = current_hp;
            // The (int) cast drops fractions of damage, so hits below 1 do nothing.
            temp -= (int) amount;
            if (temp >= 0)
                current_hp = (int) temp;
            else
                current_hp = 0;
            SetHealthTower();
            // current_hp is a float after the cast, so the ratio is fractional; at hp 200, 40 HP
            // or less triggers the effect.
            if ((float) current_hp / hp <= 0.2f)
                if (!EffectXXX.activeInHierarchy)
                    EffectXXX.SetActive(true);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Subtracts mana in place and shows the truncated result. There is no lower bound here, so
    /// callers must check that enough mana is left.
    /// </summary>
    public void TakeMana(float amount)
    {
        SetManaTower((int) (current_mana -= amount));
    }

    /// <summary>
    /// Sends UP_ARCHER and applies the server's level, price and money. Up to level 20 each upgrade
    /// spawns one archer using the same row layout as CreatArcherStart. Above 20 it plays a damage
    /// effect and reskins one archer. Damage and labels are then recomputed.
    /// </summary>
    private void EventUpgradeArcher()
    {
        new LogEventRequest().SetEventKey("UP_ARCHER").Send((response) =>
        {
            if (!response.HasErrors)
            {
                var gsdata = response.ScriptData;
                NetWorkManager.Instance.level_archer = gsdata.GetInt("level_archer").Value;
                NetWorkManager.Instance.price_upgrade_archer = (int) gsdata.GetInt("price_archer");
                NetWorkManager.Instance.money = gsdata.GetInt("money").Value;
                txt_money.text = SubstringNumber(NetWorkManager.Instance.money);
                txt_upgrade_archer.text = SubstringNumber(NetWorkManager.Instance.price_upgrade_archer) + " $";
                // The new archer's index is level - 1 because archerFrist is index 0.
                if (NetWorkManager.Instance.level_archer <= 20)
                {
                    // (level - 1) % 5 == 0 starts a new row. Reaching level 6 puts the sixth
                    // archer at the start of the second row, like i = 5 in CreatArcherStart.
                    if ((NetWorkManager.Instance.level_archer - 1) % 5 != 0 ||
                        NetWorkManager.Instance.level_archer == 0)
                    {
                        checkp += new Vector3(0.6f, 0, 0);
                        var goEffectUp = Instantiate(effectUpArcher, checkp, Quaternion.identity);

                        var newArcher = Instantiate(archer, checkp, Quaternion.Euler(new Vector3(0, 180, 0)),
                            parentArcher);
                        newArcher.GetComponent<ArCher>().id = lsarcher.Count;
                        lsarcher.Add(newArcher);
                        Destroy(goEffectUp, 0.5f);
                    }
                    else
                    {
                        checkp = new Vector3(archerFrist.transform.position.x, checkp.y - 0.7f);
                        var goEffectUp = Instantiate(effectUpArcher, checkp, Quaternion.identity);
                        var newArcher = Instantiate(archer, checkp, Quaternion.Euler(new Vector3(0, 180, 0)),
                            parentArcher);
                        newArcher.GetComponent<ArCher>().id = lsarcher.Count;
                        lsarcher.Add(newArcher);
                        Destroy(goEffectUp, 0.5f);
                    }
                }
                else
                {
                    // Above level 20 no archer is added; a damage-upgrade effect plays at the
                    // position of this object's second child.
                    var goEffectUp = Instantiate(effectUpDameArcher, transform.GetChild(1).position,
                        Quaternion.identity);
                    Destroy(goEffectUp, 0.5f);
                }

                damage_archer = DamageArcher((int) NetWorkManager.Instance.level_archer);
                // Reskins only the archer just upgraded: level 25 gives index 4 level_2, and level
                // 45 gives index 4 level_3.
                if (NetWorkManager.Instance.level_archer > 20 && NetWorkManager.Instance.level_archer <= 40)
                    lsarcher[(int) NetWorkManager.Instance.level_archer - 21].gameObject
                        .GetComponent<SkeletonAnimator>().skeleton.SetSkin("level_2");
                else if (NetWorkManager.Instance.level_archer > 40 && NetWorkManager.Instance.level_archer <= 60)
                    lsarcher[(int) NetWorkManager.Instance.level_archer - 41].gameObject
                        .GetComponent<SkeletonAnimator>().skeleton.SetSkin("level_3");
                ShowInfo();
            }
        });
    }

    /// <summary>
    /// Sends UP_CASTLE and applies the server's level, price and money. It unlocks slots for the
    /// new level, adds 50 max HP and 10 max mana, refills both, switches the tower sprite and plays
    /// an effect.
    /// </summary>
    private void EventUpgradeCastle()
    {
        new LogEventRequest().SetEventKey("UP_CASTLE").Send((response) =>
        {
            if (!response.HasErrors)
            {
                var gsdata = response.ScriptData;
                NetWorkManager.Instance.level_castle = gsdata.GetInt("level_castle").Value;
                NetWorkManager.Instance.price_upgrade_castle = (int) gsdata.GetInt("price_castle");
                NetWorkManager.Instance.money = gsdata.GetInt("money").Value;
                txt_money.text = SubstringNumber(NetWorkManager.Instance.money);
                txt_upgrade_castle.text = SubstringNumber(NetWorkManager.Instance.price_upgrade_castle) + " $";
                txt_level_castle.text = NetWorkManager.Instance.level_castle.ToString();
                // InitSlot only activates slots, so slots unlocked earlier stay active.
                InitSlot();
                // These increments match the Start formula, so a level reached by upgrading has
                // the same values as after a reload.
                hp += 50;
                mana += 10;
                txt_hp.text = hp.ToString();
                current_hp = hp;
                txt_mana.text = mana.ToString();
                current_mana = mana;

                if (NetWorkManager.Instance.level_castle > 4 && NetWorkManager.Instance.level_castle < 17) GetComponent<SpriteRenderer>().sprite = tower_2;

                if (NetWorkManager.Instance.level_castle >= 17) GetComponent<SpriteRenderer>().sprite = tower_3;

                // The upgrade effect spawns 3 units above the castle and is removed after 2.2
                // seconds.
                var goeffectup = Instantiate(effectUpCastle, transform.position + new Vector3(0, 3f),
                    Quaternion.identity);
                Destroy(goeffectup, 2.2f);
            }
        });
    }

    /// <summary>
    /// Checks local money against the castle price first; if short it plays a sound and opens the
    /// buy-gold popup without contacting the server.
    /// </summary>
    public void UpgradeCastle()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (NetWorkManager.Instance.money < NetWorkManager.Instance.price_upgrade_castle)
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/not enough");
            obj_popup_buygold.SetActive(true);
        }
        else
        {
            GameManager.Instance.LogUpgrade_castleEvent(1);

            SetUpgradeCastle();
        }
    }

    public void SetUpgradeCastle()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/nha chinh_upgrade");
        EventUpgradeCastle();
    }


    /// <summary>
    /// Same local money check for the archer upgrade before sending UP_ARCHER.
    /// </summary>
    public void UpgradeArcher()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (NetWorkManager.Instance.money < NetWorkManager.Instance.price_upgrade_archer)
        {
            obj_popup_buygold.SetActive(true);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/not enough");
        }
        else
        {
            GameManager.Instance.LogUpgrade_archerEvent(1);
            UpdateArCher();
        }
    }


    /// <summary>
    /// Switches to the battle UI, disables slot sprites and colliders so heroes cannot be placed,
    /// enters PLAYING and starts the wave countdown.
    /// </summary>
    public void Btn_Battle_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        UI_Menu.SetActive(false);
        UI_Play.SetActive(true);
        ChangeStateSlot(false);
        GameState.Instance.gamestate = STATE.PLAYING;
        SetWave();
        isWaved = true;
    }

    /// <summary>
    /// Every list_slot entry must carry a SpriteRenderer and a BoxCollider2D, or this throws.
    /// </summary>
    public void ChangeStateSlot(bool isSlot)
    {
        for (var i = 0; i < list_slot.Length; i++)
        {
            list_slot[i].GetComponent<SpriteRenderer>().enabled = isSlot;
            list_slot[i].GetComponent<BoxCollider2D>().enabled = isSlot;
        }
    }

    /// <summary>
    /// Unlocks build slots by castle level: each slot turns on once the level passes its threshold
    /// (level 10 turns on slots 12, 3, 4 and 13). It never deactivates, so calling it again is
    /// harmless.
    /// </summary>
    public void InitSlot()
    {
        if (NetWorkManager.Instance.level_castle > 3) list_slot[12].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 4) list_slot[3].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 8) list_slot[4].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 9) list_slot[13].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 12) list_slot[5].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 15) list_slot[14].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 16) list_slot[6].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 20) list_slot[7].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 21) list_slot[15].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 24) list_slot[8].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 28) list_slot[9].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 32) list_slot[10].gameObject.SetActive(true);
        if (NetWorkManager.Instance.level_castle > 36) list_slot[11].gameObject.SetActive(true);
    }


    /// <summary>
    /// Opens the skill tab. During the tutorial it moves the skill tree back under its parent,
    /// points the guide at it with the message "Choose a skill", and swaps the guide's hand (child
    /// 2) for child 3.
    /// </summary>
    public void Btn_Table_Skill_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        obj_tabskill = Instantiate(prb_tab_skill, main_canvas);
        if (NetWorkManager.Instance.isTutorial == true)
        {
            // Reparenting undoes an earlier Tutorial call that lifted the skill tree into the
            // overlay.
            GameManager.Instance.trans_skilltree.transform.SetParent(GameManager.Instance.parent_skilltree);
            Tutorial(new Vector3(-460f, -240f, 0f), new Vector3(-1f, 1f, 1f), new Vector3(320f, -190f, 0f),
                new Vector3(-90f, 300f, 90f), new Vector3(0f, 0f, 180f), null, "Choose a skill");
            obj_tutorial.transform.GetChild(2).gameObject.SetActive(false);
            obj_tutorial.transform.GetChild(3).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Mutes music and all sounds, shows the pause panel and sets timeScale to 0, which stops
    /// scaled tweens, Update countdowns and WaitForSeconds coroutines.
    /// </summary>
    public void Btn_Pause_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        SoundManager.Instance.audioSourceMusic.mute = true;
        foreach (var audio in SoundManager.Instance.audioSourceSounds) audio.audio.mute = true;
        panelPause.SetActive(true);
        img_pause.sprite = spr_pause_off;
        // At timeScale 0 Time.deltaTime is 0, so the wave, mining and offer timers also stop.
        Time.timeScale = 0f;
    }

    public Image img_pause;
    public Sprite spr_pause_on;
    public Sprite spr_pause_off;
    public GameObject panelPause;
    public GameObject panelSetting;
    
    /// <summary>
    /// Unmutes audio, hides the pause panel and restores the saved speed.
    /// </summary>
    public void RunGame()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        SoundManager.Instance.audioSourceMusic.mute = false;
        foreach (var audio in SoundManager.Instance.audioSourceSounds) audio.audio.mute = false;
        panelPause.SetActive(false);
        img_pause.sprite = spr_pause_on;
        // The speed is read straight from the "x2_speed" int, so the key must already hold 1 or 2;
        // PlayerPrefs.GetInt returns 0 for a missing key, which would keep the game frozen.
        Time.timeScale = PlayerPrefs.GetInt("x2_speed");
        
    }
    
    private int pack_day;
    private int pack_hours;
    private int pack_minutes;
    private int pack_sec;

    public GameObject btn_auto;

    public Sprite Spr_autoOn;

    public Sprite Spr_autoOff;

    /// <summary>
    /// Needs at least one auto wave. Turning auto on starts it (the first time through
    /// GameManager.start_auto), forces double speed and locks the speed button. Turning it off
    /// unlocks the button. With zero waves left only a hint is shown.
    /// </summary>
    public void Btn_Auto_Click()
    {
        if ((int) NetWorkManager.Instance.auto > 0)
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
            if (!isAuto)
            {
                // start_auto is true only before the first auto wave; clearing it keeps
                // EventAuto(0) and AutoWave(1) from running again on later toggles.
                if (GameManager.Instance.start_auto)
                {
                    NetWorkManager.Instance.EventAuto(0);
                    GameManager.Instance.start_auto = false;
                    GameManager.Instance.AutoWave(1);
                    if (obj_tutorial != null)
                    {
                        Time.timeScale = 1;
                        trans_auto.SetParent(parent_auto);
                        Destroy(obj_tutorial);
                        InvokeTutAuto();
                    }
                }

                GameManager.Instance.txt_auto.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                    NetWorkManager.Instance.auto.ToString();
                // Stores 2 so RunGame and SetTimeScale also resume at double speed.
                PlayerPrefs.SetInt("x2_speed", 2);
                Time.timeScale = 2;
                btn_x2_speed.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tua", true);
                btn_x2_speed.GetComponent<Button>().interactable = false;
                isAuto = true;
                x2 = false;
                btn_auto.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "auto", true);
            }
            else
            {
                // Turning auto off leaves timeScale as it was.
                btn_x2_speed.GetComponent<Button>().interactable = true;
                isAuto = false;
                x2 = true;
                btn_auto.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "not auto", true);
            }
        }
        else
        {
            NetWorkManager.Instance.ShowTextHint("You have 0 auto wave(s)");
        }
    }

    /// <summary>
    /// Shows a hint that auto can be turned off, moves the hint, and shows a hand pointer for 2
    /// seconds.
    /// </summary>
    private void InvokeTutAuto()
    {
        NetWorkManager.Instance.ShowTextHint("You can turn off any time");
        obj_txt_hint.transform.localPosition = new Vector3(300f, -100f);
        var go = Instantiate(obj_hand, main_canvas);
        Destroy(go, 2.0f);
    }

    /// <summary>
    /// Ignored while the hero shop is open. Otherwise it shows a spinner and opens the leaderboard,
    /// which can remove icon_loading once loaded.
    /// </summary>
    public void Btn_Leaderboard_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (ShopListHero.activeSelf) return;
        icon_loading = Instantiate(prb_icon_loading, main_canvas);
        // The spinner rotation repeats 100 times and then stops.
        icon_loading.transform.GetChild(0).DORotate(new Vector3(0, 0, 180), 1, RotateMode.FastBeyond360)
            .SetLoops(100, LoopType.Incremental);
        obj_leaderboard = Instantiate(prb_leaderboard, main_canvas);
    }

    /// <summary>
    /// Opens the IAP shop on tab id (1 pack, 2 gold, 3 gem, as used by OpenTargetPush), but only
    /// outside battle. Any previous shop instance is destroyed first.
    /// </summary>
    public void Btn_GoToShop_Click(int id)
    {
        GameManager.Instance.LogClick_shopEvent(1);
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (go != null) Destroy(go);
        // In battle the method only logs and plays a click; nothing opens.
        if (GameState.Instance.gamestate != STATE.PLAYING)
        {
            icon_loading = Instantiate(prb_icon_loading, main_canvas);
            icon_loading.transform.GetChild(0).DORotate(new Vector3(0, 0, 180), 1, RotateMode.FastBeyond360)
                .SetLoops(-1, LoopType.Incremental);
            type_shop = TYPE_SHOP.IAP;
            ShopIAPController shopIAPController;
            // With the hero shop and its detail panel open, the shop opens over them and the check
            // below then returns. With the hero shop open and no detail panel, only the spinner
            // appears.
            if (ShopListHero.activeSelf && obj_detail_item.activeSelf)
            {
                go = Instantiate(prb_shop, main_canvas);
                shopIAPController = go.GetComponent<ShopIAPController>();
                shopIAPController.type = id;
            }

            // The hero shop blocks the normal path.
            if (ShopListHero.activeSelf) return;
            go = Instantiate(prb_shop, main_canvas);
            shopIAPController = go.GetComponent<ShopIAPController>();
            shopIAPController.type = id;
        }
    }

    public void Exit_Popup_BuyGold()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        obj_popup_buygold.SetActive(false);
    }

    /// <summary>
    /// Clears all local preferences at once, then asks the server to reset the account. The app
    /// quits only on a successful response; on error the local data is already gone.
    /// </summary>
    public void ResetAll()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        // DeleteAll also removes "x2_speed" and the "hero" keys, which SetTimeScale and
        // LoadStartData recreate.
        PlayerPrefs.DeleteAll();
        new LogEventRequest().SetEventKey("RESET_DATA").Send((response) =>
        {
            if (!response.HasErrors) Application.Quit();
        });
    }

    /// <summary>
    /// Replaces any existing tutorial overlay with a new one. Child 0 is the guide (position and
    /// scale, where x -1 mirrors it), child 1 is the speech bubble (hidden for an empty message),
    /// child 2 is the pointing hand. An optional target is reparented into the overlay so it draws
    /// above it, and callers must move it back themselves, as Btn_Auto_Click does.
    /// </summary>
    public void Tutorial(Vector3 vec_onggia, Vector3 scale_onggia, Vector3 vec_popup, Vector3 vec_hand,
        Vector3 rotation_hand, GameObject target, string message)
    {
        // Destroying the old overlay first keeps a single overlay on screen.
        if (obj_tutorial != null) Destroy(obj_tutorial);
        obj_tutorial = Instantiate(prb_tutorial, main_canvas);
        obj_tutorial.transform.GetChild(0).localPosition = vec_onggia;
        obj_tutorial.transform.GetChild(0).localScale = scale_onggia;
        obj_tutorial.transform.GetChild(1).localPosition = vec_popup;
        // An empty message hides the bubble instead of showing an empty box.
        if (message == string.Empty)
        {
            obj_tutorial.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            obj_tutorial.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = message;
        }
        obj_tutorial.transform.GetChild(2).localPosition = vec_hand;
        obj_tutorial.transform.GetChild(2).localRotation = Quaternion.Euler(rotation_hand);
        // Reparenting moves the target into the overlay's hierarchy; its original parent is not
        // stored.
        if (target != null) target.transform.SetParent(obj_tutorial.transform);
    }

    /// <summary>
    /// Shows a spinner and opens the news panel, which can remove the spinner once loaded.
    /// </summary>
    public void Btn_NC_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        icon_loading = Instantiate(prb_icon_loading, main_canvas);
        icon_loading.transform.GetChild(0).DORotate(new Vector3(0, 0, 180), 1, RotateMode.FastBeyond360)
            .SetLoops(-1, LoopType.Incremental);
        obj_nc = Instantiate(prb_nc, main_canvas);
    }

    /// <summary>
    /// Applies skill tree bonuses in place on every hero model. Damage is multiplied by 1 +
    /// level/100, using the unit damage level for "summoner" heroes (which also get the lifetime
    /// bonus) and the hero damage level for the rest. Cooldown is multiplied by 1 - level/100 and
    /// attack speed by 1 + level/100. Damage 100 at level 5 becomes 105. Calling it twice
    /// compounds, so it must be paired with ReturnDataSkillTree.
    /// </summary>
    public void GetDataSkillTree()
    {
        //damage, cooldown, timelife, speed_attack
        for (var i = 0; i < NetWorkManager.Instance.list_model_item.Count; i++)
        {
            // The else branch matches exactly "summoner", so class names must match this string.
            if (NetWorkManager.Instance.list_model_item[i].class_hero != "summoner")
            {
                NetWorkManager.Instance.list_model_item[i].damage +=
                    NetWorkManager.Instance.list_model_item[i].damage * 0.01f *
                    NetWorkManager.Instance.level_skilltree_damage_hero;
            }
            else if (NetWorkManager.Instance.list_model_item[i].class_hero == "summoner")
            {
                NetWorkManager.Instance.list_model_item[i].damage +=
                    NetWorkManager.Instance.list_model_item[i].damage * 0.01f *
                    NetWorkManager.Instance.level_skilltree_damage_unit;
                NetWorkManager.Instance.list_model_item[i].timelife +=
                    NetWorkManager.Instance.list_model_item[i].timelife * 0.01f *
                    NetWorkManager.Instance.level_skilltree_timelife;
            }

            // Cooldown 10 at cooldown level 20 becomes 8.
            NetWorkManager.Instance.list_model_item[i].cooldown -=
                NetWorkManager.Instance.list_model_item[i].cooldown * 0.01f *
                NetWorkManager.Instance.level_skilltree_cooldown;
            NetWorkManager.Instance.list_model_item[i].speed_attack +=
                NetWorkManager.Instance.list_model_item[i].speed_attack * 0.01f *
                NetWorkManager.Instance.level_skilltree_as_hero;
        }
    }

    /// <summary>
    /// Reverses GetDataSkillTree by dividing by the same factors: 105 / 1.05 = 100 and cooldown 8 /
    /// 0.8 = 10. The skill tree levels must not change between applying and reversing, or the base
    /// values drift.
    /// </summary>
    public void ReturnDataSkillTree()
    {
        //damage, cooldown, timelife, speed_attack
        for (var i = 0; i < NetWorkManager.Instance.list_model_item.Count; i++)
        {
            if (NetWorkManager.Instance.list_model_item[i].class_hero != "summoner")
            {
                NetWorkManager.Instance.list_model_item[i].damage =
                    NetWorkManager.Instance.list_model_item[i].damage / (1 +
                                                                         0.01f * NetWorkManager.Instance
                                                                             .level_skilltree_damage_hero);
            }
            else if (NetWorkManager.Instance.list_model_item[i].class_hero == "summoner")
            {
                NetWorkManager.Instance.list_model_item[i].damage =
                    NetWorkManager.Instance.list_model_item[i].damage / (1 +
                                                                         0.01f * NetWorkManager.Instance
                                                                             .level_skilltree_damage_unit);
                NetWorkManager.Instance.list_model_item[i].timelife =
                    NetWorkManager.Instance.list_model_item[i].timelife / (1 +
                                                                           0.01f * NetWorkManager.Instance
                                                                               .level_skilltree_timelife);
            }

            // The divisor is 1 - level/100, so the cooldown level must stay below 100.
            NetWorkManager.Instance.list_model_item[i].cooldown =
                NetWorkManager.Instance.list_model_item[i].cooldown / 
                (1 - 0.01f * NetWorkManager.Instance
                                                                    .level_skilltree_cooldown);
            NetWorkManager.Instance.list_model_item[i].speed_attack =
                NetWorkManager.Instance.list_model_item[i].speed_attack / (1 +
                                                                           0.01f *
                                                                           NetWorkManager.Instance
                                                                               .level_skilltree_as_hero);
        }
    }

    /// <summary>
    /// Opens the daily reward panel without claiming a reward.
    /// </summary>
    public void Btn_Daily_Reward_Click()
    {
        obj_daily_reward = Instantiate(prb_daily_reward, main_canvas);
    }
    
    /// <summary>
    /// Logs the click, marks the shop type as VIP, shows a spinner and opens the VIP panel.
    /// </summary>
    public void Btn_Vip_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        GameManager.Instance.LogClick_vipEvent(1);
        type_shop = TYPE_SHOP.VIP;
        icon_loading = Instantiate(prb_icon_loading, main_canvas);
        icon_loading.transform.GetChild(0).DORotate(new Vector3(0, 0, 180), 1, RotateMode.FastBeyond360)
            .SetLoops(-1, LoopType.Incremental);
        obj_vip = Instantiate(prb_vip, main_canvas);
    }

    /// <summary>
    /// Counts a label from its current number to score over 1 second, formatting each step with
    /// SubstringNumber and an optional suffix.
    /// </summary>
    public void ScoreAnimation(Text txt, long score, string symbol = "")
    {
        var textScore = txt.text;
        // Labels already shortened with K or M are left alone, because their text cannot be parsed
        // as a number.
        if (textScore.IndexOf("K") != -1 || textScore.IndexOf("M") != -1) return;
        // double.Parse accepts the current culture's group separators by default, so "12,345"
        // parses as 12345 in cultures that use a comma.
        var curScore = double.Parse(textScore);
        // The tween updates the local curScore, and OnUpdate copies it to the label every frame.
        DOTween.To(() => curScore, X => { curScore = X; }, score, 1f).OnUpdate(() =>
        {
            txt.text = SubstringNumber((long) curScore) + symbol;
        });
    }

    public void AddMat()
    {
        NetWorkManager.Instance.AddMaterial();
    }

    /// <summary>
    /// Toggles between home and kingdom. Entering the kingdom logs the event, raises UpdateBook,
    /// switches music, spawns the miner when slot 20 holds a building, slides the camera to x =
    /// -17.77, hides two menu children and relabels the button. Leaving reverses all of this and
    /// turns the badge back on if either store is full.
    /// </summary>
    public void Btn_ToKingdom_Click()
    {
        // The flag is flipped first, so the branch below handles the new state.
        isTokingdom = !isTokingdom;
        if (isTokingdom)
        {
            GameManager.Instance.LogTo_kingdomEvent(1, 1);
            isHome = false;
            OnUpdateBook();
            obj_tokingdom.transform.GetChild(1).gameObject.SetActive(false);
            SoundManager.Instance.PlayMusic(2);
            if (list_slot[20].childCount > 0)
                miner = Instantiate(obj_miner, new Vector3(-18f, -2f, 0f), Quaternion.identity);
            Camera.main.transform.DOMoveX(-17.77f, 0.5f).SetEase(Ease.InCirc);
            UI_Menu.transform.GetChild(1).gameObject.SetActive(false);
            UI_Menu.transform.GetChild(2).gameObject.SetActive(false);
            obj_tokingdom.transform.GetChild(0).GetComponent<Text>().text = "TO FRONTIER";
            //tut
            if (GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial ||
                NetWorkManager.Instance.list_state_mine[0].state == -1 && NetWorkManager.Instance.gem >= 10)
            {
                // The library tutorial runs when the tutorial is already at AfterTutorial, or when
                // mine 0 is unbuilt and the player has at least 10 gems; the stage is set so it
                // shows again on later entries.
                GameManager.Instance.check_tutorial = CheckTutorial.AfterTutorial;
                obj_tokingdom.transform.SetParent(parentKingdom);
                Tutorial(new Vector3(-474f, -193f, 0), new Vector3(-1f, 1f, 1f), new Vector3(-50f, -29f, 0f),
                    new Vector3(300f, 150f, 0f), new Vector3(0, 0, 180), null, "Build Library to collect books");
                // Slot 19 moves to the "Tutorial" sorting layer and keeps the only active
                // collider, so only the library slot can be tapped.
                list_slot[19].GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
                list_slot[19].GetComponent<BoxCollider2D>().enabled = true;
                list_slot[20].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        else
        {
            // Back home, the badge can show again, because the full checks require isHome.
            isHome = true;
            // Either store at its maximum shows the badge.
            if (NetWorkManager.Instance.countBook == NetWorkManager.Instance.maxBook ||
                NetWorkManager.Instance.countOre == NetWorkManager.Instance.maxOre)
                obj_tokingdom.transform.GetChild(1).gameObject.SetActive(true);
            SoundManager.Instance.PlayMusic(0);
            if (miner != null) Destroy(miner);
            Camera.main.transform.DOMoveX(0, 0.5f).SetEase(Ease.InCirc);
            UI_Menu.transform.GetChild(1).gameObject.SetActive(true);
            UI_Menu.transform.GetChild(2).gameObject.SetActive(true);
            obj_tokingdom.transform.GetChild(0).GetComponent<Text>().text = "TO KINGDOM";
        }
    }

    /// <summary>
    /// Shows "Inventory is empty!" when every book, ore, hyperloop and background count is zero or
    /// less; otherwise opens the inventory panel.
    /// </summary>
    public void Btn_Inventory_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        // All twelve counts must be non-positive for the empty hint; one positive count opens the
        // panel.
        if (NetWorkManager.Instance.ancient_book_1 <= 0 && NetWorkManager.Instance.archery_book_1 <= 0 &&
            NetWorkManager.Instance.control_book_1 <= 0 && NetWorkManager.Instance.guardian_book_1 <= 0 &&
            NetWorkManager.Instance.sealed_book_1 <= 0 &&
            NetWorkManager.Instance.opal_ore_1 <= 0 && NetWorkManager.Instance.garnet_ore_1 <= 0 &&
            NetWorkManager.Instance.saphire_ore_1 <= 0 && NetWorkManager.Instance.emerald_ore_1 <= 0 &&
            NetWorkManager.Instance.topaz_ore_1 <= 0 && NetWorkManager.Instance.hyperloop <= 0 && NetWorkManager.Instance.numberBG <= 0)
            NetWorkManager.Instance.ShowTextHint("Inventory is empty!");
        else
            obj_inventory = Instantiate(prb_inventory, main_canvas);
    }

    public void Btn_AuthentFb_Click()
    {
        NetWorkManager.Instance.AuthencicationFacebook();
    }

    public void Btn_Advance_Click()
    {
        obj_popup_advance = Instantiate(prb_popup_advance, main_canvas);
    }

    public void Btn_Blitzkrieg_Click()
    {
        obj_popup_blitzkrieg = Instantiate(prb_popup_blitzkrieg, main_canvas);
    }

    /// <summary>
    /// Sets the hero shop type to PVP before instantiating the PvP panel.
    /// </summary>
    public void Btn_PvP_Click()
    {
        NetWorkManager.Instance.type_shop_hero = TYPE_SHOP_HERO.PVP;
        obj_pvp = Instantiate(prb_pvp, main_canvas);
    }

    /// <summary>
    /// Opens the shop on tab 2 (gold), the same tab OpenTargetPush uses for "gold".
    /// </summary>
    public void Btn_ShopGold_Click()
    {
        Btn_GoToShop_Click(2);
    }
}
