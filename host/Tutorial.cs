// The new player's tutorial: its overlay (TowerMain.prb_tutorial), the home menu's buttons that it
// re-parents (the battle button, the skill tree button), the mana bar that a hero's step lifts, and
// the sorting layers it moves things to ("Tutorial" over the overlay, "Character" back under it).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void BuildTutorial()
        {
            var tower = Object.FindObjectOfType<TowerMain>();
            var game = Object.FindObjectOfType<GameManager>();
            var canvas = tower.main_canvas;
            RegisterTutorial();
            tower.prb_tutorial = Done(TutorialPrefab());
            // the home menu: child 1 the battle button's place, child 2 the skill tree button's; the
            // kingdom hides both
            tower.UI_Menu = Obj("UI_Menu", canvas);
            Obj("Info", tower.UI_Menu.transform);
            game.parent_battle = Obj("Battle", tower.UI_Menu.transform).transform;
            tower.btn_battle = ButtonObj("btn_battle", game.parent_battle, game.NextWave);
            game.parent_skilltree = Obj("SkillTree", tower.UI_Menu.transform).transform;
            game.trans_skilltree = ButtonObj("trans_skilltree", game.parent_skilltree, tower.Btn_Table_Skill_Click);
            // the tutorial points at the detail panel's child 4 for a new player's owned hero: the equip button
            tower.obj_detail_item.GetComponent<DetailHeroHandler>().obj_equid.transform.SetSiblingIndex(4);
            // the way to the kingdom shows from wave 20 (TowerMain's start, the wave-20 gift)
            tower.obj_tokingdom.SetActive(false);
            foreach (var slot in tower.list_slot) slot.GetComponent<SpriteRenderer>().sortingLayerName = "Character";
        }

        /// <summary>Each hero's mana bar (child 1) gets its fill (child 0), which the tutorial lifts over
        /// the overlay; the hero's renderers stand on the "Character" layer.</summary>
        static void RegisterTutorial()
        {
            foreach (var name in HeroNames)
            {
                var hero = Resources.Load<GameObject>("Heros/" + name).transform;
                hero.GetChild(0).GetComponent<MeshRenderer>().sortingLayerName = "Character";
                var mana = hero.GetChild(1);
                mana.GetComponent<SpriteRenderer>().sortingLayerName = "Character";
                if (mana.childCount == 0) Child(mana.gameObject, "Fill", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sortingLayerName = "Character";
            }
        }

        /// <summary>The overlay: child 0 the guide, child 1 the speech bubble (child 0 its text), child 2
        /// the pointing hand, child 3 the hand that shows a drag (hidden); what a step points at is
        /// re-parented after them (child 4).</summary>
        static GameObject TutorialPrefab()
        {
            var t = Prefab("prb_tutorial", typeof(Canvas), typeof(Image));
            var c = t.GetComponent<Canvas>();
            c.overrideSorting = true;
            c.sortingLayerName = "Tutorial";
            Child(t, "Guide", typeof(Image));
            Child(Child(t, "Bubble", typeof(Image)), "Text", typeof(Text));
            Child(t, "Hand", typeof(Image));
            Child(t, "DragHand", typeof(Image)).SetActive(false);
            return t;
        }
    }
}
