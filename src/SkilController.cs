/*
 * Drives a skill-tree upgrade panel with nine skills, reading and writing the level counters and
 * skill points held on NetWorkManager.Instance. Start animates the panel in and calls LoadData,
 * which unlocks buttons whose prerequisite skills have a level above zero and prints each level,
 * or "Max" at 20. Selecting a skill (Btn_Skill_Click) stores its index in id_skill, pulses that
 * button and fills the info popup. Btn_Upgrade_Skill_Click then spends one point, runs the
 * matching Bonus method, sends all levels to GameSparks and calls LoadData again. Tutorial mode
 * adds overlay steps at each stage, and DOTween tweens are tied to this component so they can be
 * killed together.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI component for the skill-tree panel; every skill is addressed by one index 0..8 shared by
/// list_btn_skill, list_txt_level_skill, the Btn_Skill_Click cases and the Btn_Upgrade_Skill_Click
/// switch (0 gold, 1 archer damage, 2 archer speed, 3 hero speed, 4 exp, 5 cooldown, 6 summoned
/// damage, 7 hero damage, 8 summoned duration).
/// </summary>
public class SkilController : MonoBehaviour
{
    /// <summary>
    /// Skill buttons by skill index. Child 0 of each is the highlight image that is shown and
    /// pulsed when selected, and child 1 is the marker shown once the skill reaches level 20.
    /// </summary>
    public Button[] list_btn_skill;
    /// <summary>
    /// Level labels in the same index order as list_btn_skill; a label reading exactly "Max" is
    /// what Btn_Upgrade_Skill_Click checks to decide whether upgrading stays enabled.
    /// </summary>
    public Text[] list_txt_level_skill;
    public Text txt_des_skill;
    public GameObject obj_des;
    public Text txt_point_skill;
    public Text txt_title;
    public Image img_icon;
    public GameObject obj_popup_info;
    /// <summary>
    /// Index of the skill last chosen in Btn_Skill_Click; Btn_Upgrade_Skill_Click uses it to pick
    /// the Bonus method, the button that hosts the upgrade effect and the label to test for "Max".
    /// </summary>
    public int id_skill;
    /// <summary>
    /// Paired link graphics between tree nodes: LoadData turns entry k of list_connect_On on and
    /// the same entry of list_connect_Off off when the link's prerequisite is met, so both arrays
    /// must share indices.
    /// </summary>
    public GameObject[] list_connect_On, list_connect_Off;
    public GameObject obj_tabbar;

    /// <summary>
    /// Parent that the first two skill buttons are moved back under when the tutorial overlay
    /// releases them.
    /// </summary>
    public Transform trans_parent;
    /// <summary>
    /// Targets handed to TowerMain.Tutorial: obj_upgrade is pointed at after a tutorial skill is
    /// selected, obj_exit after an upgrade.
    /// </summary>
    public GameObject obj_upgrade, obj_exit;

    /// <summary>
    /// Prefab spawned under the upgraded skill's button and destroyed 1.2 seconds later.
    /// </summary>
    public GameObject obj_effect_upgrade_skill;

    public Button btn_upgrade_skill;

    /// <summary>
    /// Counts skill selections on this panel instance; only the first selection slides the popup
    /// into place, and a new panel starts at zero again.
    /// </summary>
    private int countClickSkill;

    /// <summary>
    /// Rich-text opening tags placed around the current value (white) and the next-level value
    /// (green) in txt_des_skill; each is closed with a literal "&lt;/color&gt;".
    /// </summary>
    public string color_green = "<color=#00ff00>";
    public string color_white = "<color=#FFFFFF>";

    /// <summary>
    /// Runs as a coroutine: the tab bar is scaled to full size with an overshoot ease over 0.25 s,
    /// data is loaded at once, and the wait of 0.26 s lets the scale tween finish before tutorial
    /// reparenting moves the buttons.
    /// </summary>
    private IEnumerator Start()
    {
        obj_tabbar.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f).SetEase(Ease.OutBack);
        LoadData();
        yield return new WaitForSeconds(0.26f);
        // In tutorial mode the first two skill buttons are moved under the tutorial overlay object
        // so they stay clickable above it; Btn_Skill_Click cases 0 and 1 move them back.
        if (NetWorkManager.Instance.isTutorial)
        {
            list_btn_skill[0].transform.SetParent(TowerMain.Instance.obj_tutorial.transform);
            list_btn_skill[1].transform.SetParent(TowerMain.Instance.obj_tutorial.transform);
        }
    }

    /// <summary>
    /// Rebuilds the tree from NetWorkManager levels. It only ever enables buttons and link
    /// graphics, never disables them, and it is called after every upgrade so newly met
    /// prerequisites appear at once.
    /// </summary>
    private void LoadData()
    {
        txt_point_skill.text = NetWorkManager.Instance.skill_point.ToString();
        // Gold above zero unlocks the exp button (index 4) through link 0.
        if (NetWorkManager.Instance.level_skilltree_gold > 0)
        {
            list_btn_skill[4].interactable = true;
            list_connect_On[0].SetActive(true);
            list_connect_Off[0].SetActive(false);
        }
        // Archer damage above zero unlocks archer speed (index 2) through link 1.
        if (NetWorkManager.Instance.level_skilltree_damage_archer > 0)
        {
            list_btn_skill[2].interactable = true;
            list_connect_On[1].SetActive(true);
            list_connect_Off[1].SetActive(false);
        }
        // Archer speed above zero unlocks hero damage (index 7) through link 2.
        if (NetWorkManager.Instance.level_skilltree_as_archer > 0)
        {
            list_btn_skill[7].interactable = true;
            list_connect_On[2].SetActive(true);
            list_connect_Off[2].SetActive(false);
        }
        // Exp above zero unlocks two branches at once, hero speed (3) and cooldown (5), through
        // links 3 and 4.
        if (NetWorkManager.Instance.level_skilltree_exp > 0)
        {
            list_btn_skill[3].interactable = true;
            list_btn_skill[5].interactable = true;
            list_connect_On[3].SetActive(true);
            list_connect_On[4].SetActive(true);
            list_connect_Off[3].SetActive(false);
            list_connect_Off[4].SetActive(false);
        }
        // Summoned damage (6) needs both hero speed and hero damage above zero; links 5 and 8 are
        // the two edges into it.
        if (NetWorkManager.Instance.level_skilltree_as_hero > 0 && NetWorkManager.Instance.level_skilltree_damage_hero > 0)
        {
            list_btn_skill[6].interactable = true;
            list_connect_On[5].SetActive(true);
            list_connect_Off[5].SetActive(false);
            list_connect_On[8].SetActive(true);
            list_connect_Off[8].SetActive(false);
        }
        // Summoned duration (8) needs both cooldown and summoned damage above zero, shown by links
        // 6 and 7.
        if (NetWorkManager.Instance.level_skilltree_cooldown > 0 && NetWorkManager.Instance.level_skilltree_damage_unit > 0)
        {
            list_btn_skill[8].interactable = true;
            list_connect_On[6].SetActive(true);
            list_connect_On[7].SetActive(true);
            list_connect_Off[6].SetActive(false);
            list_connect_Off[7].SetActive(false);
        }
        // From here each skill's label shows its level, or "Max" with the child-1 marker and font
        // size 5 at level 20. Every block writes btn_upgrade_skill.interactable, so the value left
        // after the method comes from the last block (summoned duration); Btn_Upgrade_Skill_Click
        // sets it again afterwards from the selected skill's label.
        if (NetWorkManager.Instance.level_skilltree_gold == 20)
        {
            list_txt_level_skill[0].text = "Max";
            list_btn_skill[0].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[0].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            btn_upgrade_skill.interactable = true;
            list_txt_level_skill[0].text = NetWorkManager.Instance.level_skilltree_gold.ToString();
        }
        if (NetWorkManager.Instance.level_skilltree_damage_archer == 20)
        {
            list_txt_level_skill[1].text = "Max";
            list_btn_skill[1].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[1].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            list_txt_level_skill[1].text = NetWorkManager.Instance.level_skilltree_damage_archer.ToString();
            btn_upgrade_skill.interactable = true;
        }
        if (NetWorkManager.Instance.level_skilltree_as_archer == 20)
        {
            list_txt_level_skill[2].text = "Max";
            list_btn_skill[2].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[2].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            list_txt_level_skill[2].text = NetWorkManager.Instance.level_skilltree_as_archer.ToString();
            btn_upgrade_skill.interactable = true;
        }
        if (NetWorkManager.Instance.level_skilltree_as_hero == 20)
        {
            list_txt_level_skill[3].text = "Max";
            list_btn_skill[3].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[3].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            list_txt_level_skill[3].text = NetWorkManager.Instance.level_skilltree_as_hero.ToString();
            btn_upgrade_skill.interactable = true;
        }
        if (NetWorkManager.Instance.level_skilltree_exp == 20)
        {
            list_txt_level_skill[4].text = "Max";
            list_btn_skill[4].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[4].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            list_txt_level_skill[4].text = NetWorkManager.Instance.level_skilltree_exp.ToString();
            btn_upgrade_skill.interactable = true;
        }
        if (NetWorkManager.Instance.level_skilltree_cooldown == 20)
        {
            list_txt_level_skill[5].text = "Max";
            list_btn_skill[5].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[5].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            list_txt_level_skill[5].text = NetWorkManager.Instance.level_skilltree_cooldown.ToString();
            btn_upgrade_skill.interactable = true;
        }
        if (NetWorkManager.Instance.level_skilltree_damage_unit == 20)
        {
            list_txt_level_skill[6].text = "Max";
            list_btn_skill[6].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[6].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            list_txt_level_skill[6].text = NetWorkManager.Instance.level_skilltree_damage_unit.ToString();
            btn_upgrade_skill.interactable = true;
        }
        if (NetWorkManager.Instance.level_skilltree_damage_hero == 20)
        {
            list_txt_level_skill[7].text = "Max";
            list_btn_skill[7].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[7].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            list_txt_level_skill[7].text = NetWorkManager.Instance.level_skilltree_damage_hero.ToString();
            btn_upgrade_skill.interactable = true;
        }
        if (NetWorkManager.Instance.level_skilltree_timelife == 20)
        {
            list_txt_level_skill[8].text = "Max";
            list_btn_skill[8].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[8].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
        else
        {
            list_txt_level_skill[8].text = NetWorkManager.Instance.level_skilltree_timelife.ToString();
            btn_upgrade_skill.interactable = true;
        }
    }

    /// <summary>
    /// Called by name through Invoke from Btn_Skill_Click, so renaming it breaks that call without
    /// any compile error; it points the tutorial at the upgrade button.
    /// </summary>
    private void InvokeShowUpgrade()
    {
        TowerMain.Instance.Tutorial(new Vector3(-460, -240f, 0), new Vector3(-1f, 1f, 1f), new Vector3(320, -190f, 0), new Vector3(480f, 0, 0), new Vector3(0, 0, 90), obj_upgrade, "Upgrade your skill");
        // Child 2 of the tutorial object is mirrored on x (negative scale) and shrunk to 0.7 after
        // Tutorial has positioned it.
        TowerMain.Instance.obj_tutorial.transform.GetChild(2).localScale = new Vector3(-0.7f, 0.7f, 1);
    }

    /// <summary>
    /// Fades the selected button's highlight image back and forth forever: each 0.25 s alpha tween,
    /// on completion, starts the next with the flag inverted, so alpha runs 0.5, 1, 0.5 and so on.
    /// </summary>
    private void PulseSkillButton(bool istrans, int index)
    {
        float alpha = 1f;
        if (!istrans)
            alpha = 0.5f;

        // SetTarget(this) ties every link of the chain to this component, so DOTween.Kill(this) in
        // Btn_Skill_Click and OnDestroy stops it; without that the next OnComplete would keep
        // restarting it.
        DOTween.ToAlpha(() => list_btn_skill[index].transform.GetChild(0).GetComponent<Image>().color, x => list_btn_skill[index].transform.GetChild(0).GetComponent<Image>().color = x, alpha, 0.25f).SetTarget(this)
          .OnComplete(() => PulseSkillButton(!istrans, index));
    }

    /// <summary>
    /// UI handler for choosing skill id 0..8: shows the popup, moves the pulse highlight to the
    /// chosen button, and writes title, icon and a "current -&gt; next" description for that skill,
    /// enabling upgrade only below level 20.
    /// </summary>
    public void Btn_Skill_Click(int id)
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");

        countClickSkill++;
        obj_popup_info.SetActive(true);
        // Only the first selection slides the popup to x = 3.5 over 0.25 s; later selections just
        // keep it active where it already is.
        if (countClickSkill < 2)
            obj_popup_info.transform.DOMoveX(3.5f, 0.25f);

        id_skill = id;
        // Stops the previous button's pulse chain before starting a new one, so only one highlight
        // animates at a time.
        DOTween.Kill(this);
        // Every other highlight is hidden and only the chosen one is shown; an id outside the
        // array leaves all highlights hidden and then fails inside PulseSkillButton.
        for (int i = 0; i < list_btn_skill.Length; i++)
        {
            if (i == id)
            {
                PulseSkillButton(false, id);
                list_btn_skill[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                list_btn_skill[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        switch (id)
        {
            case 0:
                // Tutorial step: both tutorial buttons return from the overlay to trans_parent,
                // and the upgrade hint is shown 0.25 s later.
                if (NetWorkManager.Instance.isTutorial)
                {
                    list_btn_skill[1].transform.SetParent(trans_parent);
                    list_btn_skill[0].transform.SetParent(trans_parent);
                    Invoke("InvokeShowUpgrade", 0.25f);
                }

                txt_title.text = "Gold";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/gold");
                // Levels are cast to int and multiplied by 2.5 per level for gold; at level 3 this
                // reads "+7.5% -> +10%".
                txt_des_skill.text = "Bonus gold  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_gold * 2.5f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_gold + 1) * 2.5f) + "%</color>";
                // Below 20 the popup offers an upgrade; at 20 the arrow part is dropped and only
                // the current bonus is shown.
                if ((int)NetWorkManager.Instance.level_skilltree_gold < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Bonus gold \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_gold * 2.5f) + "%</color>";
                }
                break;
            case 1:
                if (NetWorkManager.Instance.isTutorial)
                {
                    list_btn_skill[0].transform.SetParent(trans_parent);
                    list_btn_skill[1].transform.SetParent(trans_parent);
                    Invoke("InvokeShowUpgrade", 0.25f);
                }

                txt_title.text = "Archer damage";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/archer damage");
                txt_des_skill.text = "Bonus damage archer  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_archer * 2.5f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_damage_archer + 1) * 2.5f) + "%</color>";
                if ((int)NetWorkManager.Instance.level_skilltree_damage_archer < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Archer damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_archer * 2.5f) + "%</color>";
                }
                break;
            case 2:
                txt_title.text = "Archer speed";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/archer speed");
                txt_des_skill.text = "Archer attack speed  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_as_archer * 2.5f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_as_archer + 1) * 2.5f) + "%</color>";
                if ((int)NetWorkManager.Instance.level_skilltree_as_archer < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Archer attack speed \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_as_archer * 2.5f) + "%</color>";
                }
                break;
            case 3:
                txt_title.text = "Hero speed";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/hero speed");
                // Hero attack speed grows 1% per level, so level 4 reads "+4% -> +5%".
                txt_des_skill.text = "Hero attack speed  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_as_hero * 1f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_as_hero + 1) * 1f) + "%</color>";
                if ((int)NetWorkManager.Instance.level_skilltree_as_hero < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Hero attack speed \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_as_hero * 1f) + "%</color>";
                }
                break;
            case 4:
                txt_title.text = "Exp";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/exp");
                // Exp grows 5% per level: level 2 reads "+10% -> +15%", and level 20 shows
                // "+100%".
                txt_des_skill.text = "Bonus exp \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_exp * 5f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_exp + 1) * 5f) + "%</color>";
                if ((int)NetWorkManager.Instance.level_skilltree_exp < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Bonus exp \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_exp * 5f) + "%</color>";
                }
                break;
            case 5:
                txt_title.text = "Cooldown";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/countdown");
                // Cooldown is shown with a minus sign at 1% per level, e.g. level 6 reads "-6% ->
                // -7%".
                txt_des_skill.text = "Cooldown \n" + color_white + "-" + ((int)NetWorkManager.Instance.level_skilltree_cooldown * 1f) + "%</color>  ->  " + color_green + "-" + (((int)NetWorkManager.Instance.level_skilltree_cooldown + 1) * 1f) + "%</color>";
                if ((int)NetWorkManager.Instance.level_skilltree_cooldown < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Cooldown \n" + color_white + "-" + ((int)NetWorkManager.Instance.level_skilltree_cooldown * 1f) + "%</color>";
                }
                break;
            case 6:
                txt_title.text = "Summoned unit damage";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/summoned unit damage");
                txt_des_skill.text = "Summoned unit damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_unit * 1f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_damage_unit + 1) * 1f) + "%</color>";
                if ((int)NetWorkManager.Instance.level_skilltree_damage_unit < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Summoned unit damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_unit * 1f) + "%</color>";
                }
                break;
            case 7:
                txt_title.text = "Hero damage";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/hero damage");
                txt_des_skill.text = "Hero damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_hero * 1f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_damage_hero + 1) * 1f) + "%</color>";
                if ((int)NetWorkManager.Instance.level_skilltree_damage_hero < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Hero Damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_hero * 1f) + "%</color>";
                }
                break;
            case 8:
                txt_title.text = "Summoned unit duration";
                img_icon.sprite = Resources.Load<Sprite>("IconSkillTree/summoned unit duration");
                // Duration grows 0.25% per level: level 4 reads "+1% -> +1.25%", and the cap of 20
                // shows "+5%".
                txt_des_skill.text = "Summoned unit duration \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_timelife * 0.25f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_timelife + 1) * 0.25f) + "%</color>";
                if ((int)NetWorkManager.Instance.level_skilltree_timelife < 20)
                {
                    btn_upgrade_skill.interactable = true;
                }
                else
                {
                    btn_upgrade_skill.interactable = false;
                    txt_des_skill.text = "Summoned unit duration \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_timelife * 0.25f) + "%</color>";
                }
                break;
        }
    }

    /// <summary>
    /// Each Bonus method follows the same pattern: below 20 it raises the level by one and rewrites
    /// the popup with the new "current -&gt; next" values, or only the current value if the new
    /// level is 20; at 20 it shows the max marker and disables upgrading instead of raising the
    /// level.
    /// </summary>
    private void BonusCooldown()
    {
        if ((int)NetWorkManager.Instance.level_skilltree_cooldown < 20)
        {
            NetWorkManager.Instance.level_skilltree_cooldown++;
            txt_des_skill.text = "Cooldown \n" + color_white + "-" + ((int)NetWorkManager.Instance.level_skilltree_cooldown * 1f) + "%</color>  ->  " + color_green + "-" + (((int)NetWorkManager.Instance.level_skilltree_cooldown + 1) * 1f) + "%</color>";
            // Reaching 20 on this call (e.g. 19 -> 20) means there is no next level to preview, so
            // the text becomes just "-20%".
            if ((int)NetWorkManager.Instance.level_skilltree_cooldown == 20)
            {
                txt_des_skill.text = "Cooldown \n" + color_white + "-" + ((int)NetWorkManager.Instance.level_skilltree_cooldown * 1f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[5].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[5].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Gold upgrade: at level 19 the increment gives 20, and the popup shows only "+50%".
    /// </summary>
    private void BonusGold()
    {
        if ((int)NetWorkManager.Instance.level_skilltree_gold < 20)
        {
            NetWorkManager.Instance.level_skilltree_gold++;
            txt_des_skill.text = "Bonus gold  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_gold * 2.5f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_gold + 1) * 2.5f) + "%</color>";
            if ((int)NetWorkManager.Instance.level_skilltree_gold == 20)
            {
                txt_des_skill.text = "Bonus gold \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_gold * 2.5f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[0].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[0].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Exp upgrade; the popup steps by 5% per level.
    /// </summary>
    private void BonusExp()
    {
        if ((int)NetWorkManager.Instance.level_skilltree_exp < 20)
        {
            NetWorkManager.Instance.level_skilltree_exp++;
            txt_des_skill.text = "Bonus exp \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_exp * 5f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_exp + 1) * 5f) + "%</color>";
            if ((int)NetWorkManager.Instance.level_skilltree_exp == 20)
            {
                txt_des_skill.text = "Bonus exp \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_exp * 5f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[4].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[4].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Archer damage upgrade at 2.5% per level; the maxed text switches its title wording to
    /// "Archer damage".
    /// </summary>
    private void BonusDamageArcher()
    {
        if ((int)NetWorkManager.Instance.level_skilltree_damage_archer < 20)
        {
            NetWorkManager.Instance.level_skilltree_damage_archer++;
            txt_des_skill.text = "Bonus damage archer  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_archer * 2.5f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_damage_archer + 1) * 2.5f) + "%</color>";
            if ((int)NetWorkManager.Instance.level_skilltree_damage_archer == 20)
            {
                txt_des_skill.text = "Archer damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_archer * 2.5f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[1].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[1].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Archer attack speed upgrade at 2.5% per level, up to "+50%" at 20.
    /// </summary>
    private void BonusASArcher()
    {
        if ((int)NetWorkManager.Instance.level_skilltree_as_archer < 20)
        {
            NetWorkManager.Instance.level_skilltree_as_archer++;
            txt_des_skill.text = "Archer attack speed  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_as_archer * 2.5f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_as_archer + 1) * 2.5f) + "%</color>";
            if ((int)NetWorkManager.Instance.level_skilltree_as_archer == 20)
            {
                txt_des_skill.text = "Archer attack speed  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_as_archer * 2.5f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[2].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[2].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Hero damage upgrade at 1% per level; this button is index 7, not 3.
    /// </summary>
    private void BonusDamageHero()
    {
        if ((int)NetWorkManager.Instance.level_skilltree_damage_hero < 20)
        {
            NetWorkManager.Instance.level_skilltree_damage_hero++;
            txt_des_skill.text = "Hero damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_hero * 1f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_damage_hero + 1) * 1f) + "%</color>";
            if ((int)NetWorkManager.Instance.level_skilltree_damage_hero == 20)
            {
                txt_des_skill.text = "Hero damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_hero * 1f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[7].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[7].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Hero attack speed upgrade; index 3 on buttons and labels.
    /// </summary>
    private void BonusSpeedAttackHero()
    {
       
        if ((int)NetWorkManager.Instance.level_skilltree_as_hero < 20)
        {
            NetWorkManager.Instance.level_skilltree_as_hero++;
            txt_des_skill.text = "Hero attack speed  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_as_hero * 1f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_as_hero + 1) * 1f) + "%</color>";
            if ((int)NetWorkManager.Instance.level_skilltree_as_hero == 20)
            {
                txt_des_skill.text = "Hero attack speed  \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_as_hero * 1f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[3].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[3].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Summoned unit damage upgrade at 1% per level, index 6.
    /// </summary>
    private void BonusSummonedDamage()
    {
        if ((int)NetWorkManager.Instance.level_skilltree_damage_unit < 20)
        {
            NetWorkManager.Instance.level_skilltree_damage_unit++;
            txt_des_skill.text = "Summoned unit damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_unit * 1f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_damage_unit + 1) * 1f) + "%</color>";
            if ((int)NetWorkManager.Instance.level_skilltree_damage_unit == 20)
            {
                txt_des_skill.text = "Summoned unit damage \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_damage_unit * 1f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[6].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[6].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Summoned unit duration upgrade at 0.25% per level, index 8.
    /// </summary>
    private void BonusSummonedDuration()
    {
        if ((int)NetWorkManager.Instance.level_skilltree_timelife < 20)
        {
            NetWorkManager.Instance.level_skilltree_timelife++;
            txt_des_skill.text = "Summoned unit duration \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_timelife * 0.25f) + "%</color>  ->  " + color_green + "+" + (((int)NetWorkManager.Instance.level_skilltree_timelife + 1) * 0.25f) + "%</color>";
            if ((int)NetWorkManager.Instance.level_skilltree_timelife == 20)
            {
                txt_des_skill.text = "Summoned unit duration \n" + color_white + "+" + ((int)NetWorkManager.Instance.level_skilltree_timelife * 0.25f) + "%</color>";
            }
        }
        else
        {
            list_btn_skill[8].transform.GetChild(1).gameObject.SetActive(true);
            list_txt_level_skill[8].fontSize = 5;
            btn_upgrade_skill.interactable = false;
        }
    }

    /// <summary>
    /// Sends the full set of nine levels, not the change, to GameSparks as one JSON string under
    /// event key UPGRADE_SKILL_TREE. It must run after the local level increment so the server sees
    /// the new value.
    /// </summary>
    public void EventUpgradeSkillTree()
    {
        JSONObject json = new JSONObject();
        json.AddField("level_gold", (int)NetWorkManager.Instance.level_skilltree_gold);
        json.AddField("level_exp", (int)NetWorkManager.Instance.level_skilltree_exp);
        json.AddField("level_damage_hero", (int)NetWorkManager.Instance.level_skilltree_damage_hero);
        json.AddField("level_damage_archer", (int)NetWorkManager.Instance.level_skilltree_damage_archer);
        json.AddField("level_damage_unit", (int)NetWorkManager.Instance.level_skilltree_damage_unit);
        json.AddField("level_cooldown", (int)NetWorkManager.Instance.level_skilltree_cooldown);
        json.AddField("level_timelife", (int)NetWorkManager.Instance.level_skilltree_timelife);
        json.AddField("level_as_hero", (int)NetWorkManager.Instance.level_skilltree_as_hero);
        json.AddField("level_as_archer", (int)NetWorkManager.Instance.level_skilltree_as_archer);
        // The response is handled asynchronously. On success the server's skill_point replaces the
        // local count, which was already decremented, and the label is refreshed; on error nothing
        // here changes, so the local level and point values stay as updated.
        new LogEventRequest().SetEventKey("UPGRADE_SKILL_TREE").SetEventAttribute("JSON_SKILL_TREE", json.ToString()).Send((response) =>
        {
            if (!response.HasErrors)
            {
                NetWorkManager.Instance.skill_point = response.ScriptData.GetInt("skill_point").Value;
                txt_point_skill.text = NetWorkManager.Instance.skill_point + "";
            }
        });
    }

    /// <summary>
    /// UI handler for the upgrade button; it acts on the skill stored in id_skill, so
    /// Btn_Skill_Click must have run first on this panel.
    /// </summary>
    public void Btn_Upgrade_Skill_Click()
    {
        // With zero points the else branch plays a sound and shows a hint and nothing else
        // changes.
        if ((int)NetWorkManager.Instance.skill_point > 0)
        {
            GameManager.Instance.LogUpgrade_skill_pointEvent(1);
            // The effect is parented to the selected button so it appears on that node, and it
            // removes itself after 1.2 s.
            GameObject obj_up = Instantiate(obj_effect_upgrade_skill, list_btn_skill[id_skill].transform);
            Destroy(obj_up, 1.2f);

            if (NetWorkManager.Instance.isTutorial)
            {
                // Tutorial step: after an upgrade the overlay points at the exit button.
                TowerMain.Instance.Tutorial(new Vector3(-460, -240f, 0), new Vector3(-1f, 1f, 1f), new Vector3(320, -190f, 0), new Vector3(-70f, 250, 0), new Vector3(0, 0, -90), obj_exit, "");
            }

            SoundManager.Instance.PlaySound("Event", "SoundEvent/skill_upgrade");

            // Maps the selected index to its Bonus method; an id outside 0..8 runs none of them
            // but still spends a point below.
            switch (id_skill)
            {
                case 0:
                    BonusGold();
                    break;
                case 1:
                    BonusDamageArcher();
                    break;
                case 2:
                    BonusASArcher();
                    break;
                case 3:
                    BonusSpeedAttackHero();
                    break;
                case 4:
                    BonusExp();
                    break;
                case 5:
                    BonusCooldown();
                    break;
                case 6:
                    BonusSummonedDamage();
                    break;
                case 7:
                    BonusDamageHero();
                    break;
                case 8:
                    BonusSummonedDuration();
                    break;
            }

            // The order matters: the point is spent locally, the levels are sent, then LoadData
            // redraws labels and unlocks using the new level.
            NetWorkManager.Instance.skill_point--;
            EventUpgradeSkillTree();
            LoadData();
            // LoadData leaves btn_upgrade_skill set by its last block, so the state is recomputed
            // here from the selected skill's label.
            if (list_txt_level_skill[id_skill].text == "Max")
            {
                btn_upgrade_skill.interactable = false;
            }
            else
            {
                btn_upgrade_skill.interactable = true;
            }
        }
        else
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/not enough");
            NetWorkManager.Instance.ShowTextHint("Not enough SP. Level up to get more!");
        }
    }

    /// <summary>
    /// Kills this component's pulse tween chain so its callbacks stop touching destroyed buttons.
    /// </summary>
    private void OnDestroy()
    {
        DOTween.Kill(this);
    }

    /// <summary>
    /// Closes the panel. Destroy takes effect at the end of the frame, so the tutorial and popup
    /// code below still runs in this call.
    /// </summary>
    public void Btn_Exit_Table()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        Destroy(gameObject);
        if (NetWorkManager.Instance.isTutorial)
        {
            // Tutorial step: the next hint points at the hero slot, which is moved to the
            // "Tutorial" sorting layer and has its collider enabled so it can be tapped above the
            // overlay.
            TowerMain.Instance.Tutorial(new Vector3(460f, -240f, 0), new Vector3(1, 1f, 1f), new Vector3(60f, -50, 0), new Vector3(-380, 90, 0), new Vector3(0, 0, 180), null, "Tap here to choose another hero");

            TowerMain.Instance.list_slot[0].GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
            TowerMain.Instance.list_slot[0].GetComponent<BoxCollider2D>().enabled = true;
        }

        // Runs on every exit, tutorial or not, after the panel has been queued for destruction.
        GameManager.Instance.SetPopupSkillPoint();
    }
}
