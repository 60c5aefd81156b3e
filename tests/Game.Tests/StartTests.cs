using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesTheHomeScreenWithTheRecordsValues()
        {
            Play.Home();
            var tower = TowerMain.Instance;
            Assert.Null(Play.Active("ObjLoading(Clone)"));
            Assert.Equal(tower.SubstringNumber((long)Play.Player["money"]), tower.txt_money.text);
            Assert.Equal(tower.SubstringNumber((int)Play.Player["gem"]), tower.txt_gem.text);
            Assert.Equal("UID: " + (int)Play.Player["id_player"], tower.txt_uid.text);
            Assert.Equal("Wave : " + (int)Play.Player["data_wave"], GameManager.Instance.numberwave.text);
            Assert.Contains(((int)Play.Player["data_level"]).ToString(), tower.txt_level.text);
            int levelCastle = (int)Play.Player["level_castle"];
            Assert.Equal(200 + (levelCastle - 1) * 50, (float)tower.hp);
            Assert.Equal(100 + (levelCastle - 1) * 10, (float)tower.mana);
            Assert.Equal((int)Play.Player["level_archer"], tower.lsarcher.Count);
            var states = Play.Player["state_hero"].ToList();
            var names = Play.Player["hero"].Select(h => (string)h["name"]).ToList();
            for (int i = 0; i < states.Count; i++)
            {
                int slot = (int)states[i]["state"];
                if (slot >= 0)
                    Assert.NotNull(tower.list_slot[slot].Find(names[i] + "(Clone)"));
            }
        }

        [Fact]
        public void TheRetryAfterTheSessionEndsLoadsTheListsOnce()
        {
            Play.Home();
            Play.Do("send NetWorkManager SessionTerminatedMessageHandler", "click PanelReytry/1", "run 3");
            Assert.Equal(2, GSServer.Events.Count(e => e == "DeviceAuthenticationRequest"));
            var n = NetWorkManager.Instance;
            var lists = new (System.Collections.ICollection, string)[] { (n.list_mine, "shop_mine"), (n.list_state_mine, "list_state_mine"), (n.list_model_state, "state_hero"),
                (n.list_model_item, "hero"), (n.list_model_upgrade, "upgrade"), (n.list_model_enemy, "enemy"), (n.list_model_enemyDefaut, "enemy"), (n.list_model_reward, "list_reward") };
            foreach (var (list, key) in lists)
                Assert.Equal(Play.Player[key].Count(), list.Count);
        }

        [Fact]
        public void ConnectingFacebookReloadsTheDataAndHidesTheButton()
        {
            Play.Home();
            Assert.True(TowerMain.Instance.obj_fb.activeSelf);
            Play.Do("send TowerMain Btn_AuthentFb_Click", "run 3");
            Assert.True(Play.Sent("FacebookConnectRequest"));
            Assert.Equal(1, PlayerPrefs.GetInt("isAuthent"));
            Assert.False(TowerMain.Instance.obj_fb.activeSelf);
        }

        [Fact]
        public void GiftsAtStartAreShownAndClaimed()
        {
            Play.Start();
            Play.Do("run 10");
            var popup = Play.Active("Popup_Gift_ReplayGame(Clone)");
            Assert.NotNull(popup);
            Play.Do("click Popup_Gift_ReplayGame(Clone)/0/1", "run 5");
            Assert.True(Play.Sent("ADD_REWARDS_REPLAY"));
            Assert.True(Play.Sent("DAILY_REWARD"));
            Assert.True(Play.Sent("EVENT_REWARD"));
            Assert.Equal(8, (long)Play.Player["auto"]);
            Assert.Equal(8, (int)NetWorkManager.Instance.auto);
            Play.Do("send TowerMain Btn_Daily_Reward_Click", "run 1");
            Assert.NotNull(Play.Active("DailyRewardController(Clone)"));
        }
    }
}
