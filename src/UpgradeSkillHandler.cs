/*
 * Drives a skill-upgrade panel for one hero. LoadData fills the current and next-level skill
 * numbers, the costs and the owned material from NetWorkManager, and it sets id and
 * temp_materials, so it must run before the upgrade button is used. Btn_SkillUp_Click checks gold,
 * gems, the level cap and the material locally. EventSkillUp then sends the upgrade to GameSparks
 * and copies the server's gold, gem, material and, on success, the new level back into
 * NetWorkManager. After a 3-second effect, InvokeSucces or InvokeFailed reloads the panel, while
 * isExit and the button's interactable flag block exiting and resending during the request.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSkillHandler : MonoBehaviour
{
    public delegate void EventUpSkill ();

    /// <summary>
    /// Static event raised only after a successful upgrade, so other objects can refresh their
    /// skill display; subscribers must unsubscribe themselves because it is static.
    /// </summary>
    public static event EventUpSkill OnUpdateSkillUp;

    /// <summary>
    /// Result flag copied from the server's script data; 1 means the level went up, any other value
    /// is handled as a failure.
    /// </summary>
    public int is_sucsses;
    public Text old_txt_mana;

    public Text old_txt_cooldown;

    public Text old_txt_stat;

    public Text txt_mana;

    public Text txt_cooldown;

    public Text txt_stat;

    public Text txt_price_upgrade;

    public Text txt_gem;
    public Text txt_material;
    public Image img_skill;

    public Text txt_name_skill;

    public Text txt_level_curr;

    public Text txt_level_new;

    public Image img_material;

    public Text txt_name;

    public Text txt_name_stat;

    public Button btn_skillup;

    /// <summary>
    /// Player's count of the material matching this hero's class, set in LoadData and sent with the
    /// request; an unmatched class leaves the previous value, which starts at 0.
    /// </summary>
    public int temp_materials;
    public int id;

    public GameObject obj_current;
    public GameObject obj_new;
    public GameObject arrow;
    public GameObject gem;
    public GameObject material;

    /// <summary>
    /// False while an upgrade request or its 3-second result effect is pending, which makes
    /// Btn_Exit_Click ignore clicks so the panel is not destroyed before the callbacks run.
    /// </summary>
    private bool isExit = true;
    void UpdateSkillUp()
    {
        // The null check avoids an exception when no listener is subscribed.
        if (OnUpdateSkillUp != null)
        {
            OnUpdateSkillUp();
        }
    }

    /// <summary>
    /// Pops the first child in with a 0.25 s OutBack scale tween and waits the same 0.25 s, so the
    /// tutorial pointer is placed after the panel has reached its size.
    /// </summary>
    private IEnumerator Start()
    {
        transform.GetChild(0).DOScale(new Vector3(1.08f, 1.08f, 1), .25f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(.25f);
        if (GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial)
        {
            // Moves the tutorial's skill_up object under the item detail object before the pointer
            // is aimed at the upgrade button.
            TowerMain.Instance.skill_up.SetParent(TowerMain.Instance.obj_detail_item.transform);
            TowerMain.Instance.Tutorial(new Vector3(-460, -240, 0), new Vector3(-1f, 1, 1),
                new Vector3(-40f, -270f, 0f), new Vector3(170f, 0, 0), new Vector3(0, 0, 180), btn_skillup.gameObject, string.Empty);
        }
    }

    /// <summary>
    /// Each value is base plus level times a per-level step: for example, with stat 10, stat_level
    /// 2 and level 3, the current column shows 16 and the next column 18. The numeric sum is
    /// computed before string.Empty turns it into text, because addition runs left to right.
    /// </summary>
    public void LoadData(ModelStateHero model_state, ModelItemHero model_hero)
    {
        id = model_hero.id;
        txt_name.text = model_hero.des_skill;
        txt_name_stat.text = model_hero.skill_type;
        // Only Duration gets an "s" suffix and Rate a "%"; any skill_type not listed leaves both
        // stat texts unchanged.
        switch (model_hero.skill_type)
        {
            case "Duration":
                old_txt_stat.text = (model_hero.stat + (int)model_state.level_skill_1 * model_hero.stat_level +
                                     string.Empty) + "s";
                txt_stat.text = (model_hero.stat + ((int)model_state.level_skill_1 + 1) * model_hero.stat_level +
                                 string.Empty) + "s";
                break;
            case "Rate":
                old_txt_stat.text = model_hero.stat + (int)model_state.level_skill_1 * model_hero.stat_level +
                                    string.Empty + "%";
                txt_stat.text = model_hero.stat + ((int)model_state.level_skill_1 + 1) * model_hero.stat_level +
                                string.Empty + "%";
                break;
            case "Damage":
            case "Range":
                old_txt_stat.text = model_hero.stat + (int)model_state.level_skill_1 * model_hero.stat_level +
                                    string.Empty;
                txt_stat.text = model_hero.stat + ((int)model_state.level_skill_1 + 1) * model_hero.stat_level +
                                string.Empty;
                break;
        }

        // Mana rises by stat_mana per level while cooldown falls by stat_cooldown: with cooldown
        // 20, stat_cooldown 1 and level 4, the texts show 16 then 15.
        old_txt_mana.text = model_hero.mana + (int)model_state.level_skill_1 * model_hero.stat_mana + string.Empty;
        old_txt_cooldown.text = model_hero.cooldown - (int)model_state.level_skill_1 * model_hero.stat_cooldown + string.Empty;
        txt_mana.text = model_hero.mana + ((int)model_state.level_skill_1 + 1) * model_hero.stat_mana +
                        string.Empty;
        txt_cooldown.text =
            model_hero.cooldown - ((int)model_state.level_skill_1 + 1) * model_hero.stat_cooldown + string.Empty;
        // Gold cost is 5000 times the next level, so level 0 costs 5000 and level 3 costs 20000;
        // Btn_SkillUp_Click checks the same formula.
        txt_price_upgrade.text = TowerMain.Instance.SubstringNumber( 5000 * ((int) model_state.level_skill_1 + 1) )+ " $";
        txt_level_curr.text = "LV " + (int)model_state.level_skill_1;
        txt_level_new.text = "LV " + ((int)model_state.level_skill_1 + 1);
        txt_name_skill.text = model_hero.name_skill;
        img_skill.sprite = Resources.Load<Sprite>("Hero_Skill/" + model_hero.skillimg);
        // Gem cost is twice the next level, so level 3 needs 8 gems; the text shows owned gems
        // over that cost.
        txt_gem.text = (int)NetWorkManager.Instance.gem + "/" + (((int)model_state.level_skill_1 + 1) * 2);
        // The next-level value equals the current one only when the per-level step is zero, and
        // that unchanged value gets the fixed yellow tint; cooldown below uses the same test.
        if (model_hero.mana + (int) model_state.level_skill_1 * model_hero.stat_mana ==
            model_hero.mana + ((int) model_state.level_skill_1 + 1) * model_hero.stat_mana)
            txt_mana.color = new Color32(253, 236, 154, 255);
        if ( model_hero.cooldown -(int) model_state.level_skill_1 *
            model_hero.stat_cooldown == model_hero.cooldown - ((int) model_state.level_skill_1 + 1) * model_hero.stat_cooldown)
            txt_cooldown.color = new Color32(253, 236, 154, 255);
        // Red marks a gem shortfall against the same (level + 1) * 2 cost.
        if ((int)NetWorkManager.Instance.gem < ((int)model_state.level_skill_1 + 1) * 2)
            txt_gem.color = new Color32(255, 0, 0, 255);
        // The hero class picks which material counter and icon are shown. The five book classes
        // also shrink the icon to 0.75, and the ore classes leave its scale as it is.
        switch (model_hero.class_hero)
        {
            case "magician":
                txt_material.text = NetWorkManager.Instance.ancient_book_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Ancient Book 1");
                img_material.transform.localScale = new Vector3(0.75f,0.75f,1);
                temp_materials = (int)NetWorkManager.Instance.ancient_book_1;
                break;
            case "summoner":
                txt_material.text = NetWorkManager.Instance.control_book_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Control Book 1");
                img_material.transform.localScale = new Vector3(0.75f,0.75f,1);
                temp_materials = (int)NetWorkManager.Instance.control_book_1;
                break;
            case "archer":
                txt_material.text = NetWorkManager.Instance.archery_book_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Archery Book 1");
                img_material.transform.localScale = new Vector3(0.75f,0.75f,1);
                temp_materials = (int)NetWorkManager.Instance.archery_book_1;
                break;
            case "thief":
                txt_material.text = NetWorkManager.Instance.sealed_book_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Sealed Book 1");
                img_material.transform.localScale = new Vector3(0.75f,0.75f,1);
                temp_materials = (int)NetWorkManager.Instance.sealed_book_1;
                break;
            case "defender":
                txt_material.text = NetWorkManager.Instance.guardian_book_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Guardian Book 1");
                img_material.transform.localScale = new Vector3(0.75f,0.75f,1);
                temp_materials = (int)NetWorkManager.Instance.guardian_book_1;
                break;
            case "buff":
                txt_material.text = NetWorkManager.Instance.opal_ore_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Opal Ore 1");
                temp_materials = (int)NetWorkManager.Instance.opal_ore_1;
                break;
            case "burn":
                txt_material.text = NetWorkManager.Instance.garnet_ore_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Garnet Ore 1");
                temp_materials = (int)NetWorkManager.Instance.garnet_ore_1;
                break;
            case "single":
                txt_material.text = NetWorkManager.Instance.saphire_ore_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Saphire Ore 1");
                temp_materials = (int)NetWorkManager.Instance.saphire_ore_1;
                break;
            case "splash":
                txt_material.text = NetWorkManager.Instance.emerald_ore_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Emerald Ore 1");
                temp_materials = (int)NetWorkManager.Instance.emerald_ore_1;
                break;
            case "multi":
                txt_material.text = NetWorkManager.Instance.topaz_ore_1 + "/1";
                img_material.sprite = Resources.Load<Sprite>("Upgrade_Skill/Topaz Ore 1");
                temp_materials = (int)NetWorkManager.Instance.topaz_ore_1;
                break;
        }

        // At least one material is required; Btn_SkillUp_Click checks the same temp_materials > 0.
        if (temp_materials < 1)
            txt_material.color = new Color32(255, 0, 0, 255);
        // Level 20 is the cap: the next-level column, arrow, button and cost displays are hidden,
        // and the current column shifts 50 units right.
        if (model_state.level_skill_1 == 20)
        {
            obj_current.transform.localPosition+=new Vector3(50,0,0);
            obj_new.SetActive(false);
            arrow.SetActive(false);
            btn_skillup.gameObject.SetActive(false);
            gem.SetActive(false);
            material.SetActive(false);
            txt_material.gameObject.SetActive(false);
        }
        // Resizes the image to the sprite just assigned, so it runs after the class switch.
        img_material.SetNativeSize();
    }

    /// <summary>
    /// Called by name through Invoke, 0.2 s after a valid upgrade click.
    /// </summary>
    private void InvSound()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/prepare_upgrade");
    }
    public void Btn_SkillUp_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        // Reads the level through id, which LoadData sets, and requires gold, gems, a level below
        // 20 and at least one material, matching the costs shown.
        if (NetWorkManager.Instance.money >= 5000 * ((int) NetWorkManager.Instance.list_model_state[id].level_skill_1 + 1) &&
            NetWorkManager.Instance.gem >= ((int) NetWorkManager.Instance.list_model_state[id].level_skill_1 + 1) * 2 &&
            NetWorkManager.Instance.list_model_state[id].level_skill_1 < 20 && temp_materials > 0)
        {
            if (GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial)
            {
                // Keeps child 4 of the tutorial object by moving it under this panel, then
                // destroys the rest of the tutorial object.
                TowerMain.Instance.obj_tutorial.transform.GetChild(4).SetParent(transform.GetChild(0));
                Destroy(TowerMain.Instance.obj_tutorial);
            }

            // Blocks exit and a second click until the server response and its delayed callback
            // arrive.
            isExit = false;
            btn_skillup.interactable = false;
            Invoke("InvSound",0.2f);
            EventSkillUp(id);
        }
        else
        {
            Debug.Log("thieu Tien");
            SoundManager.Instance.PlaySound("Event", "SoundEvent/not enough");
            NetWorkManager.Instance.ShowTextHint("Not enough materials");
        }
    }

    /// <summary>
    /// Sends the UPGRADE_SKILL event with the hero id, the material count and the tutorial state;
    /// the response callback runs later, so everything after Send happens asynchronously.
    /// </summary>
    public void EventSkillUp(int id)
    {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("UPGRADE_SKILL").SetEventAttribute("ID_HERO", id)
            .SetEventAttribute("TEMP_MAT", temp_materials).SetEventAttribute("TUTORIAL", (int)GameManager.Instance.check_tutorial).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    // On a response without errors, the server's gold, gem and material values
                    // overwrite the local ones, whether or not the upgrade succeeded.
                    GameManager.Instance.LogUpgrade_skillEvent(1);
                    GSData _data = response.ScriptData;
                    NetWorkManager.Instance.money = (int)(_data.GetInt("gold"));
                    NetWorkManager.Instance.gem = (int)(_data.GetInt("gem"));
                    TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)NetWorkManager.Instance.money);
                    TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)NetWorkManager.Instance.gem);
                    // The level is still the old one here, so the cost shown is the old cost; the
                    // full panel refresh happens in InvokeSucces or InvokeFailed 3 s later.
                    txt_gem.text = (int)NetWorkManager.Instance.gem + "/" +
                                   (((int)NetWorkManager.Instance.list_model_state[id].level_skill_1 + 1) * 2);
                    #region Class Hero

                    // The class comes from list_model_item[id] and decides which material counter
                    // receives the server's "material" value; an unmatched class updates no
                    // counter.
                    switch (NetWorkManager.Instance.list_model_item[id].class_hero)
                    {
                        case "magician":
                            NetWorkManager.Instance.ancient_book_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.ancient_book_1 + "/1";
                            break;
                        case "summoner":
                            NetWorkManager.Instance.control_book_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.control_book_1 + "/1";
                            break;
                        case "archer":
                            NetWorkManager.Instance.archery_book_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.archery_book_1 + "/1";
                            break;
                        case "thief":
                            NetWorkManager.Instance.sealed_book_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.sealed_book_1 + "/1";
                            break;
                        case "defender":
                            NetWorkManager.Instance.guardian_book_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.guardian_book_1 + "/1";
                            break;
                        case "buff":
                            NetWorkManager.Instance.opal_ore_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.opal_ore_1 + "/1";
                            break;
                        case "burn":
                            NetWorkManager.Instance.garnet_ore_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.garnet_ore_1 + "/1";
                            break;
                        case "single":
                            NetWorkManager.Instance.saphire_ore_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.saphire_ore_1 + "/1";
                            break;
                        case "splash":
                            NetWorkManager.Instance.emerald_ore_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.emerald_ore_1 + "/1";
                            break;
                        case "multi":
                            NetWorkManager.Instance.topaz_ore_1 = (int)(_data.GetInt("material"));
                            txt_material.text = NetWorkManager.Instance.topaz_ore_1 + "/1";
                            break;
                    }

                    #endregion

                    is_sucsses = (int) _data.GetInt("is_sucsses");
                    // Both branches spawn the same effect prefab, play "success" or "failed" once
                    // on track 0 and destroy it after 4 s. The level is written only on success,
                    // from the server's level_skill_1.
                    if (is_sucsses == 1)
                    {
                        GameObject effupObj = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Upgrade"), TowerMain.Instance.main_canvas);
                        effupObj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"success", false);
                        Destroy(effupObj, 4);

                        NetWorkManager.Instance.list_model_state[id].level_skill_1 = (int)(_data.GetInt("level_skill_1"));
                        // The 3 s delay lets the effect play before the panel reloads and exit is
                        // re-enabled.
                        Invoke("InvokeSucces", 3f);
                    }
                    else
                    {
                        GameObject effupObj = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Upgrade"), TowerMain.Instance.main_canvas);
                        effupObj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"failed", false);
                        Destroy(effupObj, 4);
                        Invoke("InvokeFailed", 3f);
                        Debug.Log("Xit");
                    }
                }
                else
                {
                    // On an error response nothing is changed except that the button and exit are
                    // re-enabled, so the player can retry.
                    btn_skillup.interactable = true;
                    isExit = true;
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Reloads the panel from the updated state, which also applies the level-20 layout when the
    /// cap is reached. It then raises OnUpdateSkillUp and re-enables exit.
    /// </summary>
    void InvokeSucces()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/upgrade_hero");
        btn_skillup.interactable = true;
        LoadData(NetWorkManager.Instance.list_model_state[id], NetWorkManager.Instance.list_model_item[id]);
        UpdateSkillUp();
       
        isExit = true;
        // During the tutorial, points at the panel's first nested child as the next step.
        if (GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial)
        {
            TowerMain.Instance.Tutorial(new Vector3(-460, -240, 0), new Vector3(-1f, 1, 1),
                    new Vector3(-40f, -270f, 0f), new Vector3(230f, 130f, 0f), new Vector3(0, 0, -45), transform.GetChild(0).GetChild(0).gameObject, string.Empty);
        }
        
    }

    /// <summary>
    /// Reloads the panel to show the new gold, gem and material counts; the event is not raised
    /// because the level did not change.
    /// </summary>
    void InvokeFailed()
    {
        btn_skillup.interactable = true;
        SoundManager.Instance.PlaySound("Event", "SoundEvent/upgrade_fail_hero");
        LoadData(NetWorkManager.Instance.list_model_state[id], NetWorkManager.Instance.list_model_item[id]);
        isExit = true;
    }

    /// <summary>
    /// Clicks are ignored while isExit is false. Otherwise, during the tutorial, the pointer moves
    /// to the hero shop list before the panel destroys itself.
    /// </summary>
    public void Btn_Exit_Click()
    {
        if (isExit)
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
            if (GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial)
            {
                TowerMain.Instance.Tutorial(new Vector3(-460, -240, 0), new Vector3(-1f, 1, 1),
                    new Vector3(-40f, -270f, 0f), new Vector3(500f, 180f, 0f), new Vector3(0, 0, -45), TowerMain.Instance.ShopListHero.transform.GetChild(0).GetChild(1).gameObject, string.Empty);
            }
            Destroy(gameObject);
        }
    }
}
