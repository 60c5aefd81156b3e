using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        static TowerMain Tower => TowerMain.Instance;

        /// <summary>The bubble's text of the tutorial overlay ("" when it is hidden), or null when no overlay is up.</summary>
        static string Says()
        {
            var t = Tower.obj_tutorial;
            if (t == null) return null;
            var bubble = t.transform.Find("Bubble");
            return bubble.gameObject.activeSelf ? bubble.GetChild(0).GetComponent<Text>().text : "";
        }

        /// <summary>The name of what the overlay points at (its child 4).</summary>
        static string Target => Tower.obj_tutorial.transform.GetChild(4).name;

        [Fact]
        public void NewPlayerIsGuidedFromTheFirstBattleToTheEnd()
        {
            Play.Home("--new-player");
            Assert.True(NetWorkManager.Instance.isTutorial);
            Assert.Null(Play.Active("DailyRewardController(Clone)"));
            Assert.Equal("Tap here to start", Says());
            Play.Do("click prb_tutorial(Clone)/4", "run 8");
            Assert.StartsWith("When this bar is full", Says());
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Tutorial", Tower.list_slot[1].GetChild(0).GetChild(0).GetComponent<MeshRenderer>().sortingLayerName);
            Play.Do("send Slot1/0 OnMouseDown", "run 0.1");
            Assert.Equal("Tap the enemies to cast skill", Says());
            Assert.True(Tower.obj_tutorial.transform.Find("DragHand").gameObject.activeSelf);
            Play.Do("tap 900 300", "run 40", "tap 640 360", "run 3");
            Assert.Equal(1, (int)Play.Player["data_wave"]);
            Assert.Equal("You can level up your skills here", Says());
            Play.Do("click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal("Choose a skill", Says());
            Play.Do("click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal("Upgrade your skill", Says());
            Play.Do("click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal("Exit", Target);
            Play.Do("click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal(1, (int)Play.Player["skilltree"]["level_gold"]);
            Assert.Equal("Tap here to choose another hero", Says());
            Play.Do("send Slot0 OnMouseDown", "run 1");
            Assert.Equal("Select the mighty Swordsman", Says());
            Assert.Equal("Swordsman", Host.Game.Path("prb_tutorial(Clone)/4").GetComponent<ItemHeroHandler>().txt_name.text);
            Play.Do("click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal("Equip", Target);
            Play.Do("click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal(0, (int)Play.Player["state_hero"][6]["state"]);
            Assert.Equal("Exit", Target);
            Play.Do("click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal("Bring the monsters on!", Says());
            Assert.Equal(1, PlayerPrefs.GetInt("isTutorial"));
            Play.Do("click prb_tutorial(Clone)/4", "run 1");
            Assert.Null(Says());
            Assert.Null(Play.Active("prb_tutorial(Clone)"));
            Assert.Equal(GameManager.Instance.parent_battle, Tower.btn_battle.transform.parent);
            Assert.False(NetWorkManager.Instance.isTutorial);
        }
        [Fact]
        public void AtWave20AGiftLeadsToHeroSkillUpTheKingdomAndTheLibrary()
        {
            Play.Start();
            Play.Player["data_wave"] = 19;
            Play.Player["list_state_mine"][0]["state"] = -1;
            Play.Do("run 10", "send DailyRewardController(Clone) Btn_Exit_Click", "run 1");
            Assert.False(Tower.obj_tokingdom.activeSelf);
            Play.Do("send GameManager NextWave", "run 100", "tap 640 360", "run 3", "click PanelNotMaterial(Clone)/0/1", "run 7");
            Assert.True(Play.Sent("GIFT_WAVE20"));
            Assert.Equal("Tap here to choose a hero", Says());
            Play.Do("send Slot0 OnMouseDown", "run 1", "click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal("SkillUp", Target);
            int level = (int)Play.Player["state_hero"][6]["level_skill_1"];
            Play.Do("click prb_tutorial(Clone)/4", "run 1", "click prb_tutorial(Clone)/4", "run 4");
            Assert.Equal(level + 1, (int)Play.Player["state_hero"][6]["level_skill_1"]);
            Play.Do("click prb_tutorial(Clone)/4", "run 1", "click prb_tutorial(Clone)/4", "run 1");
            Assert.Equal("You can get materials to skill up here", Says());
            Play.Do("click prb_tutorial(Clone)/4", "run 2");
            Assert.Equal("Build Library to collect books", Says());
            Play.Do("send Slot19 OnMouseDown", "run 1", "click prb_tutorial(Clone)/4", "run 2");
            Assert.Equal(0, (int)Play.Player["list_state_mine"][0]["state"]);
            Assert.Equal("You will get 1 random book every hour", Says());
            Play.Do("send Slot19 OnMouseDown", "run 1");
            Assert.Null(Says());
            Assert.Equal(0, (int)GameManager.Instance.check_tutorial);
            Assert.NotNull(Play.Active("Popup_Mining(Clone)"));
        }
    }
}
