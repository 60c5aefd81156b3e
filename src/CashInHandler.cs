/*
 * Drives one reward slot in a cash-in list. It shows up to five reward icons with amounts from a
 * model and sets the collect button from a status list kept in NetWorkManager at position id. On
 * collect it sends a GameSparks LogEventRequest and plays staged reward effects from the response.
 * LoadDataDaily and LoadData each rebind btn_collect to their own collect handler, so the last one
 * called decides which event key a click sends. A successful response goes to Effect_Cashin, which
 * writes new currency and material totals into NetWorkManager and spawns short-lived effect
 * objects. The handler then replaces the matching status list and calls CheckRewardsNews.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.Api.Requests;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class CashInHandler : MonoBehaviour
{
    /// <summary>
    /// The five icon slots pair with txt_1 to txt_5 by number. Slot n shows entry n-1 of the
    /// model's reward list.
    /// </summary>
    public Image img_1;
    public Image img_2;
    public Image img_3;
    public Image img_4;
    public Image img_5;

    public Text txt_1;
    public Text txt_2;
    public Text txt_3;
    public Text txt_4;
    public Text txt_5;
    /// <summary>
    /// Not set by any method here, unlike txt_dollar, which LoadData fills.
    /// </summary>
    public Image img_icon;
    public Text txt_dollar;
    /// <summary>
    /// Position of this slot in NetWorkManager's status lists. It is also sent as the "DAY"
    /// attribute of the collect request, and values of 6 or more skip the icon refresh.
    /// </summary>
    public int id;

    /// <summary>
    /// Disabled at the start of each collect request and enabled again only when the server returns
    /// errors, so a second click cannot send a second request while one is pending.
    /// </summary>
    public Button btn_collect;
    /// <summary>
    /// Child 0 and child 1 of this object are reached by index in both load methods, so the prefab
    /// must keep that child order; child 1 must carry a Text.
    /// </summary>
    public GameObject obj_collect;
    public GameObject obj_collected;
    public GameObject obj_dollar;

    /// <summary>
    /// Only LoadData shows this hint, and only while the slot's status is 0.
    /// </summary>
    public Text txt_hint;
    public Transform grid;

    private void OnEnable()
    {
    }

    /// <summary>
    /// Reads the slot status from list_reward_iap[id] and fills the icons from list_model_daily.
    /// When id &lt; 6 that list needs at least five entries, because indices 0 to 4 are read
    /// directly.
    /// </summary>
    public void LoadDataDaily(ModelDailyIap model)
    {
        // Status 0 shows a disabled collect button, 1 enables it and 2 shows the collected marker.
        // Any other value matches no case and leaves the buttons as they were.
        switch (NetWorkManager.Instance.list_reward_iap[id])
        {
            case 0:
                btn_collect.interactable = false;
                // Shows obj_collect's first child and dims its label to alpha 150, while the
                // slot's own Button stays clickable.
                obj_collect.transform.GetChild(0).gameObject.SetActive(true);
                obj_collect.transform.GetChild(1).GetComponent<Text>().color = new Color32(255, 255, 255, 150);
                GetComponent<Button>().interactable = true;
                obj_collect.SetActive(true);
                obj_collected.SetActive(false);
                Debug.Log("0");
                break;
            case 1:
                btn_collect.interactable = true;
                // Hides btn_collect's first child and turns the label opaque yellow (254, 210, 1).
                btn_collect.transform.GetChild(0).gameObject.SetActive(false);
                GetComponent<Button>().interactable = true;
                obj_collect.SetActive(true);
                obj_collect.transform.GetChild(1).GetComponent<Text>().color = new Color32(254, 210, 1, 255);
                obj_collected.SetActive(false);
                Debug.Log("1");
                break;
            case 2:
                btn_collect.interactable = false;
                // Disables both the collect button and the slot's own Button, so a collected slot
                // takes no clicks at all.
                GetComponent<Button>().interactable = false;
                obj_collect.SetActive(false);
                obj_collected.SetActive(true);
                Debug.Log("2");
                break;
        }

        // The daily variant has no dollar price and no hint, so both are hidden before the icons
        // are filled.
        obj_dollar.SetActive(false);
        txt_hint.gameObject.SetActive(false);
        // For id 6 or higher, none of the five slots is touched and they keep whatever an earlier
        // load left in them.
        if (id < 6)
        {
            //Img_1
            if (model.list_model_daily[0].key != string.Empty)
            {
                img_1.gameObject.SetActive(true);
                img_1.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_daily[0].key);
                txt_1.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_daily[0].value);
                img_1.SetNativeSize();
            }
            else
            {
                img_1.gameObject.SetActive(false);
            }

            //Img_2
            if (model.list_model_daily[1].key != string.Empty)
            {
                img_2.gameObject.SetActive(true);
                img_2.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_daily[1].key);
                txt_2.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_daily[1].value);
                img_2.SetNativeSize();
            }
            else
            {
                img_2.gameObject.SetActive(false);
            }

            //Img_3
            if (model.list_model_daily[2].key != string.Empty)
            {
                img_3.gameObject.SetActive(true);
                img_3.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_daily[2].key);
                txt_3.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_daily[2].value);
                img_3.SetNativeSize();
            }
            else
            {
                img_3.gameObject.SetActive(false);
            }

            //Img_4
            if (model.list_model_daily[3].key != string.Empty)
            {
                img_4.gameObject.SetActive(true);
                img_4.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_daily[3].key);
                txt_4.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_daily[3].value);
                img_4.SetNativeSize();
            }
            else
            {
                img_4.gameObject.SetActive(false);
            }

            //Img_5
            if (model.list_model_daily[4].key != string.Empty)
            {
                img_5.gameObject.SetActive(true);
                img_5.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_daily[4].key);
                txt_5.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_daily[4].value);
                img_5.SetNativeSize();
            }
            else
            {
                img_5.gameObject.SetActive(false);
            }
        }

        // Clearing first keeps repeated loads from stacking listeners; without it one click would
        // run every handler added so far and send several requests.
        btn_collect.onClick.RemoveAllListeners();
        btn_collect.onClick.AddListener(() => { Btn_Collect_Daily(); });
    }

    /// <summary>
    /// Same layout as LoadDataDaily, but the status comes from list_collected[id] and the slot also
    /// shows a dollar threshold and a hint.
    /// </summary>
    public void LoadData(ModelCashIn model)
    {
        txt_hint.gameObject.SetActive(true);
        switch (NetWorkManager.Instance.list_collected[id])
        {
            case 0:
                btn_collect.interactable = false;
                obj_collect.transform.GetChild(0).gameObject.SetActive(true);
                GetComponent<Button>().interactable = true;
                // Unlike the daily variant, the disabled label here stays fully opaque white.
                obj_collect.transform.GetChild(1).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                obj_collect.SetActive(true);
                obj_collected.SetActive(false);
                // With total_dollar 30 and model.dollar 50 the hint reads "Need 20$ more ". Once
                // the total reaches the threshold while the status is still 0, the hint says the
                // reward comes the next day.
                if (NCController.Instance.total_dollar < model.dollar)
                {
                    txt_hint.text = "Need " + (model.dollar - NCController.Instance.total_dollar) + "$ more ";
                }
                else
                {
                    txt_hint.text = "You will receive this next day";
                }

                Debug.Log("0");
                break;
            case 1:
                btn_collect.interactable = true;
                GetComponent<Button>().interactable = true;
                obj_collect.transform.GetChild(1).GetComponent<Text>().color = new Color32(254, 210, 1, 255);
                btn_collect.transform.GetChild(0).gameObject.SetActive(false);
                obj_collect.SetActive(true);
                obj_collected.SetActive(false);
                // A collectable or collected slot needs no hint, so the hint enabled at the start
                // of the method is hidden again.
                txt_hint.gameObject.SetActive(false);
                Debug.Log("1");
                break;
            case 2:
                btn_collect.interactable = false;
                GetComponent<Button>().interactable = false;
                obj_collect.SetActive(false);
                obj_collected.SetActive(true);
                txt_hint.gameObject.SetActive(false);
                Debug.Log("2");
                break;
        }

        // The threshold badge shows the bare amount with a dollar sign, such as "50$".
        obj_dollar.SetActive(true);
        txt_dollar.text = model.dollar + "$";
        if (id < 6)
        {
            //Img_1
            if (model.list_model_casin[0].key != string.Empty)
            {
                img_1.gameObject.SetActive(true);
                img_1.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_casin[0].key);
                txt_1.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_casin[0].value);
                img_1.SetNativeSize();
            }
            else
            {
                img_1.gameObject.SetActive(false);
            }

            //Img_2
            if (model.list_model_casin[1].key != string.Empty)
            {
                img_2.gameObject.SetActive(true);
                img_2.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_casin[1].key);
                txt_2.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_casin[1].value);
                img_2.SetNativeSize();
            }
            else
            {
                img_2.gameObject.SetActive(false);
            }

            //Img_3
            if (model.list_model_casin[2].key != string.Empty)
            {
                img_3.gameObject.SetActive(true);
                img_3.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_casin[2].key);
                txt_3.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_casin[2].value);
                img_3.SetNativeSize();
            }
            else
            {
                img_3.gameObject.SetActive(false);
            }

            //Img_4
            if (model.list_model_casin[3].key != string.Empty)
            {
                img_4.gameObject.SetActive(true);
                img_4.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_casin[3].key);
                txt_4.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_casin[3].value);
                img_4.SetNativeSize();
            }
            else
            {
                img_4.gameObject.SetActive(false);
            }

            //Img_5
            if (model.list_model_casin[4].key != string.Empty)
            {
                img_5.gameObject.SetActive(true);
                img_5.sprite = Resources.Load<Sprite>("CashIn/" + model.list_model_casin[4].key);
                txt_5.text = TowerMain.Instance.SubstringNumberGoldReplay(model.list_model_casin[4].value);
                img_5.SetNativeSize();
            }
            else
            {
                img_5.gameObject.SetActive(false);
            }
        }

        // Binds the cash-in handler, which replaces any daily handler bound by an earlier
        // LoadDataDaily on this slot.
        btn_collect.onClick.RemoveAllListeners();
        btn_collect.onClick.AddListener(() => { Btn_Collect_Click(); });
    }

    /// <summary>
    /// Hides IAPManager's gem-purchase effect object; nothing else.
    /// </summary>
    void InvokeEffect()
    {
        IAPManager.Instance.obj_effect_buy_gem.SetActive(false);
    }

    /// <summary>
    /// Plays material reveals from a response, then starts the hero/tower reveal. The book and ore
    /// parts each wait 1.2 s first, so with both present the ore effect starts 2.4 s in.
    /// </summary>
    private IEnumerator EffectMine(GSData res)
    {
        if (res.ContainsKey("rand_book"))
        {
            yield return new WaitForSeconds(1.2f);
            var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), TowerMain.Instance.main_canvas);
            // The Spine animation name is the received integer written as text. Update(0.02f)
            // advances the skeleton once so the new pose shows on the first rendered frame.
            go.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "" + res.GetInt("rand_book").Value, false);
            go.GetComponent<SkeletonGraphic>().Update(0.02f);
            go.transform.localPosition = Vector3.zero;
            Destroy(go, 1.2f);
        }

        if (res.ContainsKey("rand_ore"))
        {
            yield return new WaitForSeconds(1.2f);
            var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), TowerMain.Instance.main_canvas);
            go.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "" + res.GetInt("rand_ore").Value, false);
            go.GetComponent<SkeletonGraphic>().Update(0.02f);
            go.transform.localPosition = Vector3.zero;
            Destroy(go, 1.2f);
        }

        // -2 marks a key that is absent or carried -1, since only other values are stored. index
        // stays -1 when neither is present.
        var rand_hero = -2;
        var rand_tower = -2;
        var index = -1;
        if (res.ContainsKey("rand_hero"))
        {
            if (res.GetInt("rand_hero").Value != -1)
            {
                index = 0;
                rand_hero = res.GetInt("rand_hero").Value;
                // Marks the state entry with -1 at once, before any animation plays.
                NetWorkManager.Instance.list_model_state[rand_hero].state = -1;
            }
        }

        if (res.ContainsKey("rand_tower"))
        {
            if (res.GetInt("rand_tower").Value != -1)
            {
                index = 1;
                rand_tower = res.GetInt("rand_tower").Value;
                NetWorkManager.Instance.list_model_state[rand_tower].state = -1;
            }
        }

        // With both present, index was set to 1 by the tower branch and becomes 2 here. With hero
        // 3 and tower absent, index stays 0. With neither, index is -1; EffectHeroTower then
        // matches no case and only waits.
        if (rand_hero != -2 && rand_tower != -2) index = 2;
        StartCoroutine(EffectHeroTower(index, rand_tower, rand_hero));
    }

    /// <summary>
    /// Sends "COLLECT_DAILY2" with DAY = id. The callback runs later, so the button stays disabled
    /// until the server answers.
    /// </summary>
    public void Btn_Collect_Daily()
    {
        btn_collect.interactable = false;
        new LogEventRequest().SetEventKey("COLLECT_DAILY2").SetEventAttribute("DAY", id).Send((response) =>
        {
            if (!response.HasErrors)
            {
                // The coroutine runs on this component, so deactivating the slot's GameObject
                // stops the remaining effects.
                StartCoroutine(Effect_Cashin(response.ScriptData));
                obj_collect.SetActive(false);
                obj_collected.SetActive(true);
                GetComponent<Button>().interactable = false;
                // The server's whole list replaces the local one, so every slot's daily status
                // follows the server after a collect, not just this one.
                NetWorkManager.Instance.list_reward_iap = response.ScriptData.GetIntList("list_reward_iap");
                NetWorkManager.Instance.CheckRewardsNews();
            }
            else
            {
                Debug.Log(response.Errors.JSON);
                btn_collect.interactable = true;
            }
        });
    }

    /// <summary>
    /// Same flow as Btn_Collect_Daily, but it sends "COLLECT_CASHIN2" and replaces list_collected.
    /// </summary>
    public void Btn_Collect_Click()
    {
        btn_collect.interactable = false;
        new LogEventRequest().SetEventKey("COLLECT_CASHIN2").SetEventAttribute("DAY", id).Send((response) =>
        {
            if (!response.HasErrors)
            {
                StartCoroutine(Effect_Cashin(response.ScriptData));
                obj_collect.SetActive(false);
                obj_collected.SetActive(true);
                GetComponent<Button>().interactable = false;
                NetWorkManager.Instance.list_collected = response.ScriptData.GetIntList("list_collected");
                NetWorkManager.Instance.CheckRewardsNews();
            }
            else
            {
                Debug.Log(response.Errors.JSON);
                btn_collect.interactable = true;
            }
        });
    }

    /// <summary>
    /// Plays each reward section present in the response in a fixed order: money, gem, hyperloop,
    /// Book, Ore, then hero gifts. Each section waits before the next, so a response with money and
    /// gem takes at least 2.4 s.
    /// </summary>
    IEnumerator Effect_Cashin(GSData response)
    {
        if (response.ContainsKey("money"))
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
            // The string concatenation yields the animation name "gold2".
            IAPManager.Instance.anim_buy_gold.state.SetAnimation(0, "gold" + 2, false);
            IAPManager.Instance.obj_effect_buy.SetActive(true);
            // The floating text spawns at world point (0, -3, 0). It scales to one with an OutBack
            // ease, which overshoots slightly before settling.
            var txt_gold = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), new Vector3(0f, -3, 0), Quaternion.identity);
            // goldAdd is used only for the displayed increase and is cast from a nullable int, so
            // it must be present whenever money is.
            txt_gold.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber((int) response.GetInt("goldAdd"));
            txt_gold.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            // The server's total overwrites the local value instead of adding goldAdd, so local
            // and server balances match after the effect.
            NetWorkManager.Instance.money = (ObscuredLong) response.GetLong("money");
            TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long) NetWorkManager.Instance.money);
            Destroy(txt_gold, 1.2f);
            yield return new WaitForSeconds(1.2f);
            IAPManager.Instance.obj_effect_buy.SetActive(false);
        }

        if (response.ContainsKey("gem"))
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
            IAPManager.Instance.anim_buy_gem.state.SetAnimation(0, "gem" + 2, false);
            IAPManager.Instance.obj_effect_buy_gem.SetActive(true);
            var txt_gem = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), new Vector3(0, -3, 0), Quaternion.identity);
            txt_gem.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber((int) response.GetInt("gemAdd"));
            txt_gem.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            NetWorkManager.Instance.gem = (ObscuredInt) response.GetInt("gem");
            TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int) NetWorkManager.Instance.gem);
            Destroy(txt_gem, 1.2f);
            yield return new WaitForSeconds(1.2f);
            IAPManager.Instance.obj_effect_buy_gem.SetActive(false);
        }

        // The effect and text are destroyed explicitly after the wait instead of by a timed
        // Destroy. The hyperloop total is stored, but no on-screen counter is refreshed.
        if (response.ContainsKey("hyperloop"))
        {
            var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Hyperloop"), TowerMain.Instance.main_canvas);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
            var txt = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), new Vector3(0, -3, 0), Quaternion.identity);
            txt.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber((int) response.GetInt("hyperAdd"));
            NetWorkManager.Instance.hyperloop = (ObscuredInt) response.GetInt("hyperloop");
            txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.2f);
            Destroy(go);
            Destroy(txt);
        }

        if (response.ContainsKey("Book"))
        {
            // The five book totals come from top-level response keys. mapBook holds only the
            // per-item increases used for the effects.
            NetWorkManager.Instance.control_book_1 = (ObscuredInt) response.GetInt("control");
            NetWorkManager.Instance.ancient_book_1 = (ObscuredInt) response.GetInt("ancient");
            NetWorkManager.Instance.archery_book_1 = (ObscuredInt) response.GetInt("archery");
            NetWorkManager.Instance.guardian_book_1 = (ObscuredInt) response.GetInt("guardian");
            NetWorkManager.Instance.sealed_book_1 = (ObscuredInt) response.GetInt("sealed");
            var mapBook = (GSData) response.GetObject("mapBook");
            var json = new JSONObject(mapBook.JSON, -2, false, false);
            Debug.Log("mapBook:" + json.Count);
            GameObject panel_grid = Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_Grid"), TowerMain.Instance.main_canvas);
            // mapBook's fields are looked up by the string keys "0" to Count-1. Each item with a
            // positive count gets an effect whose animation name is that key, plus a "+ n" label.
            for (var i = 0; i < json.Count; i++)
            {
                if (json.GetField(i.ToString()).i > 0)
                {
                    var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), panel_grid.transform);
                    go.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, i.ToString(), false);
                    go.GetComponent<SkeletonGraphic>().Update(0.02f);
                    var txt_plus = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), go.transform);
                    // The TextMesh sits under a canvas object, so it needs a large local scale to
                    // be readable.
                    txt_plus.transform.localScale = new Vector3(72, 72, 1);
                    txt_plus.GetComponent<TextMesh>().text = "+ " + json.GetField(i.ToString()).i;
                    Destroy(go, 0.8f);
                }
            }

            Destroy(panel_grid, 2f);
            yield return new WaitForSeconds(2f);
        }

        if (response.ContainsKey("Ore"))
        {
            NetWorkManager.Instance.emerald_ore_1 = (ObscuredInt) response.GetInt("emerald");
            NetWorkManager.Instance.garnet_ore_1 = (ObscuredInt) response.GetInt("garnet");
            NetWorkManager.Instance.opal_ore_1 = (ObscuredInt) response.GetInt("opal");
            NetWorkManager.Instance.saphire_ore_1 = (ObscuredInt) response.GetInt("saphire");
            NetWorkManager.Instance.topaz_ore_1 = (ObscuredInt) response.GetInt("topaz");
            var mapOre = (GSData) response.GetObject("mapOre");
            var json = new JSONObject(mapOre.JSON, -2, false, false);
            Debug.Log("mapOre:" + json.Count);
            GameObject panel_grid = Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_Grid"), TowerMain.Instance.main_canvas);
            // Ore keys start at 5, so the animation names follow the five book names. A five-entry
            // mapOre is read through keys "5" to "9".
            for (var i = 5; i < json.Count + 5; i++)
            {
                if (json.GetField(i.ToString()).i > 0)
                {
                    Debug.Log("Ore");
                    var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), panel_grid.transform);
                    go.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, i.ToString(), false);
                    go.GetComponent<SkeletonGraphic>().Update(0.02f);
                    var txt_plus = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), go.transform);
                    txt_plus.transform.localScale = new Vector3(72, 72, 1);
                    txt_plus.GetComponent<TextMesh>().text = "+ " + json.GetField(i.ToString()).i;
                    Destroy(go, 0.8f);
                }
            }

            // Effects last 0.8 s, but the grid panel and the coroutine both wait 2 s, so later
            // sections start only after the panel is gone.
            Destroy(panel_grid, 2f);
            yield return new WaitForSeconds(2f);
        }

        if (response.ContainsKey("list_hero_gift"))
        {
            List<int> list_hero = response.GetIntList("list_hero_gift");
            GameObject panel_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_PackHero"), TowerMain.Instance.main_canvas);
            GameObject effect_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Pack"), TowerMain.Instance.main_canvas);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
            yield return new WaitForSeconds(2f);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
            // Each gifted hero's position in the list becomes its icon slot, and its state entry
            // is set to -1.
            for (int i = 0; i < list_hero.Count; i++)
            {
                InitHeroBuyPack(list_hero[i], i, panel_pack);
                NetWorkManager.Instance.list_model_state[list_hero[i]].state = -1;
            }

            yield return new WaitForSeconds(1f);
            Destroy(panel_pack);
            Destroy(effect_pack);
        }
    }

    /// <summary>
    /// Spawns an icon for item id under panel, using the avatar of list_model_item[id]. It then
    /// tweens the icon to a row position picked by index.
    /// </summary>
    public void InitHeroBuyPack(int id, int index, GameObject panel)
    {
        // The position is the camera's plus 10 on z, but only pos.x is used below.
        var pos = Camera.main.transform.position + new Vector3(0, 0, 10);
        var icon = Instantiate(Resources.Load<GameObject>("SpawnEffect/Img_Hero_Pack"), panel.transform);
        icon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Hero_Icon/" + NetWorkManager.Instance.list_model_item[id].avatar);
        // Maps index to an x offset in steps of 2 around the centre: 0→0, 1→+2, 2→-2, 3→+4, 4→-4.
        // Any index of 5 or more becomes +10, so the sixth and later icons land in the same place.
        if (index > 5) index = 5;
        if (index == 2)
            index = -1;
        else if (index == 3)
            index = 2;
        else if (index == 4) index = -2;
        // The target is pos.x plus the offset, at y 2.5 and z 0, and the tween takes 0.25 s.
        icon.transform.DOMove(new Vector3(pos.x + 2 * index, 2.5f), 0.25f);
        icon.transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.25f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Waits 1.2 s, then shows a pack reveal. Case 0 shows the hero only, 1 the tower only, and 2
    /// both.
    /// </summary>
    private IEnumerator EffectHeroTower(int index, int rand_tower, int rand_hero)
    {
        yield return new WaitForSeconds(1.2f);
        switch (index)
        {
            case 0:
                if (rand_hero != -1)
                {
                    GameObject panel_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_PackHero"), TowerMain.Instance.main_canvas);
                    GameObject effect_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Pack"), TowerMain.Instance.main_canvas);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
                    yield return new WaitForSeconds(2f);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
                    // A single reveal uses index 0, the centre position.
                    InitHeroBuyPack(rand_hero, 0, panel_pack);
                    yield return new WaitForSeconds(1f);
                    Destroy(panel_pack);
                    Destroy(effect_pack);
                }

                break;
            case 1:
                if (rand_tower != -1)
                {
                    GameObject panel_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_PackHero"), TowerMain.Instance.main_canvas);
                    GameObject effect_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Pack"), TowerMain.Instance.main_canvas);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
                    yield return new WaitForSeconds(2f);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
                    InitHeroBuyPack(rand_tower, 0, panel_pack);
                    yield return new WaitForSeconds(1f);
                    Destroy(panel_pack);
                    Destroy(effect_pack);
                }

                break;
            case 2:
            {
                if (rand_hero != -1 || rand_tower != -1)
                {
                    GameObject panel_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_PackHero"), TowerMain.Instance.main_canvas);
                    GameObject effect_pack = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Pack"), TowerMain.Instance.main_canvas);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
                    yield return new WaitForSeconds(2f);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
                    if (rand_hero != -1)
                    {
                        // Both icons in the combined case are given index 1, so both move to pos.x
                        // + 2.
                        InitHeroBuyPack(rand_hero, 1, panel_pack);
                    }

                    if (rand_tower != -1)
                    {
                        InitHeroBuyPack(rand_tower, 1, panel_pack);
                    }

                    yield return new WaitForSeconds(1f);
                    Destroy(panel_pack);
                    Destroy(effect_pack);
                }

                break;
            }
        }
    }
}
