using System;
using System.IO;
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        /// <summary>The server's record with some of the player's values changed, as a file for --player.</summary>
        static string Record(Action<JObject> change)
        {
            var record = JObject.Parse(File.ReadAllText(GSServer.DefaultPath));
            change((JObject)record["player"]);
            string path = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid() + ".json");
            File.WriteAllText(path, record.ToString());
            return path;
        }

        /// <summary>Twenty strong archers and a strong castle at that wave: the next one is won fast.</summary>
        static string Strong(int wave, Action<JObject> change = null) => Record(p =>
        {
            p["level_archer"] = 100;
            p["level_castle"] = 40;
            p["data_wave"] = wave;
            change?.Invoke(p);
        });

        static GameManager Manager => GameManager.Instance;
        static TowerMain Tower => TowerMain.Instance;
        static Enemy[] Enemies => UnityEngine.Object.FindObjectsOfType<Enemy>();
        static JObject Last(string key) => GSServer.Attributes[GSServer.Events.LastIndexOf(key)];

        /// <summary>Plays the wave to its end: the win or game-over panel shows.</summary>
        static void Fight(int seconds = 120)
        {
            for (int i = 0; i < seconds && !Manager.panelwin.activeSelf && !Manager.panelgameover.activeSelf; i++) Play.Do("run 1");
        }

        /// <summary>Waits for the panel to count, then taps it away.</summary>
        static void TapPanel() => Play.Do("run 5", "tap", "run 2");

        [Fact]
        public void AWaveIsWonAndTheGoldReachesTheServer()
        {
            Play.Home();
            long money = (long)Play.Player["money"];
            Play.Do("send GameManager NextWave", "send TowerMain Btn_X2Speed_Click", "run 2");
            Assert.Contains(Enemies, e => e.transform.position.x > 7);
            Fight();
            Assert.True(Manager.panelwin.activeSelf);
            Assert.Empty(Enemies);
            Assert.Equal(0, (int)Manager.wavecurrent.sum);
            long kills = Tower.money_temp;
            TapPanel();
            Assert.EndsWith(" #", Manager.txt_win_reward.text);
            long gold = (long)Last("PUSH_WIN")["GOLD"];
            Assert.InRange(gold, kills + 80 * 23, kills + 99 * 23);
            Assert.Equal(1, (int)Last("PUSH_WIN")["CHECK_WAVE"]);
            Assert.Equal(23, (int)Play.Player["data_wave"]);
            Assert.Equal(money + gold, (long)Play.Player["money"]);
            Assert.Equal("Wave : 23", Manager.numberwave.text);
            Assert.Equal(Tower.SubstringNumber(money + gold), Tower.txt_money.text);
        }

        [Fact]
        public void ACastleTooWeakLosesTheWaveAndKeepsOnlyTheKillsGold()
        {
            Play.Home("--player", Record(p =>
            {
                p["level_castle"] = 1;
                p["level_archer"] = 10;
                p["data_wave"] = 30;
                foreach (var s in p["state_hero"]) s["state"] = -1;
            }));
            long money = (long)Play.Player["money"];
            Play.Do("send GameManager NextWave");
            Fight();
            Assert.Equal(0f, (float)Tower.current_hp);
            Assert.True(Manager.panelgameover.activeSelf);
            Assert.False(string.IsNullOrEmpty(Manager.panelgameover.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text));
            long kills = Tower.money_temp;
            TapPanel();
            Assert.True(kills > 0);
            Assert.Equal(kills, (long)Last("PUSH_LOSE")["GOLD"]);
            Assert.Equal(Mathf.FloorToInt(kills * 3.5f), (int)Manager.gold_reward);
            Assert.Equal(money + kills, (long)Play.Player["money"]);
            Assert.Equal(30, (int)Play.Player["data_wave"]);
            Assert.False(Play.Sent("PUSH_WIN"));
        }

        [Fact]
        public void PauseStopsTimeRunGameResumesAndBackEndsTheWaveAsALoss()
        {
            Play.Home();
            Play.Do("send GameManager NextWave", "run 4", "send TowerMain Btn_Pause_Click");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Tower.panelPause.activeSelf);
            var enemy = Enemies.OrderBy(e => e.transform.position.x).Last();
            var at = enemy.transform.position;
            Play.Do("run 2");
            Assert.Equal(at, enemy.transform.position);
            Play.Do("send TowerMain RunGame", "run 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Tower.panelPause.activeSelf);
            Assert.NotEqual(at, enemy.transform.position);
            Play.Do("send TowerMain Btn_Pause_Click", "send GameManager BackMainGame", "run 0.1");
            Assert.Equal(STATE.GAMEOVER, GameState.Instance.gamestate);
            Assert.True(Manager.panelgameover.activeSelf);
            Play.Do("run 4");
            Assert.False(Manager.panelgameover.activeSelf);
            Assert.True(Tower.UI_Menu.activeSelf);
            Assert.Equal(22, (int)Play.Player["data_wave"]);
        }

        [Fact]
        public void DoubleSpeedTogglesTheTimeScale()
        {
            Play.Home();
            Play.Do("send GameManager NextWave", "send TowerMain Btn_X2Speed_Click");
            Assert.Equal(2f, Time.timeScale);
            Assert.Equal(2, PlayerPrefs.GetInt("x2_speed"));
            Play.Do("send TowerMain Btn_X2Speed_Click");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1, PlayerPrefs.GetInt("x2_speed"));
        }

        [Fact]
        public void AutoWavesFollowEachOtherUntilNoneIsLeft()
        {
            Play.Home("--player", Strong(1));
            long auto = (long)Play.Player["auto"];
            Play.Do("send GameManager NextWave", "send TowerMain Btn_Auto_Click", "run 1");
            Assert.True(Play.Sent("EVENT_AUTO"));
            Assert.Equal(auto - 1, (long)Play.Player["auto"]);
            Assert.Equal(2f, Time.timeScale);
            Fight();
            Play.Do("run 8");
            Assert.Equal(STATE.PLAYING, GameState.Instance.gamestate);
            Assert.Equal(3, (int)Manager.wavecurrent.waveindex);
            Assert.Equal(auto - 2, (long)Play.Player["auto"]);

            Play.Home("--player", Record(p => { p["auto"] = 0; p["check_reward"] = 0; }));
            Play.Do("send TowerMain Btn_Auto_Click", "run 0.1");
            Assert.Equal("You have 0 auto wave(s)", Tower.obj_txt_hint.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(Tower.isAuto);
        }

        [Fact]
        public void ReplayingTheCurrentWaveKeepsTheWaveNumber()
        {
            Play.Home("--player", Strong(22));
            Play.Do("send GameManager RePlayMode", "send RePlayModeHandler0 Btn_RePlay_Click", "run 1");
            Assert.Equal(STATE.PLAYING, GameState.Instance.gamestate);
            Assert.Equal(22, (int)Manager.wavecurrent.waveindex);
            Fight();
            TapPanel();
            Assert.Equal(0, (int)Last("PUSH_WIN")["CHECK_WAVE"]);
            Assert.Equal(22, (int)Play.Player["data_wave"]);
        }

        [Fact]
        public void HyperloopPassesWinAReplayWithoutABattle()
        {
            Play.Home();
            long money = (long)Play.Player["money"], gold = (long)Play.Player["gold_replay"];
            Play.Do("send GameManager RePlayMode", "send RePlayModeHandler1 Btn_RePlay_Click", "run 0.1");
            Assert.Equal("Use 1 hyperloop pass(es) to win this wave?", Manager.obj_popup_replay.transform.GetChild(0).GetChild(2).GetComponent<UnityEngine.UI.Text>().text);
            Play.Do("click PopupReplay(Clone)/0/0", "run 1");
            Assert.Equal(3, (int)Play.Player["hyperloop"]);
            Assert.True(Manager.panelwin.activeSelf);
            Assert.Empty(Enemies);
            TapPanel();
            Assert.True(Play.Sent("PUSH_REPLAY"));
            Assert.InRange((long)Play.Player["money"] - money, gold + 80 * 22, gold + 110 * 22);

            Play.Do("send GameManager RePlayMode", "send RePlayModeHandler3 Btn_RePlay_Click", "click PopupReplay(Clone)/0/0", "run 0.1");
            Assert.NotNull(Play.Active("PanelBuyHyperloop(Clone)"));
            Assert.Single(GSServer.Events, "REPLAY");
        }

        [Fact]
        public void HeroSkillsHealTheCastleAndStrikeWhereTheTargetIsReleased()
        {
            Play.Home("--player", Record(p => { p["state_hero"][4]["state"] = -1; p["state_hero"][18]["state"] = 1; }));
            Play.Do("send GameManager NextWave", "run 12");
            Tower.current_hp = 100;
            Play.Do("send Builder(Clone) OnMouseDown");
            float heal = Tower.hp * (Play.Active("Builder(Clone)").GetComponent<Hero>().stat / 100f);
            Assert.Equal(100 + (int)heal, (float)Tower.current_hp);

            Play.Do("send \"Fire Wizard(Clone)\" OnMouseDown", "run 0.1");
            Assert.Equal(0f, Time.timeScale);
            var enemy = Enemies.Where(e => e.info.type == Enemy.TypeEnemy.Walk && e.transform.position.x > 0).OrderBy(e => e.transform.position.x).First();
            var screen = Camera.main.WorldToScreenPoint(enemy.transform.position);
            var left = Camera.main.WorldToScreenPoint(new Vector3(-1, 0));
            Play.Do(FormattableString.Invariant($"drag {left.x} 200"), FormattableString.Invariant($"drag {screen.x} 200"), "release", "run 0.1");
            Assert.Equal(1f, Time.timeScale);
            var effect = Play.Active("Fire Wizard Skill(Clone)");
            Assert.False(effect.GetComponent<BoxCollider2D>().enabled);
            Assert.Contains(Enemies, e => e.transform.Find("Effect_Fire(Clone)") != null);

            Tower.current_mana = 10;
            Play.Do("send Builder(Clone) OnMouseDown", "run 0.1");
            Assert.Equal("Not Enough Mana", Tower.obj_txt_hint.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void ATowersSlowWearsOff()
        {
            Play.Home("--player", Record(p => { p["level_castle"] = 40; p["state_hero"][29]["state"] = 14; }));
            Play.Do("send GameManager NextWave", "run 4");
            foreach (var e in Enemies) e.info.Hp = 100000;
            Play.Do("run 10");
            Play.Active("Ice Tower(Clone)").SetActive(false);
            Play.Active("Frostbreath Tower(Clone)").SetActive(false);
            Play.Do("run 4");
            Assert.All(Enemies.Where(e => e.info.Hp > 0), e => Assert.Equal((float)NetWorkManager.Instance.list_model_enemy[(int)e.info.id].speed, (float)e.info.speed, 3));
        }

        [Fact]
        public void ABulletStrikesItsTargetOnce()
        {
            Play.Home();
            Play.Do("send GameManager NextWave", "run 4");
            var enemy = Enemies.First(e => e.info.Hp > 0 && !e.info.isboss);
            enemy.info.speed = 0;
            enemy.info.defense = 0;
            float Strike(GameObject shot, Vector3 at, Vector3 from)
            {
                enemy.transform.position = at;
                Play.Do("run 1");
                enemy.info.Hp = 100000;
                var bullet = UnityEngine.Object.Instantiate(shot, at + from, Quaternion.identity).GetComponent<Bullet>();
                bullet.posparent = enemy.gameObject;
                bullet.damage = 10;
                Play.Do("run 0.5");
                return 100000 - enemy.info.Hp;
            }
            var wizard = Resources.Load<GameObject>("Heros/Ice Wizard").GetComponent<Hero>().objectToPool;
            var soldier = Resources.Load<GameObject>("Heros/Mage Necromancer").GetComponent<Hero>().soliderPrefab.GetComponent<Solider>().objectToPool;
            Assert.Equal(10f, Strike(wizard, new Vector3(20, -3), new Vector3(0, -1)), 3);
            Assert.Equal(10f, Strike(wizard, new Vector3(20, 3), new Vector3(1, 2)), 3);
            Assert.Equal(10f, Strike(soldier, new Vector3(20, 0), new Vector3(1, -2)), 3);
        }

        [Fact]
        public void ExpPastTheMaximumRaisesTheLevelAndGivesASkillPoint()
        {
            Play.Home("--player", Record(p => p["exp"] = 399.0));
            Play.Do("send GameManager NextWave");
            for (int i = 0; i < 30 && Manager.kill_enemy == 0; i++) Play.Do("run 1");
            Play.Do("run 1");
            Assert.Equal("Level 16", Tower.txt_level.text);
            Assert.True(Play.Sent("CHANGE_SKILL_POINT"));
            Assert.Equal(2, (int)Play.Player["skill_point"]);
            Assert.True(Manager.obj_skill_point.activeSelf);
            Assert.Equal("2", Manager.txt_skill_point.text);
        }

        [Fact]
        public void TheRewardVideoAfterAWinAddsTheOfferedGold()
        {
            Play.Home("--player", Strong(7));
            Play.Do("send GameManager NextWave");
            Fight();
            TapPanel();
            Assert.True(Manager.obj_reward_video.activeSelf);
            int offered = Manager.gold_reward;
            Assert.Equal(Tower.SubstringGoldVideo(offered) + " $", Manager.txt_reward_video.text);
            long money = (long)Play.Player["money"];
            Play.Do("send GameManager WatchVideoReward", "run 2");
            Assert.False(Manager.obj_reward_video.activeSelf);
            Assert.Equal(offered, (long)Last("BUY_SHOP")["PURSE"]);
            Assert.Equal(money + offered, (long)Play.Player["money"]);
        }

        [Fact]
        public void WaveTwoGivesAutoWavesAndAHyperloopAndWaveTwentyItsGift()
        {
            Play.Home("--player", Strong(1));
            long auto = (long)Play.Player["auto"], hyper = (long)Play.Player["hyperloop"];
            Play.Do("send GameManager NextWave");
            Fight();
            TapPanel();
            Play.Do("click PopupGift(Clone)/0/2", "run 2");
            Assert.Equal(5, (int)Last("EVENT_AUTO")["CONSUME"]);
            Assert.Equal(auto + 5, (long)Play.Player["auto"]);
            Assert.Equal("You got a special gift", Play.Active("PopupGift(Clone)").transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
            Play.Do("click PopupGift(Clone)/0/2", "run 1");
            Assert.True(Play.Sent("GIFT_HYPER"));
            Assert.Equal(hyper + 5, (long)Play.Player["hyperloop"]);

            Play.Home("--player", Strong(19, p => p["list_state_mine"][0]["state"] = -1));
            long gem = (long)Play.Player["gem"];
            Play.Do("send GameManager NextWave");
            Fight();
            TapPanel();
            Play.Do("click PanelNotMaterial(Clone)/0/1", "run 1");
            Assert.True(Play.Sent("GIFT_WAVE20"));
            Assert.Equal(gem + 1 + 50, (long)Play.Player["gem"]);
            Assert.True(Tower.obj_tokingdom.activeSelf);
        }

        [Fact]
        public void TheFifthWinAsksForARating()
        {
            Play.Start("--player", Strong(1));
            PlayerPrefs.SetInt("rate", 4);
            Play.Do("run 10", "send GameManager NextWave");
            Fight();
            TapPanel();
            Assert.NotNull(Play.Active("Popup_Rate(Clone)"));
            Play.Do("send Popup_Rate(Clone) Btn_Ok_Click", "run 0.1");
            Assert.Contains(Application.openedUrls, u => u.StartsWith("market://details?id="));
            Assert.Null(Play.Active("Popup_Rate(Clone)"));
            Assert.Equal(6, PlayerPrefs.GetInt("rate"));
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SpawnEffect/Popup_Rate"), Tower.main_canvas);
            Play.Do("send Popup_Rate(Clone) Btn_Cancel_Click", "run 0.1");
            Assert.Null(Play.Active("Popup_Rate(Clone)"));
        }

        [Fact]
        public void DamageIsCutByDefenseAndADeathPaysGoldAndExpOnce()
        {
            Play.Home();
            Play.Do("send GameManager NextWave", "run 2", "send TowerMain Btn_Pause_Click");
            var enemy = Enemies.First(e => e.info.Hp > 0 && !e.info.isboss);
            enemy.isbandit = true;
            enemy.info.Hp = 100;
            enemy.info.defense = 100;
            long gold = Tower.money_temp, exp = Tower.exp_temp;
            int kills = Manager.kill_enemy;
            enemy.TakeDamage(80);
            Assert.Equal(50f, (float)enemy.info.Hp, 3);
            enemy.TakeDamage(100);
            enemy.TakeDamage(100);
            Assert.Equal(0f, (float)enemy.info.Hp);
            Assert.Equal(Enemy.ActionEnemy.Dead, enemy.isAction);
            Assert.Equal(kills + 1, (int)Manager.kill_enemy);
            Assert.Equal(gold + (long)(float)enemy.info.gold, (long)Tower.money_temp);
            Assert.Equal(exp + (long)(float)enemy.info.exp, (long)Tower.exp_temp);
            Play.Do("send TowerMain RunGame", "run 1.5");
            Assert.False(enemy.gameObject.activeSelf);
            for (int i = 0; i < 60 && !enemy.gameObject.activeSelf; i++) Play.Do("run 0.5");
            float x = enemy.transform.position.x;
            Play.Do("run 0.5");
            Assert.True(enemy.transform.position.x < x);

            var struck = Enemies.First(e => e.info.Hp > 0 && !e.info.isboss);
            struck.transform.position = new Vector3(20, 0, 0);
            struck.info.speed = 0;
            Play.Do("run 1");
            struck.info.Hp = 100000;
            struck.isassasin = true;
            Play.Do("run 1.5");
            float once = 100000 - struck.info.Hp;
            Play.Do("run 1.5");
            Assert.True(once > 0);
            Assert.Equal(2 * once, 100000 - struck.info.Hp, 1);
        }

        [Fact]
        public void EachWaveGrowsThePowerAndALostWaveTakesItBack()
        {
            Play.Home();
            float power = Manager.wavecurrent.power, coefficient = Manager.wavecurrent.coefficientpower;
            Play.Do("send GameManager NextWave");
            Assert.Equal(power * 1.08f, (float)Manager.wavecurrent.power, 2);
            Assert.Equal(coefficient * 1.02f, (float)Manager.wavecurrent.coefficientpower, 4);
            var model = NetWorkManager.Instance.list_model_enemy[0];
            Assert.Equal(NetWorkManager.Instance.list_model_enemyDefaut[0].hp * Manager.wavecurrent.coefficientpower, (float)model.hp, 2);
            Play.Do("send GameManager BackMainGame", "run 4");
            Assert.Equal(power, (float)Manager.wavecurrent.power, 2);

            Play.Home("--player", Record(p => p["data_wave"] = 99));
            power = Manager.wavecurrent.power;
            Play.Do("send GameManager NextWave");
            Assert.Equal(power * 1.03f, (float)Manager.wavecurrent.power, 2);
            Assert.Equal(1f + 5f / 350, (float)Manager.wavecurrent.Incrementcoefficient, 5);
        }
    }
}
