using System;
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CastleTests : IDisposable
    {
        /// <summary>Skill-up luck: NextDouble gives the value set.</summary>
        sealed class Luck : System.Random
        {
            readonly double value;
            public Luck(double value) { this.value = value; }
            public override double NextDouble() => value;
        }

        public void Dispose() => GSServer.Random = new System.Random(1);

        /// <summary>On the home screen from the record as changed, the daily reward (which blocks taps on the slots) closed.</summary>
        static void Home(Action<JObject> change = null)
        {
            Play.Start();
            change?.Invoke(Play.Player);
            Play.Do("run 10", "send DailyRewardController(Clone) Btn_Exit_Click", "run 1");
        }

        static TowerMain Tower => TowerMain.Instance;
        static ShopHeroHandler Shop => Tower.ShopListHero.GetComponent<ShopHeroHandler>();
        static DetailHeroHandler Detail => Tower.obj_detail_item.GetComponent<DetailHeroHandler>();
        static JObject State(int id) => (JObject)Play.Player["state_hero"][id];
        static long Money => (long)Play.Player["money"];
        static string Names() => string.Join(",", Shop.grid_hero.GetComponentsInChildren<ItemHeroHandler>().Select(i => i.txt_name.text));
        static string Hint => Play.Active("prb_error(Clone)")?.transform.GetChild(0).GetComponent<Text>().text;

        /// <summary>Taps the shop's list item of that hero.</summary>
        static void Pick(string name)
        {
            int i = Array.IndexOf(Names().Split(','), name);
            Play.Do($"click ShopHeroHandler/0/0/0/{i}", "run 1");
        }

        /// <summary>Taps a button of the hero detail panel.</summary>
        static void Press(GameObject button) => Play.Do("click DetailHeroHandler/" + button.transform.GetSiblingIndex(), "run 1");

        [Fact]
        public void UpgradingTheArcherPaysAndAddsAnArcher()
        {
            Home();
            int level = (int)Play.Player["level_archer"];
            long money = Money, price = (long)Play.Player["price_archer"];
            Play.Do("send TowerMain UpgradeArcher", "run 1");
            Assert.True(Play.Sent("UP_ARCHER"));
            Assert.Equal(level + 1, (int)Play.Player["level_archer"]);
            Assert.Equal(money - price, Money);
            Assert.Equal((level + 1).ToString(), Tower.txt_level_archer.text);
            Assert.Equal(Tower.SubstringNumber(Money), Tower.txt_money.text);
            Assert.Equal(Tower.SubstringNumber((long)Play.Player["price_archer"]) + " $", Tower.txt_upgrade_archer.text);
            Assert.Equal(level + 1, Tower.lsarcher.Count);
            Assert.NotNull(Tower.lsarcher.Last());

            NetWorkManager.Instance.money = 10;
            Play.Do("send TowerMain UpgradeArcher", "run 1");
            Assert.True(Tower.obj_popup_buygold.activeSelf);
            Assert.Equal(level + 1, (int)Play.Player["level_archer"]);
        }

        [Fact]
        public void ArchersFillRowsOfFiveAndPast20TheyHitHarderInANewSkin()
        {
            Home(p => p["level_archer"] = 5);
            Play.Do("send TowerMain UpgradeArcher", "run 1");
            Vector3 first = Tower.archerFrist.transform.position, sixth = Tower.lsarcher[5].transform.position;
            Assert.Equal(first.x, sixth.x, 3);
            Assert.Equal(first.y - 0.7f, sixth.y, 3);
            Assert.Equal(4f, (float)Tower.damage_archer);

            Home(p => p["level_archer"] = 20);
            Play.Do("send TowerMain UpgradeArcher", "run 1");
            Assert.Equal(21, (int)Play.Player["level_archer"]);
            Assert.Equal(20, Tower.lsarcher.Count);
            Assert.Equal(4.1f, (float)Tower.damage_archer, 3);
            Assert.Equal("4.1", Tower.txt_damage_archer.text);
            Assert.Equal("level_2", Tower.lsarcher[0].GetComponent<SkeletonAnimator>().skeleton.Skin.Name);
        }

        [Fact]
        public void UpgradingTheCastleRaisesHpManaAndOpensSlots()
        {
            Home(p => p["level_castle"] = 12);
            long money = Money, price = (long)Play.Player["price_castle"];
            Assert.False(Tower.list_slot[5].gameObject.activeSelf);
            Play.Do("send TowerMain UpgradeCastle", "run 1");
            Assert.True(Play.Sent("UP_CASTLE"));
            Assert.Equal(13, (int)Play.Player["level_castle"]);
            Assert.Equal(money - price, Money);
            Assert.Equal("13", Tower.txt_level_castle.text);
            Assert.Equal(200 + 12 * 50, (float)Tower.hp);
            Assert.Equal(100 + 12 * 10, (float)Tower.mana);
            Assert.True(Tower.list_slot[5].gameObject.activeSelf);
        }

        [Fact]
        public void UpgradesTheRecordCannotPayAreRefusedAndChangeNothing()
        {
            Home();
            Play.Player["money"] = 0;
            int archers = Tower.lsarcher.Count;
            Play.Do("send TowerMain UpgradeArcher", "send TowerMain UpgradeCastle", "run 1");
            Assert.True(Play.Sent("UP_ARCHER") && Play.Sent("UP_CASTLE"));
            Assert.Equal(archers, Tower.lsarcher.Count);
            Assert.Equal(10, (int)Play.Player["level_castle"]);
            Assert.Equal("10", Tower.txt_level_castle.text);
            Assert.Equal(0, Money);
        }

        [Fact]
        public void TheSkillTreeSpendsPointsOnLevels()
        {
            Home();
            Play.Do("send TowerMain Btn_Table_Skill_Click", "run 1",
                "send SkilController(Clone) Btn_Skill_Click 4", "send SkilController(Clone) Btn_Upgrade_Skill_Click", "send SkilController(Clone) Btn_Upgrade_Skill_Click", "run 1");
            var tree = Play.Active("SkilController(Clone)").GetComponent<SkilController>();
            Assert.True(Play.Sent("UPGRADE_SKILL_TREE"));
            Assert.Equal(2, (int)Play.Player["skilltree"]["level_exp"]);
            Assert.Equal(0, (int)Play.Player["skill_point"]);
            Assert.Equal("0", tree.txt_point_skill.text);
            Assert.Equal("2", tree.list_txt_level_skill[4].text);
            Assert.Equal("Exp", tree.txt_title.text);

            Play.Do("send SkilController(Clone) Btn_Upgrade_Skill_Click", "run 0.5");
            Assert.Equal("Not enough SP. Level up to get more!", Hint);
            Assert.Equal(2, (int)Play.Player["skilltree"]["level_exp"]);

            // tapped again, the skill's mark pulses once: down to half in a quarter second
            Play.Do("send SkilController(Clone) Btn_Skill_Click 4", "run 0.24");
            Assert.Equal(0.5f, tree.list_btn_skill[4].transform.GetChild(0).GetComponent<Image>().color.a, 2);
            Play.Do("send SkilController(Clone) Btn_Exit_Table");
            var badge = GameManager.Instance.obj_skill_point.GetComponent<Image>();
            Color flash = badge.color;
            Play.Do("run 1");
            Assert.Equal(flash, badge.color);
        }

        [Fact]
        public void SkillsUnlockFromTheSkillsBeforeThemAndStopAt20()
        {
            Home(p =>
            {
                foreach (var level in ((JObject)p["skilltree"]).Properties()) level.Value = 0;
                p["skilltree"]["level_gold"] = 20;
                p["skilltree"]["level_as_hero"] = 1;
                p["skilltree"]["level_damage_hero"] = 1;
                p["skilltree"]["level_cooldown"] = 1;
            });
            Play.Do("send TowerMain Btn_Table_Skill_Click", "run 1");
            var tree = Play.Active("SkilController(Clone)").GetComponent<SkilController>();
            // gold opens exp; exp opens hero speed and cooldown; archer damage opens archer speed, which opens
            // hero damage; hero speed and damage open unit damage; cooldown and unit damage open duration
            Assert.Equal("TTFFTFTFF", string.Concat(tree.list_btn_skill.Select(b => b.interactable ? "T" : "F")));
            Assert.Equal("Max", tree.list_txt_level_skill[0].text);
            Assert.True(tree.list_btn_skill[0].transform.GetChild(1).gameObject.activeSelf);
        }

        [Fact]
        public void SlotsOpenTheHeroOrTowerShop()
        {
            Home();
            var heroes = Play.Player["hero"].Where(h => (int)h["type"] == 1).Select(h => (string)h["name"]);
            var towers = Play.Player["hero"].Where(h => (int)h["type"] == 2).Select(h => (string)h["name"]);
            Play.Do("send Slot4 OnMouseDown", "run 1");
            Assert.True(Shop.gameObject.activeSelf);
            Assert.Equal("HEROES", Shop.txt_title.text);
            Assert.Equal(heroes.OrderBy(n => n), Names().Split(',').OrderBy(n => n));
            Play.Do("send ShopHeroHandler ExitShop", "send Slot13 OnMouseDown", "run 1");
            Assert.Equal("TOWERS", Shop.txt_title.text);
            Assert.Equal(towers.OrderBy(n => n), Names().Split(',').OrderBy(n => n));
            Play.Do("send ShopHeroHandler ExitShop", "run 1");
            Assert.False(Shop.gameObject.activeSelf);
            Assert.False(Tower.isActivedShop);
        }

        [Fact]
        public void BuyingAHeroPaysAndPlacesItOnTheSlot()
        {
            Home();
            long money = Money;
            Play.Do("send Slot4 OnMouseDown", "run 1");
            Pick("Elf");
            Assert.True(Detail.obj_buy.activeSelf);
            Press(Detail.obj_buy);
            Assert.True(Play.Sent("BUY_SHOP") && Play.Sent("EditHero"));
            Assert.Equal(money - 8000, Money);
            Assert.Equal(4, (int)State(5)["state"]);
            var elf = Tower.list_slot[4].GetChild(0).GetComponent<Hero>();
            Assert.Equal(5, (int)elf.id);
            Assert.True(elf.isActiveAndEnabled);
            Assert.True(Detail.obj_takeoff.activeSelf && !Detail.obj_buy.activeSelf);

            NetWorkManager.Instance.money = 100;
            Pick("Bandit");
            Press(Detail.obj_buy);
            Assert.True(Tower.obj_popup_buygold.activeSelf);
            Assert.Equal(-2, (int)State(3)["state"]);
            Assert.Single(GSServer.Events, e => e == "BUY_SHOP");

            // the bought hero fights: its skill summons its soldiers in the wave
            Play.Do("send ShopHeroHandler ExitShop", "send GameManager NextWave", "run 16", "send Elf(Clone) OnMouseDown", "run 2");
            Assert.Equal(3, elf.soliderHero.Count(s => s.activeInHierarchy));
        }

        [Fact]
        public void HeroesAreUpgradedTakenOffAndEquipped()
        {
            Home();
            long money = Money;
            Play.Do("send Slot1 OnMouseDown", "run 1");
            Pick("Ice Wizard");
            Press(Detail.obj_upgrade);
            Assert.True(Play.Sent("UP_DAM_HERO"));
            Assert.Equal(4, (int)State(4)["level"]);
            Assert.Equal(money - 6000, Money);
            Assert.Equal("Lv: 4", Detail.txt_level.text);
            Assert.Equal("8,000 $", Detail.txt_upgrade.text);

            Press(Detail.obj_takeoff);
            Assert.Equal(0, Tower.list_slot[1].childCount);
            Assert.Equal(-1, (int)State(4)["state"]);

            Pick("Sniper");
            Press(Detail.obj_equid);
            Assert.Equal(1, (int)Tower.list_slot[1].GetChild(0).GetComponent<Hero>().id);
            Assert.Equal(1, (int)State(1)["state"]);
        }

        [Fact]
        public void HeroSkillUpShowsSuccessOrFailureAndNeedsAMaterial()
        {
            Home();
            long money = Money;
            Play.Do("send Slot1 OnMouseDown", "run 1");
            Pick("Ice Wizard");
            GSServer.Random = new Luck(0);
            Press(Detail.obj_skill_up);
            Play.Do("send UpgradeSkillHandler(Clone) Btn_SkillUp_Click", "run 1");
            Assert.True(Play.Sent("UPGRADE_SKILL"));
            Assert.Equal("success", Play.Active("Effect_Upgrade(Clone)").GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name);
            Assert.Equal(money - 10000, Money);
            Play.Do("run 3");
            Assert.Equal(2, (int)State(4)["level_skill_1"]);
            var panel = Play.Active("UpgradeSkillHandler(Clone)").GetComponent<UpgradeSkillHandler>();
            Assert.Equal("LV 2", panel.txt_level_curr.text);
            Assert.Equal("2", Detail.txt_level_skill.text);

            GSServer.Random = new Luck(0.99);
            Play.Do("send UpgradeSkillHandler(Clone) Btn_SkillUp_Click", "run 1");
            Assert.Equal("failed", Play.Active("Effect_Upgrade(Clone)").GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name);
            Play.Do("run 3");
            Assert.Equal(2, (int)State(4)["level_skill_1"]);
            Assert.Equal("0/1", panel.txt_material.text);

            Play.Do("send UpgradeSkillHandler(Clone) Btn_SkillUp_Click", "run 0.5");
            Assert.Equal("Not enough materials", Hint);
            Assert.Equal(2, GSServer.Events.Count(e => e == "UPGRADE_SKILL"));
        }

        [Fact]
        public void SkillUpCostsRiseWithTheLevelAndTheRecordMustPay()
        {
            Home(p => { p["state_hero"][4]["level_skill_1"] = 4; p["hero"][4]["stat_cooldown"] = 1; });
            Play.Do("send Slot1 OnMouseDown", "run 1");
            Pick("Ice Wizard");
            Press(Detail.obj_skill_up);
            var panel = Play.Active("UpgradeSkillHandler(Clone)").GetComponent<UpgradeSkillHandler>();
            Assert.Equal("25,000 $", panel.txt_price_upgrade.text);
            Assert.Equal("150/10", panel.txt_gem.text);
            Assert.Equal(("8", "7"), (panel.old_txt_cooldown.text, panel.txt_cooldown.text));

            Play.Player["gem"] = 9;
            Play.Do("send UpgradeSkillHandler(Clone) Btn_SkillUp_Click", "run 1");
            Assert.True(Play.Sent("UPGRADE_SKILL"));
            Assert.Equal(4, (int)State(4)["level_skill_1"]);
            Assert.Equal(2, (int)Play.Player["list_material"]["book"][0]["ancient"]);
            Assert.Equal(9, (int)Play.Player["gem"]);
            Assert.True(panel.btn_skillup.interactable);
            Play.Do("send UpgradeSkillHandler(Clone) Btn_Exit_Click", "run 1");
            Assert.Null(Play.Active("UpgradeSkillHandler(Clone)"));
        }
    }
}
