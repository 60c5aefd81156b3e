// The castle and heroes of the "MainGame" scene: the skill tree (TowerMain.prb_tab_skill) and the hero
// skill-up panel (DetailHeroHandler.prb_skill_up). The slots, the archers, the hero shop, its detail
// panel and the hero prefabs are in MainGame.cs.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static GameObject castleSkillTree, castleSkillUp;

        static partial void RegisterCastle()
        {
            castleSkillTree = Done(SkillTreePrefab());
            castleSkillUp = Done(SkillUpPrefab());
        }

        static partial void BuildCastle()
        {
            var tower = Object.FindObjectOfType<TowerMain>();
            tower.prb_tab_skill = castleSkillTree;
            var detail = tower.obj_detail_item.GetComponent<DetailHeroHandler>();
            detail.prb_skill_up = castleSkillUp;
            tower.skill_up = detail.obj_skill_up.transform;
            // a shop item's tick shows only on the heroes placed on a slot
            tower.ShopListHero.GetComponent<ShopHeroHandler>().item_hero.GetComponent<ItemHeroHandler>().obj_check.SetActive(false);
        }

        /// <summary>The skill tree: nine skill buttons (child 0 marks the chosen one, child 1 the maximum,
        /// child 2 the level; all but the first two locked), the links between them, the points, and the
        /// info panel with the upgrade button.</summary>
        static GameObject SkillTreePrefab()
        {
            var tree = Prefab("SkilController", typeof(SkilController), typeof(Canvas)).GetComponent<SkilController>();
            tree.obj_tabbar = Child(tree.gameObject, "Panel", typeof(Image));
            tree.obj_tabbar.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            var skills = Child(tree.obj_tabbar, "Skills");
            tree.trans_parent = skills.transform;
            tree.list_btn_skill = new Button[9];
            tree.list_txt_level_skill = new Text[9];
            tree.list_connect_On = new GameObject[9];
            tree.list_connect_Off = new GameObject[9];
            var links = Child(tree.obj_tabbar, "Links");
            for (int i = 0; i < 9; i++)
            {
                var b = Child(skills, "Skill" + i, typeof(Image), typeof(Button));
                tree.list_btn_skill[i] = b.GetComponent<Button>();
                Wire(b, tree, "Btn_Skill_Click", i);
                tree.list_btn_skill[i].interactable = i < 2;
                Child(b, "Select", typeof(Image)).SetActive(false);
                Child(b, "Max", typeof(Image)).SetActive(false);
                tree.list_txt_level_skill[i] = Text(b, "Level");
                tree.list_connect_On[i] = Child(links, "On" + i, typeof(Image));
                tree.list_connect_On[i].SetActive(false);
                tree.list_connect_Off[i] = Child(links, "Off" + i, typeof(Image));
            }
            tree.txt_point_skill = Text(tree.obj_tabbar, "Points");
            tree.obj_exit = Tap(tree.obj_tabbar, "Exit", tree, "Btn_Exit_Table");
            tree.obj_popup_info = Child(tree.gameObject, "Info", typeof(Image));
            tree.txt_title = Text(tree.obj_popup_info, "Title");
            tree.img_icon = Image(tree.obj_popup_info, "Icon");
            tree.obj_des = Child(tree.obj_popup_info, "Description", typeof(Text));
            tree.txt_des_skill = tree.obj_des.GetComponent<Text>();
            tree.obj_upgrade = Tap(tree.obj_popup_info, "Upgrade", tree, "Btn_Upgrade_Skill_Click");
            tree.btn_upgrade_skill = tree.obj_upgrade.GetComponent<Button>();
            tree.obj_popup_info.SetActive(false);
            return tree.gameObject;
        }

        /// <summary>The skill-up panel: child 0 of its panel is the exit; the skill's present and next
        /// values, the gems and the material it takes, and the skill-up button with the gold price.</summary>
        static GameObject SkillUpPrefab()
        {
            var up = Prefab("UpgradeSkillHandler", typeof(UpgradeSkillHandler), typeof(Canvas)).GetComponent<UpgradeSkillHandler>();
            var panel = Child(up.gameObject, "Panel", typeof(Image));
            Tap(panel, "Exit", up, "Btn_Exit_Click");
            up.txt_name = Text(panel, "Name");
            up.txt_name_skill = Text(panel, "SkillName");
            up.txt_name_stat = Text(panel, "Stat");
            up.img_skill = Image(panel, "Icon");
            up.obj_current = Child(panel, "Current");
            up.txt_level_curr = Text(up.obj_current, "Level");
            up.old_txt_mana = Text(up.obj_current, "Mana");
            up.old_txt_cooldown = Text(up.obj_current, "Cooldown");
            up.old_txt_stat = Text(up.obj_current, "Stat");
            up.arrow = Child(panel, "Arrow", typeof(Image));
            up.obj_new = Child(panel, "Next");
            up.txt_level_new = Text(up.obj_new, "Level");
            up.txt_mana = Text(up.obj_new, "Mana");
            up.txt_cooldown = Text(up.obj_new, "Cooldown");
            up.txt_stat = Text(up.obj_new, "Stat");
            up.gem = Child(panel, "Gem", typeof(Image));
            up.txt_gem = Text(up.gem, "Text");
            up.material = Child(panel, "Material");
            up.img_material = Image(up.material, "Icon");
            up.txt_material = Text(panel, "MaterialCount");
            up.btn_skillup = Tap(panel, "SkillUp", up, "Btn_SkillUp_Click").GetComponent<Button>();
            up.txt_price_upgrade = Text(up.btn_skillup.gameObject, "Price");
            return up.gameObject;
        }
    }
}
