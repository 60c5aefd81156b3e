/*
 * Starts and restarts tower-defense waves and runs the paid "replay pass" that awards several
 * waves' rewards at once. NextWave reloads the saved wave number and advances it, scales the
 * wave's strength, resets the per-wave gold and exp counters and refreshes enemy stats before
 * calling StartWave. Replay_Normal replays the current wave without scaling, and StartWave applies
 * skill-tree bonuses, refills the tower and switches the UI to play mode. The replay pass runs
 * ShowPopupReplay or RePlayMode, then EventHyperloop, then a server "REPLAY" event, then the
 * Replay_Pass coroutine. These methods share wavecurrent, iswavecurrent and check_hyper, along
 * with the TowerMain and NetWorkManager singletons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using CodeStage.AntiCheat.ObscuredTypes;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Hides the auto label after 2 seconds. WaitForSeconds counts scaled time, so the wait does
	/// not advance while Time.timeScale is 0.
	/// </summary>
	IEnumerator SetActivedAuto()
	{
		yield return new WaitForSeconds (2f);
		txt_auto.SetActive (false);
	}

	public void NextWave ()
	{
		SoundManager.Instance.PlaySound ("Event","SoundEvent/click");
        // Closes the hero shop list and the item detail panel, and destroys the object held in go,
        // so none of them stays over the battle.
        if (TowerMain.Instance.ShopListHero.activeInHierarchy || TowerMain.Instance.obj_detail_item.activeInHierarchy || TowerMain.Instance.go != null)
        {
            TowerMain.Instance.ShopListHero.SetActive(false);
            TowerMain.Instance.obj_detail_item.SetActive(false);
            Destroy(TowerMain.Instance.go);
        }
		NetWorkManager.Instance.isAddGold = false;
		obj_reward_video.SetActive (false);
		// Counted on every call here, while Replay_Normal counts only when no video was watched.
		index_play_wave ++;
		// With auto on, iswavecurrent keeps its previous value. After Replay_Normal it is true, so
		// the index below is not advanced and the same wave number plays again.
		if (!TowerMain.Instance.isAuto)
			iswavecurrent = false;
		TowerMain.Instance.money_fake = NetWorkManager.Instance.money;
		TowerMain.Instance.money_temp = 0;
		TowerMain.Instance.check_gold = 0;
		TowerMain.Instance.exp_temp = 0;
		// The index is reloaded from the saved wave on each call, so only the increment below
		// moves it forward.
		wavecurrent.waveindex = NetWorkManager.Instance.wave;
		if (!iswavecurrent) {
			wavecurrent.waveindex++;
		}
		// Power grows 8% per call below wave 100 and 3% from wave 100 on. For example, power 100
		// at wave 99 becomes 108. The growth runs even when the index was not incremented.
		if (wavecurrent.waveindex < 100) {
			wavecurrent.power *= 1.08f;
		} else {
			wavecurrent.power *= 1.03f;
		}
		// Recomputed only on multiples of 50 and kept in between. Wave 50 gives 1 + 5/300 ≈
		// 1.0167, and wave 100 gives 1 + 5/350 ≈ 1.0143.
		if (wavecurrent.waveindex % 50 == 0) {
			wavecurrent.Incrementcoefficient = 1f + 5f / (wavecurrent.waveindex + 250);
		}
		// Compounds every call. For example, coefficientpower 2 with an increment of 1.0167
		// becomes about 2.033.
		wavecurrent.coefficientpower *= wavecurrent.Incrementcoefficient;
		wavecurrent.coefficientmoney *= 1.0065f;
		// wavecurrent is replaced with what WaveInfo returns for the scaled values, so later reads
		// see that result.
		wavecurrent  = WaveInfo (wavecurrent);

		TowerMain.Instance.ChangeStateSlot (false);

        // Runs before StartWave, because StartWave then adds skill-tree gold and exp onto these
        // same enemy models.
        UpdateEnemy((int)wavecurrent.waveindex);
		// In the tutorial, the three play buttons are locked, and hero slot 1 is drawn on the
		// "Tutorial" sorting layer with its collider off. InvokeShowTutorial turns the collider
		// back on 7 scaled seconds later.
		if(NetWorkManager.Instance.isTutorial){
			for (int i = 0; i < 3; i++) {
				TowerMain.Instance.UI_Play.transform.GetChild (1).GetChild (i).GetComponent<Button> ().interactable = false;
            }
			TowerMain.Instance.list_slot [1].transform.GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().sortingLayerName = "Tutorial";
			TowerMain.Instance.list_slot [1].transform.GetChild (0).transform.GetChild (1).GetChild (0).GetComponent<SpriteRenderer> ().sortingLayerName = "Tutorial";
			TowerMain.Instance.list_slot [1].transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = false;
			Invoke ("InvokeShowTutorial",7f);
		} else {
			for (int i = 0; i < 3; i++) {
				TowerMain.Instance.UI_Play.transform.GetChild (1).GetChild (i).GetComponent<Button> ().interactable = true;
            }
		}
		// isnextwave and endgame are cleared only after StartWave has set the game state to
		// PLAYING.
		StartWave();
		isnextwave = false;
		endgame = false;
	}

	/// <summary>
	/// Points the tutorial at the hero's skill bar and re-enables the slot collider so the tap can
	/// land. It then freezes the game with timeScale 0 until something else restores it.
	/// </summary>
	void InvokeShowTutorial(){
		TowerMain.Instance.Tutorial (new Vector3 (450, -240, 0), Vector3.one, new Vector3 (60,120, 0), new Vector3 (-290,120, 0), new Vector3 (0, 0, 180), null, "When this bar is full, hero is able to use skill. Tap the hero to use skill to stop the enemies");
		TowerMain.Instance.list_slot [1].transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Spawns the replay-mode panel under the main canvas. Its close button destroys that same
	/// instance.
	/// </summary>
	public void RePlayMode(){
		obj_replay_mode = Instantiate (prb_replay_mode, TowerMain.Instance.main_canvas);
		obj_replay_mode.transform.GetChild (0).GetChild (4).GetComponent<Button> ().onClick.AddListener (() => {
			Destroy(obj_replay_mode);
		});
		// When check_hyper is 1, trans_replay is reparented and the tutorial highlights the
		// panel's second child.
		if ((int)check_hyper == 1) {
			TowerMain.Instance.trans_replay.SetParent (parent_battle);
			TowerMain.Instance.Tutorial (new Vector3 (-474, -193, 0), new Vector3 (-1,1,1), new Vector3 (-40, -150,0), new Vector3 (310, -45, 0), new Vector3 (0,0,180), obj_replay_mode.transform.GetChild (0).GetChild (1).gameObject ,string.Empty);
		}
	}
	/// <summary>
	/// The popup text's "&amp;" is replaced by count. For example, "Pass &amp; waves" with count 5
	/// becomes "Pass 5 waves".
	/// </summary>
	public void ShowPopupReplay ( int count)
	{
		obj_popup_replay = Instantiate (prb_popup_replay, TowerMain.Instance.main_canvas);
		obj_popup_replay.transform.GetChild (0).GetChild (2).GetComponent<Text> ().text = obj_popup_replay.transform.GetChild (0).GetChild (2).GetComponent<Text> ().text.Replace ("&", count + "");
		obj_popup_replay.transform.GetChild (0).GetChild (0).GetComponent<Button> ().onClick.AddListener (()=>{
			EventHyperloop(count);
		});
		obj_popup_replay.transform.GetChild (0).GetChild (1).GetComponent<Button> ().onClick.AddListener (()=>{
			Destroy(obj_popup_replay);
		});
		if ((int)check_hyper == 1) {
			TowerMain.Instance.Tutorial (new Vector3 (-474, -193, 0), new Vector3 (-1,1,1), new Vector3 (-40, -150,0), new Vector3 (160, -250, 0), new Vector3 (0,0,0), obj_popup_replay.transform.GetChild (0).GetChild (0).gameObject ,string.Empty);

			// The tutorial button's old listeners are removed first, so tapping the overlay
			// triggers only this EventHyperloop(count).
			TowerMain.Instance.obj_tutorial.transform.GetChild (4).GetComponent<Button> ().onClick.RemoveAllListeners ();
			TowerMain.Instance.obj_tutorial.transform.GetChild (4).GetComponent<Button> ().onClick.AddListener (()=>{
				EventHyperloop(count);
			});
		}
	}
	/// <summary>
	/// Proceeds only when the local hyperloop balance covers count. For example, a balance of 3
	/// with count 5 opens the purchase panel instead.
	/// </summary>
	void EventHyperloop(int count){
		if ((int)NetWorkManager.Instance.hyperloop >= count) {
			// The server answer decides the outcome. On success the balance is overwritten with
			// the server's "hyperloop" value and Replay_Pass starts; on error the request is only
			// logged and nothing else changes.
			new LogEventRequest ().SetEventKey ("REPLAY").SetEventAttribute ("COUNT_PASS", count).Send ((response) => {
				if (!response.HasErrors) {
					if (TowerMain.Instance.obj_tutorial != null) {
						Destroy(TowerMain.Instance.obj_tutorial);
					}
					NetWorkManager.Instance.hyperloop = (int)response.ScriptData.GetInt("hyperloop");
					StartCoroutine(Replay_Pass(count));
				} else {
					Debug.Log (response.Errors.JSON);
				}
			});
		} else {
			obj_popup_pack = Instantiate (Resources.Load<GameObject> ("SpawnEffect/PanelBuyHyperloop"), TowerMain.Instance.main_canvas);
            obj_popup_pack.transform.GetChild (1).GetComponent<Button> ().onClick.AddListener (() => {
				Btn_OK_Hyper();
			});
			obj_popup_pack.transform.GetChild (2).GetComponent<Button> ().onClick.AddListener (() => {
				Btn_Cancen_Hyper();
			});
		}
	}
	/// <summary>
	/// Plays out countPass waves' rewards without fighting them: it shows the win panel, animates
	/// gold, exp and subscription bonuses, waits, then applies and pushes the totals.
	/// </summary>
	public IEnumerator Replay_Pass(int countPass){
		Destroy (obj_popup_replay);
		Destroy (obj_replay_mode);
		// GAMEOVER is set before the panel appears, and timeScale is forced to 1 so the
		// WaitForSeconds calls below actually elapse.
		GameState.Instance.gamestate = STATE.GAMEOVER;
		Time.timeScale = 1;
		TowerMain.Instance.UI_Menu.SetActive (false);
		TowerMain.Instance.UI_Play.SetActive (true);
		txt_auto.SetActive (true);
		NetWorkManager.Instance.isSumGold = false;
		isBack = false;
		SoundManager.Instance.audioSourceMusic.mute = true;
		SoundManager.Instance.PlaySound ("Event","SoundEvent/win");
		NetWorkManager.Instance.wave = wavecurrent.waveindex;
		numberwave.text = "Wave : " + wavecurrent.waveindex;
		panelwin.SetActive (true);
		// Each bonus row whose day count is positive has its buttons locked and its texts cleared
		// during the first 2-second pause. The rows are re-enabled with animated values
		// afterwards.
		if (NetWorkManager.Instance.shogun_day > 0) {
			Transform trans_shogun = panelwin.transform.GetChild (1).GetChild (2);
			trans_shogun.GetChild (0).GetComponent<Button> ().interactable= false;
			trans_shogun.GetChild (1).GetComponent<Button> ().interactable= false;
			trans_shogun.GetChild (2).GetComponent<Button> ().interactable= false;
			trans_shogun.GetChild (1).GetChild (0).GetComponent<Text> ().text = string.Empty;
			trans_shogun.GetChild (2).GetChild (0).GetComponent<Text> ().text = string.Empty;
		}
		if (NetWorkManager.Instance.daimyo_day > 0) {
			Transform trans_daimyo = panelwin.transform.GetChild (1).GetChild (1);
			trans_daimyo.GetChild (0).GetComponent<Button> ().interactable= false;
			trans_daimyo.GetChild (1).GetComponent<Button> ().interactable= false;
			trans_daimyo.GetChild (2).GetComponent<Button> ().interactable= false;
			trans_daimyo.GetChild (1).GetChild (0).GetComponent<Text> ().text = string.Empty;
			trans_daimyo.GetChild (2).GetChild (0).GetComponent<Text> ().text = string.Empty;
		}
		if (NetWorkManager.Instance.meika_day > 0) {
			Transform trans_meika = panelwin.transform.GetChild (1).GetChild (0);
			trans_meika.GetChild (0).GetComponent<Button> ().interactable= false;
			trans_meika.GetChild (1).GetComponent<Button> ().interactable= false;
			trans_meika.GetChild (2).GetComponent<Button> ().interactable= false;
			trans_meika.GetChild (1).GetChild (0).GetComponent<Text> ().text = string.Empty;
			trans_meika.GetChild (2).GetChild (0).GetComponent<Text> ().text = string.Empty;
		}
		txt_win_reward.text = string.Empty;
		// int Random.Range excludes the upper bound, so the factor is 80 to 109. At wave 10,
		// addgold is 800 to 1090.
		int addgold = Random.Range (80, 110) * (int)wavecurrent.waveindex;
		// Gold scales linearly with the pass count, and exp does too below level 181. From level
		// 181 on, no exp is given.
		TowerMain.Instance.money_temp = NetWorkManager.Instance.gold_replay * countPass;
		if ((int)NetWorkManager.Instance.level < 181) {
			TowerMain.Instance.exp_temp = NetWorkManager.Instance.exp_replay * countPass;
		} else {
			TowerMain.Instance.exp_temp = 0;
		}
		// Enemies are destroyed from the last child backwards, so the remaining indices stay valid
		// during the loop.
		for (int i = TowerMain.Instance.parentEnemy.childCount - 1; i >= 0; i--) {
			Destroy (TowerMain.Instance.parentEnemy.GetChild (i).gameObject);
		}
		yield return new WaitForSeconds (2f);
		if (NetWorkManager.Instance.shogun_day > 0 || NetWorkManager.Instance.meika_day > 0 || NetWorkManager.Instance.daimyo_day > 0)
		{
			SoundManager.Instance.PlaySound ("Event","SoundEvent/score");
		}
		txt_win_reward.text = 0 + string.Empty;
		TowerMain.Instance.ScoreAnimation(txt_win_reward,(long)TowerMain.Instance.money_temp," #");
		if (NetWorkManager.Instance.shogun_day > 0) {
			Transform trans_shogun = panelwin.transform.GetChild (1).GetChild (2);
			trans_shogun.GetChild (0).GetComponent<Button> ().interactable= true;
			trans_shogun.GetChild (1).GetComponent<Button> ().interactable= true;
			trans_shogun.GetChild (2).GetComponent<Button> ().interactable= true;
			trans_shogun.GetChild (1).GetChild (0).GetComponent<Text> ().text = 0 + string.Empty;
			trans_shogun.GetChild (2).GetChild (0).GetComponent<Text> ().text = 0 + string.Empty;
			// Each row's gold bonus is floor((money_temp + addgold) × percent). For example,
			// money_temp 1000, addgold 900 and percent 0.1 give 190. The exp bonus is
			// floor(exp_temp × percent).
			TowerMain.Instance.ScoreAnimation (trans_shogun.GetChild (2).GetChild (0).GetComponent<Text> (), Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_shogun), string.Empty);
			TowerMain.Instance.ScoreAnimation (trans_shogun.GetChild (1).GetChild (0).GetComponent<Text> (), Mathf.FloorToInt(TowerMain.Instance.exp_temp * NetWorkManager.Instance.percent_shogun), string.Empty);
		}
		if (NetWorkManager.Instance.daimyo_day > 0) {
			Transform trans_daimyo = panelwin.transform.GetChild (1).GetChild (1);
			trans_daimyo.GetChild (0).GetComponent<Button> ().interactable= true;
			trans_daimyo.GetChild (1).GetComponent<Button> ().interactable= true;
			trans_daimyo.GetChild (2).GetComponent<Button> ().interactable= true;
			trans_daimyo.GetChild (1).GetChild (0).GetComponent<Text> ().text = 0 + string.Empty;
			trans_daimyo.GetChild (2).GetChild (0).GetComponent<Text> ().text = 0 + string.Empty;
			TowerMain.Instance.ScoreAnimation (trans_daimyo.GetChild (2).GetChild (0).GetComponent<Text> (), Mathf.FloorToInt((TowerMain.Instance.money_temp  + addgold) * NetWorkManager.Instance.percent_daimyo), string.Empty);
			TowerMain.Instance.ScoreAnimation (trans_daimyo.GetChild (1).GetChild (0).GetComponent<Text> (), Mathf.FloorToInt(TowerMain.Instance.exp_temp * NetWorkManager.Instance.percent_daimyo), string.Empty);
		}
		if (NetWorkManager.Instance.meika_day > 0) {
			Transform trans_meika = panelwin.transform.GetChild (1).GetChild (0);
			trans_meika.GetChild (0).GetComponent<Button> ().interactable= true;
			trans_meika.GetChild (1).GetComponent<Button> ().interactable= true;
			trans_meika.GetChild (2).GetComponent<Button> ().interactable= true;
			trans_meika.GetChild (1).GetChild (0).GetComponent<Text> ().text = 0 + string.Empty;
			trans_meika.GetChild (2).GetChild (0).GetComponent<Text> ().text = 0 + string.Empty;
			TowerMain.Instance.ScoreAnimation (trans_meika.GetChild (2).GetChild (0).GetComponent<Text> (), Mathf.FloorToInt((TowerMain.Instance.money_temp  + addgold) * NetWorkManager.Instance.percent_meika), string.Empty);
			TowerMain.Instance.ScoreAnimation (trans_meika.GetChild (1).GetChild (0).GetComponent<Text> (), Mathf.FloorToInt(TowerMain.Instance.exp_temp * NetWorkManager.Instance.percent_meika), string.Empty);
		}
		yield return new WaitForSeconds (2f);

		// Without auto, the coroutine waits until isWaitingTap is cleared elsewhere, normally by a
		// tap.
		if( false == TowerMain.Instance.isAuto ){
			isWaitingTap = true;
			yield return new WaitUntil (()=>!isWaitingTap);
		}
		SoundManager.Instance.audioSourceMusic.mute = false;
		panelwin.SetActive (false);
		int bonusGold = 0;
		// The three floored bonuses are recomputed from the same formula as the animations and
		// added to addgold. For example, 900 + 190 + 0 + 0 = 1090, so the shown money becomes
		// money + 1000 + 1090.
		bonusGold = addgold + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_meika) + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_daimyo) + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_shogun);
		TowerMain.Instance.ScoreAnimation (TowerMain.Instance.txt_money, NetWorkManager.Instance.money + TowerMain.Instance.money_temp + bonusGold, string.Empty);
		// Exp is applied locally here, while gold goes only into the animation and the PUSH_REPLAY
		// payload.
		NetWorkManager.Instance.exp += TowerMain.Instance.exp_temp;
		TowerMain.Instance.SetExpLevel ();
		NetWorkManager.Instance.PUSH_REPLAY (TowerMain.Instance.money_temp + bonusGold,countPass);
		TowerMain.Instance.UI_Menu.SetActive (true);
		TowerMain.Instance.UI_Play.SetActive (false);
		Event_Hyperloop (1d);
		// After a replay inside the tutorial flow, all three hero slot colliders are re-enabled.
		// On the first reward day, news is shown, then the daily reward 1 second later unless it
		// has already been shown.
		if ((int)check_hyper == 1) {
			for (int i = 0; i < 3; i++) {
				TowerMain.Instance.list_slot [i].GetComponent<BoxCollider2D> ().enabled = true;
			}
			if (NetWorkManager.Instance.check_reward == 1 && NetWorkManager.Instance.index_day == 1) {
				TowerMain.Instance.ShowNews ();
				yield return new WaitForSeconds (1f);
				if (TowerMain.Instance.showDaily != 1) {
					TowerMain.Instance.ShowDailyReward ();
				}
			}
		}
		// Reset last, so the tutorial branches in RePlayMode, ShowPopupReplay and here do not run
		// again.
		check_hyper = 0;
	}
	/// <summary>
	/// Opens shop tab 4 and sets isHyperloop.
	/// </summary>
	private void Btn_OK_Hyper(){
		TowerMain.Instance.Btn_GoToShop_Click (4);
		isHyperloop = true;
	}
	
	/// <summary>
	/// Clears isHyperloop and destroys the purchase panel.
	/// </summary>
	private void Btn_Cancen_Hyper(){
		isHyperloop = false;
		Destroy (obj_popup_pack);
		isHyperloop = false;
	}
	/// <summary>
	/// Replays the current wave number without the scaling that NextWave applies. It does nothing
	/// while the wave index is 0.
	/// </summary>
	public void Replay_Normal(){
		if (wavecurrent.waveindex > 0) {
			SoundManager.Instance.PlaySound ("Event", "SoundEvent/click");
			if (wavecurrent.waveindex == 0)
				return;
			// A replay after watching a video is not counted in index_play_wave.
			if (!isWatchVideo) {
				index_play_wave++;
			}
			// At wave 1, every enemy model field is copied back from its default by index, which
			// needs list_model_enemy to be at least as long as the defaults list. Other waves go
			// through UpdateEnemy.
			if (wavecurrent.waveindex != 1) {
				UpdateEnemy ((int)wavecurrent.waveindex);
			} else {
				for (int i = 0; i < NetWorkManager.Instance.list_model_enemyDefaut.Count; i++) {
					NetWorkManager.Instance.list_model_enemy [i].damage = NetWorkManager.Instance.list_model_enemyDefaut [i].damage;
					NetWorkManager.Instance.list_model_enemy [i].hp = NetWorkManager.Instance.list_model_enemyDefaut [i].hp;
					NetWorkManager.Instance.list_model_enemy [i].gold = NetWorkManager.Instance.list_model_enemyDefaut [i].gold;
					NetWorkManager.Instance.list_model_enemy [i].rangeattack = NetWorkManager.Instance.list_model_enemyDefaut [i].rangeattack;
					NetWorkManager.Instance.list_model_enemy [i].speed = NetWorkManager.Instance.list_model_enemyDefaut [i].speed;
					NetWorkManager.Instance.list_model_enemy [i].exp = NetWorkManager.Instance.list_model_enemyDefaut [i].exp;
					NetWorkManager.Instance.list_model_enemy [i].attack_speed = NetWorkManager.Instance.list_model_enemyDefaut [i].attack_speed;
					NetWorkManager.Instance.list_model_enemy [i].defense = NetWorkManager.Instance.list_model_enemyDefaut [i].defense;
				}
			}
			NetWorkManager.Instance.isAddGold = false;
			TowerMain.Instance.money_fake = NetWorkManager.Instance.money;
			TowerMain.Instance.money_temp = 0;
			TowerMain.Instance.check_gold = 0;
			TowerMain.Instance.exp_temp = 0;
			// Marks the wave as a repeat. A later NextWave with auto on then keeps the same wave
			// number.
			iswavecurrent = true; 
			StartWave ();
			isnextwave = false;
			endgame = false;
			obj_reward_video.SetActive (false);
			TowerMain.Instance.ChangeStateSlot (false);
		}
	}

	/// <summary>
	/// Prepares a wave for play and switches to the play UI. Both NextWave and Replay_Normal call
	/// it after the enemy models are set.
	/// </summary>
	void StartWave(){
		kill_enemy = 0;
		NetWorkManager.Instance.isSumGold = false;
		isBack = false;
		TowerMain.Instance.GetDataSkillTree ();
		OnUpdateDataHero ();
		start_auto = true;
		// Damage is the base for the current archer level plus 2.5% per damage skill-tree level.
		// For example, base 100 at skill level 4 gives 110.
		TowerMain.Instance.damage_archer = TowerMain.Instance.DamageArcher (NetWorkManager.Instance.level_archer) + TowerMain.Instance.DamageArcher (NetWorkManager.Instance.level_archer) * 0.025f * (int)NetWorkManager.Instance.level_skilltree_damage_archer;
		// Attack speed is scaled from its current value rather than from a base, so the result
		// depends on whatever set it before this call.
		TowerMain.Instance.speedAttack_archer += TowerMain.Instance.speedAttack_archer * 0.025f * (int)NetWorkManager.Instance.level_skilltree_as_archer;
		if (TowerMain.Instance.obj_tutorial != null) {
			TowerMain.Instance.btn_battle.transform.SetParent (parent_battle);
			Destroy (TowerMain.Instance.obj_tutorial);
		}
		// Scales each enemy model in place: gold rises 2.5% per gold skill level and exp 5% per
		// exp skill level. For example, gold 20 at level 2 becomes 21.
		for (int i = 0; i < NetWorkManager.Instance.list_model_enemy.Count; i++) {
			NetWorkManager.Instance.list_model_enemy [i].gold += NetWorkManager.Instance.list_model_enemy [i].gold * 0.025f * (int)NetWorkManager.Instance.level_skilltree_gold;
			NetWorkManager.Instance.list_model_enemy [i].exp += NetWorkManager.Instance.list_model_enemy [i].exp * (int)NetWorkManager.Instance.level_skilltree_exp * 0.05f;
		}
		btn_buy_gold.transform.GetChild (2).gameObject.SetActive (false);
		btn_buy_gem.transform.GetChild (2).gameObject.SetActive (false);
		btn_buy_gold.GetComponent<ScaleButton> ().enabled = false;
		btn_buy_gem.GetComponent<ScaleButton> ().enabled = false;
		// The wave's enemy total is the sum of its five enemy categories.
		wavecurrent.sum = (int)wavecurrent.minion + (int)wavecurrent.major + (int)wavecurrent.fly + (int)wavecurrent.miniboss + (int)wavecurrent.boss;
		numberwave.text = "Wave : " + wavecurrent.waveindex;
		wavetime.fillAmount = 1f;
		// Tower hp and mana are refilled to their maximums at the start of each wave.
		TowerMain.Instance.current_hp = TowerMain.Instance.hp;
		TowerMain.Instance.current_mana = TowerMain.Instance.mana;
		TowerMain.Instance.SetHealthTower ();
		TowerMain.Instance.SetManaTower (TowerMain.Instance.mana);
		TowerMain.Instance.UI_Menu.SetActive (false);
		TowerMain.Instance.UI_Play.SetActive (true);
		txt_auto.SetActive (true);
		// Applies the normal time scale. A tutorial below can override it to 0.
		TowerMain.Instance.SetTimeScale ();
		// With auto charges and auto mode on, the x2-speed button is locked and start_auto is
		// cleared. The button shows the "tua" animation, and EventAuto(0) is called.
		if (NetWorkManager.Instance.auto > 0 && TowerMain.Instance.isAuto) {
			start_auto = false;
			TowerMain.Instance.btn_x2_speed.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"tua",true);
			TowerMain.Instance.btn_x2_speed.GetComponent<Button> ().interactable = false;
			NetWorkManager.Instance.EventAuto (0);
		}
		if (!TowerMain.Instance.isAuto) {
			TowerMain.Instance.btn_auto.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"not auto",true);
			TowerMain.Instance.btn_x2_speed.GetComponent<Button> ().interactable = true;
		}
		txt_auto.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = NetWorkManager.Instance.auto.ToString ();
		GameState.Instance.gamestate = STATE.PLAYING;
		// Players who have auto charges but have not used auto yet see the autowave tutorial, and
		// the game pauses with timeScale 0.
		if (NetWorkManager.Instance.auto > 0 && NetWorkManager.Instance.usingAuto == 0) {
				TowerMain.Instance.Tutorial (new Vector3 (-474, -193, 0), new Vector3 (-1,1,1), new Vector3 (250,10, 0), new Vector3 (480, -150, 0), new Vector3 (0, 0, 215),TowerMain.Instance.trans_auto.gameObject, "Autowave will help you use skill and start battle automatically");
				Time.timeScale = 0f;
		}
	}
}
