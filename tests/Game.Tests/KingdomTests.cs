using System;
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class KingdomTests
    {
        static NetWorkManager Net => NetWorkManager.Instance;

        /// <summary>On the home screen with the record as edited, the start's daily reward closed.</summary>
        static void Home(Action<JObject> edit = null)
        {
            Play.Start();
            edit?.Invoke(Play.Player);
            Play.Do("run 10", "send DailyRewardController(Clone) Btn_Exit_Click", "run 1");
        }

        static int Books => Net.ancient_book_1 + Net.archery_book_1 + Net.control_book_1 + Net.guardian_book_1 + Net.sealed_book_1;
        static string Text(string path) => Host.Game.Path(path).GetComponent<Text>().text;

        [Fact]
        public void KingdomViewMovesTheCameraAndBack()
        {
            Home();
            Play.Do("click ToKingdom", "run 1");
            Assert.Equal(-17.77f, Camera.main.transform.position.x, 2);
            Assert.Equal("TO FRONTIER", Text("ToKingdom/0"));
            Assert.Equal("Kingdom", SoundManager.Instance.audioSourceMusic.clip.name);
            Play.Do("click ToKingdom", "run 1");
            Assert.Equal(0f, Camera.main.transform.position.x, 2);
            Assert.Equal("TO KINGDOM", Text("ToKingdom/0"));
        }

        [Fact]
        public void BuildingAMineSpendsGemsAndRaisesTheBuilding()
        {
            Home();
            Play.Do("send Slot20 OnMouseDown", "run 1");
            Assert.Equal("Do you want to create Ore Mine?", Text("MineHandler(Clone)/0"));
            Play.Do("click MineHandler(Clone)/3", "click MineHandler(Clone)/3", "run 2");
            Assert.True(Play.Sent("BUY_SHOP") && Play.Sent("BUY_MINE"));
            Assert.Equal(130, (int)Play.Player["gem"]);
            Assert.Equal("130", TowerMain.Instance.txt_gem.text);
            Assert.Equal(1, (int)Play.Player["list_state_mine"][1]["state"]);
            Assert.NotNull(TowerMain.Instance.list_slot[20].Find("Ore Mine(Clone)"));
            Assert.Null(Play.Active("ShopMineController(Clone)"));
            Play.Do("click ToKingdom", "run 1");
            Assert.NotNull(Play.Active("Miner(Clone)"));
        }

        [Fact]
        public void BuyingAMineOrASlotWithTooFewGemsOpensTheBuyGemPopup()
        {
            Home(p => p["gem"] = 5);
            Play.Do("send Slot20 OnMouseDown", "run 1", "click MineHandler(Clone)/3", "run 2");
            Assert.NotNull(Play.Active("popup_buy_gem"));
            Play.Do("click popup_buy_gem/2", "send ShopMineController(Clone) Btn_Exit_Click", "run 1");
            Assert.Null(Play.Active("popup_buy_gem"));
            Play.Do("send Slot19 OnMouseDown", "run 1", "click Popup_Mining(Clone)/0/3/1", "run 1", "click Buy_Slot_Mine(Clone)/0/1", "run 2");
            Assert.NotNull(Play.Active("popup_buy_gem"));
            Assert.False(Play.Sent("BUY_SHOP") || Play.Sent("BUY_MINE") || Play.Sent("BUY_SLOT_MINE"));
            Assert.Equal(5, (int)Play.Player["gem"]);
        }

        [Fact]
        public void MiningAddsAMaterialAndCollectingRaisesTheMaterials()
        {
            Home();
            Assert.InRange((float)Net.timeBook, 40f, 60f);
            Play.Do("run 60");
            Assert.Equal(1, GSServer.Events.Count(e => e == "MINING"));
            Assert.Equal(2, (int)Net.countBook);
            Assert.InRange((float)Net.timeBook, 3500f, 3600f);
            int books = Books;
            Play.Do("send Slot19 OnMouseDown", "run 1");
            Assert.Equal("Next book", Text("Popup_Mining(Clone)/0/0"));
            Assert.Equal(2, Host.Game.Path("Popup_Mining(Clone)/0/2").childCount);
            Play.Do("click Popup_Mining(Clone)/0/4", "run 2");
            Assert.True(Play.Sent("COLLECT_MINE"));
            Assert.Equal(books + 2, Books);
            Assert.Equal(0, (int)Net.countBook);
            Assert.Equal(0, (int)Play.Player["count_mat_book"]);
        }

        [Fact]
        public void AFullMineStopsItsTimerUntilCollected()
        {
            Home(p => { p["count_mat_book"] = 2; p["list_rand_book"] = new JArray(0, 1); p["total_time_book"] = 3595000; });
            Play.Do("run 10");
            Assert.Equal(3, (int)Net.countBook);
            Assert.True(TowerMain.Instance.isFullBook);
            Assert.True(TowerMain.Instance.obj_tokingdom.transform.GetChild(1).gameObject.activeSelf);
            Play.Do("run 5", "send Slot19 OnMouseDown", "run 1");
            Assert.Equal(1, GSServer.Events.Count(e => e == "MINING"));
            Assert.Equal("00:00", Text("Popup_Mining(Clone)/0/1"));
            int books = Books;
            Play.Do("click Popup_Mining(Clone)/0/4", "run 2");
            Assert.Equal(books + 3, Books);
            Assert.False(TowerMain.Instance.isFullBook);
            Assert.InRange((float)Net.timeBook, 3590f, 3600f);
        }

        [Fact]
        public void AnOpenOreMinePopupKeepsItsTimerWhenAMaterialIsFound()
        {
            Home(p => { p["list_state_mine"][1]["state"] = 1; p["maxOre"] = 3; p["count_mat_ore"] = 1; p["list_rand_ore"] = new JArray(5); p["total_time_ore"] = 3580000; });
            Play.Do("send Slot20 OnMouseDown", "run 1");
            Assert.Equal(1, (int)Net.countOre);
            Play.Do("run 12");
            Assert.Equal(2, (int)Net.countOre);
            Assert.Equal(2, Host.Game.Path("Popup_Mining(Clone)/0/2").childCount);
            Assert.StartsWith("59:5", Text("Popup_Mining(Clone)/0/1"));
        }

        [Fact]
        public void BuyingAMineSlotUnlocksOneMore()
        {
            Home();
            Play.Do("send Slot19 OnMouseDown", "run 1");
            Assert.False(Host.Game.Path("Popup_Mining(Clone)/0/3/0").GetComponent<Button>().interactable);
            Play.Do("click Popup_Mining(Clone)/0/3/1", "run 1");
            Assert.Equal("Do you want to unlock one more slot for Library?", Text("Buy_Slot_Mine(Clone)/0/0"));
            Play.Do("click Buy_Slot_Mine(Clone)/0/1", "run 2");
            Assert.True(Play.Sent("BUY_SLOT_MINE"));
            Assert.Equal(4, (int)Play.Player["maxBook"]);
            Assert.Equal(4, (int)Net.maxBook);
            Assert.Equal(140, (int)Play.Player["gem"]);
            Assert.Null(Play.Active("Buy_Slot_Mine(Clone)"));
            Assert.False(Host.Game.Path("Popup_Mining(Clone)/0/3/1").gameObject.activeSelf);
            Assert.True(Host.Game.Path("Popup_Mining(Clone)/0/3/0").GetComponent<Button>().interactable);
        }

        [Fact]
        public void AddMatAddsOneOfEachMaterial()
        {
            Home();
            Play.Do("send TowerMain AddMat", "run 1");
            Assert.True(Play.Sent("AddMaterial"));
            Assert.Equal(3, (int)Net.ancient_book_1);
            Assert.Equal(2, (int)Net.topaz_ore_1);
            Assert.Equal(3, (int)Play.Player["list_material"]["book"][0]["ancient"]);
        }

        [Fact]
        public void InventoryShowsWhatIsOwnedAndChangesTheBackground()
        {
            Home();
            Play.Do("send TowerMain Btn_Inventory_Click", "run 1");
            Assert.Equal(7, Host.Game.Path("InventoryHandler(Clone)/0/2").childCount);
            Play.Do("click InventoryHandler(Clone)/0/1", "run 1", "click InventoryHandler(Clone)/0/2/1", "run 1");
            Assert.Equal("Desert", Text("Detail/0"));
            Assert.Equal("Change", Text("Detail/3/0"));
            Play.Do("click Detail/3", "run 1");
            Assert.True(Play.Sent("SET_BG"));
            Assert.Equal("Desert", (string)Play.Player["nameCurrentBG"]);
            Assert.Equal("Desert_1", TowerMain.Instance.BG1.sprite.name);
        }

        [Fact]
        public void InventoryOpensOnTheBackgroundsWithoutMaterialsAndNotAtAllWhenEmpty()
        {
            Action<JObject> noMaterials = p => { p["list_material"] = GSServer.Record["new_player"]["list_material"].DeepClone(); p["hyperloop"] = 0; };
            Home(noMaterials);
            Play.Do("send TowerMain Btn_Inventory_Click", "run 1");
            Assert.False(Host.Game.Path("InventoryHandler(Clone)/0/0").gameObject.activeSelf);
            Assert.Equal(2, Host.Game.Path("InventoryHandler(Clone)/0/2").childCount);
            Home(p => { noMaterials(p); p["numberbackground"] = 0; });
            Play.Do("send TowerMain Btn_Inventory_Click", "run 1");
            Assert.Null(Play.Active("InventoryHandler(Clone)"));
            Assert.Equal("Inventory is empty!", Text("prb_error(Clone)/0"));
        }

        [Fact]
        public void LeaderboardShowsTheServersTabsAndRowsWithTheOwnRowMarked()
        {
            Home();
            Play.Do("send TowerMain Btn_Leaderboard_Click", "run 1");
            Assert.True(new[] { "TabWave", "TabLevel", "TabFammer", "TabGoldIap", "TabGemIap" }.All(t => Play.Active(t) != null));
            var rows = Play.Active("Scroller").GetComponentsInChildren<LeaderboardHandler>();
            Assert.Equal(12, rows.Length);
            Assert.Equal(("1", "User100100", "Wave\n180"), (rows[0].txt_id.text, rows[0].txt_name.text, rows[0].txt_wave.text));
            Play.Do("click TabWave", "run 1");
            rows = Play.Active("Scroller").GetComponentsInChildren<LeaderboardHandler>();
            Assert.Equal(new[] { "7" }, rows.Where(r => r.obj_highlight.activeSelf).Select(r => r.txt_id.text));
            Play.Do("click TabGemIap", "run 1");
            Assert.Null(Play.Active("LeaderboardController(Clone)"));
            Assert.Equal("No event available now.", Text("prb_error(Clone)/0"));
        }

        [Fact]
        public void LeaderboardRowsShowRankIconsNamesAndEachTopsLabel()
        {
            Home();
            Play.Do("send TowerMain Btn_Leaderboard_Click", "run 1");
            var rows = Play.Active("Scroller").GetComponentsInChildren<LeaderboardHandler>();
            Assert.Equal(new[] { "rank1", "rank2", "rank3", "rank10" }, rows.Take(4).Select(r => r.icon_rank.sprite.name));
            Assert.Equal("Ranger", rows[1].txt_name.text);
            foreach (var (tab, label) in new[] { ("TabLevel", "Level(s)\n52"), ("TabFammer", "Gold(s)\n9,8 M"), ("TabGoldIap", "Gold(s)\n120") })
            {
                Play.Do("click " + tab, "run 1");
                Assert.Equal(label, Play.Active("Scroller").GetComponentInChildren<LeaderboardHandler>().txt_wave.text);
            }
        }

        [Fact]
        public void PvPShowsTheLeagueAndItsList()
        {
            Home();
            Play.Do("send TowerMain Btn_PvP_Click", "run 1");
            Assert.True(Play.Sent("leagueInfo"));
            Assert.Equal(("Corporal", "1,250", "57"), (Text("PvPHandler(Clone)/0/2"), Text("PvPHandler(Clone)/0/4"), Text("PvPHandler(Clone)/0/5")));
            Assert.Equal("Current league end in 3 days 0 hrs", Text("PvPHandler(Clone)/0/9"));
            Assert.Equal("3", Play.Active("PvPHandler(Clone)").GetComponent<PvPHandler>().img_rank.sprite.name);
            Play.Do("click PvPHandler(Clone)/0/12", "run 1");
            var leagues = Host.Game.Path("InfoLeagueHandler(Clone)/0/0");
            Assert.Equal(16, leagues.childCount);
            Assert.Equal("Corporal", leagues.GetChild(12).GetComponent<Text>().text);
            Assert.True(leagues.GetChild(12).GetChild(0).gameObject.activeSelf);
            Assert.Equal("3", leagues.GetChild(12).GetChild(0).GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void SettingsSlidersSetTheVolumes()
        {
            Home();
            Play.Do("send SoundManager Btn_Setting_Click", "run 1", "send SoundVolume Slide 0.4", "send MusicVolume Slide 0.25");
            var sound = SoundManager.Instance;
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("VolumeSound"));
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("VolumeMusic"));
            Assert.Equal(0.25f, sound.audioSourceMusic.volume);
            Assert.Equal(0.4f, sound.GetSound("Event").audio.volume);
            Assert.Equal(0.4f, sound.sound.value);
            Play.Do("click Close", "run 1");
            Assert.False(TowerMain.Instance.panelSetting.activeSelf);
        }

        [Fact]
        public void ResetAllResetsTheAccountAndQuits()
        {
            Home();
            Play.Do("send SoundManager Btn_Setting_Click", "run 1", "click Reset", "run 1");
            Assert.True(Play.Sent("RESET_DATA"));
            Assert.Equal(0, (int)Play.Player["data_wave"]);
            Assert.True(Host.Game.Over);
        }

        [Fact]
        public void DailyRewardNamesTheAutoWaves()
        {
            Play.Home();
            Assert.Equal("5 Auto Waves", Play.Active("DailyRewardController(Clone)").GetComponentsInChildren<ItemRewardController>()[2].txt_value.text);
        }
    }
}
