/*
 * Drives the hero detail panel: it shows a hero's stats, and it handles buying, equipping onto the
 * selected slot, taking off, damage upgrades and opening the skill-up popup. The shared lists on
 * the network manager are indexed by id_detail. The model list holds base stats and the state list
 * holds per-player progress. A state of -1 means owned but not placed, a slot index means placed
 * there, and anything lower means not bought. The tower screen's slot_id picks the slot being
 * acted on, and placed heroes live as the first child of a slot. Changes are announced to other
 * panels through the static events, saved locally in PlayerPrefs and reported to the network
 * manager.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DetailHeroHandler : MonoBehaviour {

    /// <summary>
    /// The four events are static, so every subscriber hears a raise from any instance. Each raiser
    /// checks for null so that firing with no subscribers does nothing.
    /// </summary>
    public delegate void BuyEvent();
    public static event BuyEvent OnUpdateMoney;
    public static event BuyEvent OnUpdateState;
    public static event BuyEvent OnUpdateLevelHeroTower;
    public static event BuyEvent OnUpdateTickHero;
    public void UpdateMoney()
    {
        if (OnUpdateMoney != null)
        {
            OnUpdateMoney();
        }
    }

    public void UpdateState()
    {
        if (OnUpdateState != null)
        {
            OnUpdateState();
        }
    }
    public void UpdateLevelHeroTower()
    {
        if (OnUpdateLevelHeroTower != null)
        {
            OnUpdateLevelHeroTower();
        }
    }

    public void UpdateTickHero()
    {
        if (OnUpdateTickHero != null)
        {
            OnUpdateTickHero();
        }
    }

    /// <summary>
    /// When true, the upgrade button stays hidden whenever the owned-hero buttons are shown.
    /// </summary>
    public bool isLookUpgrade;
    /// <summary>
    /// Index of the shown hero in both the model list and the state list; every button handler acts
    /// on this hero.
    /// </summary>
    public int id_detail;
    public Text txt_name_hero, txt_name_skill, txt_mana, txt_countdown, txt_speed_attack, txt_damage, txt_hit, txt_des, txt_price, txt_level_skill, txt_level, txt_upgrade;
    public Image img_skill, img_skill_info;
    public GameObject obj_buy, obj_equid, obj_upgrade, obj_takeoff, obj_skill_up, prb_skill_up;

    /// <summary>
    /// Fills every label from the base model plus the skill level in model_state. Stats grow
    /// linearly with that level.
    /// </summary>
    public void LoadData(ModelItemHero model, ModelStateHero model_state)
    {
        txt_name_hero.text = model.name;
        // Example: mana 20, skill level 2 and stat_mana 5 give "MP: 30". Cooldown 10 with
        // stat_cooldown 1 gives "CD: 8s".
        txt_mana.text = "MP: " + (model.mana + (int)model_state.level_skill_1 * model.stat_mana) + " / " + "CD: " + (model.cooldown - ((int)model_state.level_skill_1 * model.stat_cooldown)) + "s";
        txt_hit.text = "Hit: " + model.hit;
        txt_damage.text = "DMG: " + Mathf.RoundToInt(model.damage);
        txt_level_skill.text = "" + model_state.level_skill_1;
        txt_name_skill.text = model.name_skill;
        // The three tests cover all values: above 1 is Fast, 0.5 to 1 inclusive is Normal, and
        // below 0.5 is Slow.
        if (model.speed_attack > 1)
        {
            txt_speed_attack.text = "AS: Fast";
        }
        if (model.speed_attack >= 0.5f && model.speed_attack <= 1)
        {
            txt_speed_attack.text = "AS: Normal";
        }
        if (model.speed_attack < 0.5f)
        {
            txt_speed_attack.text = "AS: Slow";
        }
        txt_price.text = TowerMain.Instance.SubstringNumber(model.price) + " $";

        // The description holds a marker for the skill value. "*%" is tested first, then "*s", and
        // only then a bare "*", so a percent or seconds marker keeps its unit inside the red color
        // tag. Example: stat 10, skill level 3 and stat_level 2 replace the marker with 16.
        if (model.des.IndexOf("*%") != -1)
        {
            txt_des.text = model.des.Replace("*%", "<color=#ff0000>" + (model.stat + (int)model_state.level_skill_1 * model.stat_level)
                                                                + "%</color>");

        }
        else if (model.des.IndexOf("*s") != -1)
        {
            txt_des.text = model.des.Replace("*s", "<color=#ff0000>" + (model.stat + (int)model_state.level_skill_1 * model.stat_level)
                                                               + "s</color>");
        }
        else
        {
            txt_des.text = model.des.Replace("*", "<color=#ff0000>" + (model.stat + (int)model_state.level_skill_1 * model.stat_level)
                                                                + "</color>");
        }
        // Sprites are loaded by name from Resources folders. The avatar name is lowercased to
        // match the icon asset.
        img_skill_info.sprite = Resources.Load<Sprite>("Hero_Skill/" + model.skillimg);
        img_skill.sprite = Resources.Load<Sprite>("Hero_Icon/" + model.avatar.ToLower());
    }

    /// <summary>
    /// Runs when the skill-up popup reports an upgrade. It refreshes the skill text only if the
    /// tower screen's current hero_id is the hero shown here. Unlike LoadData, it reads from the
    /// shared lists and substitutes only a bare "*".
    /// </summary>
    private void EventUpdateData()
    {
        if (TowerMain.Instance.hero_id == id_detail)
        {
            txt_des.text = NetWorkManager.Instance.list_model_item[id_detail].des.Replace("*", "<color=#ff0000>" + (NetWorkManager.Instance.list_model_item[id_detail].stat + (int)NetWorkManager.Instance.list_model_state[id_detail].level_skill_1 *
                           NetWorkManager.Instance.list_model_item[id_detail].stat_level) + "</color>");
            txt_level_skill.text = "" + NetWorkManager.Instance.list_model_state[id_detail].level_skill_1;

            txt_mana.text = "MP: " + (NetWorkManager.Instance.list_model_item[id_detail].mana + (int)NetWorkManager.Instance.list_model_state[id_detail].level_skill_1 * NetWorkManager.Instance.list_model_item[id_detail].stat_mana) + " / " +
                "CD: " + (NetWorkManager.Instance.list_model_item[id_detail].cooldown - ((int)NetWorkManager.Instance.list_model_state[id_detail].level_skill_1 * 
                NetWorkManager.Instance.list_model_item[id_detail].stat_cooldown)) + "s";
        }
        else
        {
            return;
        }
    }
    private void OnEnable()
    {
        // Subscribing only while enabled keeps a hidden panel from reacting to skill upgrades.
        UpgradeSkillHandler.OnUpdateSkillUp += EventUpdateData;
        transform.DOScale(new Vector3(1, 1, 1), 0.25f).SetEase(Ease.OutBack);
    }

    private void OnDisable()
    {
        UpgradeSkillHandler.OnUpdateSkillUp -= EventUpdateData;
        // Resetting to 0.7 here means the next OnEnable tween grows the panel from 0.7 back to
        // full size.
        transform.localScale =  new Vector3(0.7f, 0.7f, 1);
    }
    public void ExitPopup()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        this.gameObject.SetActive(false);
        // Outside the tutorial, closing moves every slot's sprite onto the "Tutorial" sorting
        // layer.
        if (!NetWorkManager.Instance.isTutorial)
        {
            for (int i = 0; i < TowerMain.Instance.list_slot.Length; i++)
            {
                TowerMain.Instance.list_slot[i].GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
            }
        }
    }

    /// <summary>
    /// Picks which action buttons to show for hero id. Any state of -1 or higher counts as owned.
    /// </summary>
    public void ChangeStateBuy(int id)
    {
        if (NetWorkManager.Instance.list_model_state[id].state >= -1)
        {
            obj_skill_up.SetActive(true);
            obj_buy.SetActive(false);
            obj_upgrade.SetActive(isLookUpgrade == true ? false : true);
            // The hero is treated as equipped here only when the selected slot both records this
            // id and holds a child object. If the id matches but the slot is empty, the equip and
            // take-off buttons keep whatever visibility they had.
            if (TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetComponent<SlotController>().id_hero == id)
            {
                if (TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].childCount != 0)
                {
                    obj_equid.SetActive(false);
                    obj_takeoff.SetActive(true);
                }
            }
            else
            {
                obj_equid.SetActive(true);
                obj_takeoff.SetActive(false);
            }

        }
        else
        {
            obj_buy.SetActive(true);
            obj_skill_up.SetActive(false);
            obj_upgrade.SetActive(false);
            obj_equid.SetActive(false);
            obj_takeoff.SetActive(false);
        }
    }
    /// <summary>
    /// Buys the shown hero and places it straight onto the selected slot, replacing any hero
    /// already there.
    /// </summary>
    public void BuyHero()
    {
        // The price check uses the local money value. AddGoldToSever is then passed the negated
        // price to charge it.
        if (NetWorkManager.Instance.money >= NetWorkManager.Instance.list_model_item[id_detail].price)
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
            NetWorkManager.Instance.list_model_state[id_detail].state = TowerMain.Instance.slot_id;
            NetWorkManager.Instance.AddGoldToSever(-NetWorkManager.Instance.list_model_item[id_detail].price, 0);
            UpdateState();
            obj_buy.SetActive(false);
            obj_upgrade.SetActive(isLookUpgrade == true ? false : true);
            obj_equid.SetActive(false);
            obj_takeoff.SetActive(true);
            obj_skill_up.SetActive(true);
            // The upgrade cost shown is the per-player price plus the model's base price.
            // Btn_UpdateHero_Click checks money against the same sum.
            txt_upgrade.text = TowerMain.Instance.SubstringNumber(NetWorkManager.Instance.list_model_state[id_detail].price_upgrade_hero + NetWorkManager.Instance.list_model_item[id_detail].price_upgrade_hero) + " $";
            // A hero already in the slot is marked unplaced (-1) in the state list and in
            // PlayerPrefs before it is removed.
            if (TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].childCount != 0)
            {
                NetWorkManager.Instance.list_model_state[(int)TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().id].state = -1;
                PlayerPrefs.SetInt("hero" + TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().id, -1);

                List<GameObject>listsolider = TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().soliderHero;
                // For each of that hero's soldiers, the first matching entry in the global soldier
                // list is removed and the soldier destroyed. The break keeps the removal from
                // shifting the inner loop's indices. A soldier not found in the global list is
                // left alive here.
                for (int i=0; i<listsolider.Count;i++)
                {
                    for (int j=0; j<TowerMain.Instance.list_solider.Count; j++)
                    {
                        if(listsolider[i]==TowerMain.Instance.list_solider[j])
                        {
                            TowerMain.Instance.list_solider.RemoveAt(j);
                            Destroy(TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().soliderHero[i]);
                            break;
                        }
                    }
                }
                TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().RemoveHero();
            }

            // The hero prefab is loaded from Resources by its model name and parented to the
            // selected slot.
            GameObject hero = Instantiate(Resources.Load<GameObject>("Heros/" + NetWorkManager.Instance.list_model_item[id_detail].name), TowerMain.Instance.list_slot[TowerMain.Instance.slot_id]);
            // Slots 12 and 14 place the hero 0.5 units below the slot's position.
            if (TowerMain.Instance.slot_id == 12 || TowerMain.Instance.slot_id == 14)
            {
                hero.transform.position = TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].transform.position - new Vector3(0, 0.5f, 0);
            }
            SoundManager.Instance.PlaySound(NetWorkManager.Instance.list_model_item[id_detail].name, "SoundHero/" + NetWorkManager.Instance.list_model_item[id_detail].name.ToLower() + "_unit");
            TowerMain.Instance.TowerBuilding(hero);
            NetWorkManager.Instance.list_model_state[id_detail].state = TowerMain.Instance.slot_id;
            // PlayerPrefs key "hero" plus the id stores the id itself while placed and -1 when not
            // placed.
            PlayerPrefs.SetInt("hero" + id_detail, id_detail);
            TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetComponent<SlotController>().id_hero = id_detail;
            // The tick event and EventBuyHero come last, after the slot, the state and PlayerPrefs
            // all record the new placement.
            UpdateTickHero();
            NetWorkManager.Instance.EventBuyHero();
        }
        else
        {
            TowerMain.Instance.obj_popup_buygold.SetActive(true);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/not enough");
        }
    }
    /// <summary>
    /// Equips an owned hero onto the selected slot without any money check. The current occupant is
    /// cleared first, and the same hero is pulled off any other slot it sits on, so it moves rather
    /// than duplicates.
    /// </summary>
    public void Btn_EquidHero_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        TowerMain.Instance.isActivedShop = false;
        // Outside the tutorial, every slot's sprite goes to the "Tutorial" sorting layer, as in
        // ExitPopup.
        if (!NetWorkManager.Instance.isTutorial)
        {
            for (int i = 0; i < TowerMain.Instance.list_slot.Length; i++)
            {
                TowerMain.Instance.list_slot[i].GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
            }
        }
        if (TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].childCount != 0)
        {
            NetWorkManager.Instance.list_model_state[(int)TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().id].state = -1;
            PlayerPrefs.SetInt("hero" + TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().id, -1);

            // The soldier list is read before RemoveHero, so the soldiers can still be matched and
            // destroyed afterward.
            List<GameObject> listsolider = TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().soliderHero;
            TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().RemoveHero();
            for (int i = 0; i < listsolider.Count; i++)
            {
                for (int j = 0; j < TowerMain.Instance.list_solider.Count; j++)
                {
                    if (listsolider[i] == TowerMain.Instance.list_solider[j])
                    {
                        TowerMain.Instance.list_solider.RemoveAt(j);
                        Destroy(TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().soliderHero[i]);
                        break;
                    }
                }
            }
        }
        // Scans every slot for one recording this hero, including the selected slot. Any such slot
        // must still hold the hero as its first child, or GetChild(0) fails.
        for (int i = 0; i < TowerMain.Instance.list_slot.Length; i++)
        {
            if (id_detail == TowerMain.Instance.list_slot[i].GetComponent<SlotController>().id_hero)
            {
                List<GameObject> listsolider = TowerMain.Instance.list_slot[i].GetChild(0).GetComponent<Hero>().soliderHero;
                for (int j = 0; j < listsolider.Count; j++)
                {
                    for (int k = 0; k < TowerMain.Instance.list_solider.Count; k++)
                    {
                        if (listsolider[j] == TowerMain.Instance.list_solider[k])
                        {
                            TowerMain.Instance.list_solider.RemoveAt(k);
                            Destroy(TowerMain.Instance.list_slot[i].GetChild(0).GetComponent<Hero>().soliderHero[j]);
                            break;
                        }
                    }
                }
                TowerMain.Instance.list_slot[i].GetChild(0).GetComponent<Hero>().RemoveHero();
                // These state and PlayerPrefs values are overwritten below once the hero is placed
                // on the selected slot.
                NetWorkManager.Instance.list_model_state[id_detail].state = TowerMain.Instance.slot_id;
                PlayerPrefs.SetInt("hero" + id_detail, -1);
                TowerMain.Instance.list_slot[i].GetComponent<SlotController>().id_hero = -1;
            }
        }
        // Placement mirrors BuyHero: a Resources prefab, the offset for slots 12 and 14,
        // TowerBuilding, and then saving the slot index, the PlayerPrefs entry and the slot's
        // id_hero.
        GameObject hero = Instantiate(Resources.Load<GameObject>("Heros/" + NetWorkManager.Instance.list_model_item[id_detail].name), TowerMain.Instance.list_slot[TowerMain.Instance.slot_id]);
        if (TowerMain.Instance.slot_id == 12 || TowerMain.Instance.slot_id == 14)
        {
            hero.transform.position = TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].transform.position - new Vector3(0, 0.5f, 0);
        }
        SoundManager.Instance.PlaySound(NetWorkManager.Instance.list_model_item[id_detail].name, "SoundHero/" + NetWorkManager.Instance.list_model_item[id_detail].name.ToLower() + "_unit");
        TowerMain.Instance.TowerBuilding(hero);
        NetWorkManager.Instance.list_model_state[id_detail].state = TowerMain.Instance.slot_id;
        PlayerPrefs.SetInt("hero" + id_detail, id_detail);
        TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetComponent<SlotController>().id_hero = id_detail;
        obj_equid.SetActive(false);
        obj_takeoff.SetActive(true);
        UpdateTickHero();
        // During the tutorial, the fifth child of the tutorial object is moved under the detail
        // panel. The tutorial then points at the first hero entry in the shop list.
        if (NetWorkManager.Instance.isTutorial)
        {
            TowerMain.Instance.obj_tutorial.transform.GetChild(4).SetParent(TowerMain.Instance.obj_detail_item.transform);
            TowerMain.Instance.Tutorial(new Vector3(-460, -240, 0), new Vector3(-1, 1, 1), Vector3.zero,
                new Vector3(450, 280, 0), new Vector3(50, 0, -90), TowerMain.Instance.ShopListHero.transform.GetChild(0).GetChild(1).gameObject, "");
        }
        TowerMain.Instance.obj_detail_item.SetActive(false);
        NetWorkManager.Instance.EventBuyHero();
    }

    /// <summary>
    /// Upgrades hero damage through a GameSparks event. Money, level, upgrade price and damage are
    /// all taken from the server response rather than computed here.
    /// </summary>
    public void Btn_UpdateHero_Click()
    {
        // The local money check only decides whether the request is sent; when money is short, the
        // buy-gold popup opens instead.
        if (NetWorkManager.Instance.money >= NetWorkManager.Instance.list_model_state[id_detail].price_upgrade_hero + (int)NetWorkManager.Instance.list_model_item[id_detail].price_upgrade_hero)
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/upgrade");
            new LogEventRequest().SetEventKey("UP_DAM_HERO").SetEventAttribute("ID", id_detail).SetEventAttribute("TYPE", NetWorkManager.Instance.list_model_item[id_detail].type).Send((response) =>
            {
                // This callback runs when the response arrives. Labels and the level event update
                // only on success, and errors are just logged.
                if (!response.HasErrors)
                {
                    GameManager.Instance.LogUpgrade_heroEvent(1);
                    NetWorkManager.Instance.money = response.ScriptData.GetLong("money").Value;
                    TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber(NetWorkManager.Instance.money);

                    NetWorkManager.Instance.list_model_state[id_detail].level_hero = (int)response.ScriptData.GetInt("level");
                    NetWorkManager.Instance.list_model_state[id_detail].price_upgrade_hero = (int)response.ScriptData.GetInt("price_upgrade");
                    txt_upgrade.text = TowerMain.Instance.SubstringNumber(NetWorkManager.Instance.list_model_state[id_detail].price_upgrade_hero + NetWorkManager.Instance.list_model_item[id_detail].price_upgrade_hero) + " $";
                    NetWorkManager.Instance.list_model_item[id_detail].damage = (int)response.ScriptData.GetInt("damage");
                    txt_damage.text = "DMG: " + Mathf.RoundToInt(NetWorkManager.Instance.list_model_item[id_detail].damage);
                    txt_level.text = "Lv: " + NetWorkManager.Instance.list_model_state[id_detail].level_hero;
                    UpdateLevelHeroTower();
                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
        }
        else
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/not enough");
            TowerMain.Instance.obj_popup_buygold.SetActive(true);
        }
    }
    /// <summary>
    /// Removes the hero from the selected slot, which must hold it as its first child. The hero's
    /// soldiers are destroyed first, the same way BuyHero does it.
    /// </summary>
    public void Btn_TakeOff_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");

        List<GameObject> listsolider = TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().soliderHero;
        for (int i = 0; i < listsolider.Count; i++)
        {
            for (int j = 0; j < TowerMain.Instance.list_solider.Count; j++)
            {
                if (listsolider[i] == TowerMain.Instance.list_solider[j])
                {
                    TowerMain.Instance.list_solider.RemoveAt(j);
                    Destroy(TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().soliderHero[i]);
                    break;
                }
            }
        }
        TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetChild(0).GetComponent<Hero>().RemoveHero();
        // The hero stays owned but unplaced (-1), so ChangeStateBuy will offer the equip button
        // again.
        NetWorkManager.Instance.list_model_state[id_detail].state = -1;
        PlayerPrefs.SetInt("hero" + id_detail, -1);
        // Every slot's sprite goes to the "Tutorial" sorting layer, whether or not the tutorial is
        // running.
        for (int i=0; i<TowerMain.Instance.list_slot.Length; i++)
        {
            TowerMain.Instance.list_slot[i].GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
        }
       
        TowerMain.Instance.obj_detail_item.SetActive(false);
        TowerMain.Instance.list_slot[TowerMain.Instance.slot_id].GetComponent<SlotController>().id_hero = -1;
        obj_equid.SetActive(true);
        obj_takeoff.SetActive(false);
        TowerMain.Instance.isActivedShop = false;
        UpdateTickHero();
        NetWorkManager.Instance.EventBuyHero();
    }
    /// <summary>
    /// Opens the skill-up popup on the main canvas with this hero's state and model.
    /// </summary>
    public void SkillUp()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        GameObject popup = Instantiate(prb_skill_up, TowerMain.Instance.main_canvas);
        UpgradeSkillHandler upgradeSkill = popup.GetComponent<UpgradeSkillHandler>();
        upgradeSkill.LoadData(NetWorkManager.Instance.list_model_state[id_detail], NetWorkManager.Instance.list_model_item[id_detail]);
        // The popup's id is assigned after LoadData, so LoadData runs before id is set.
        upgradeSkill.id = id_detail;
    }
}
