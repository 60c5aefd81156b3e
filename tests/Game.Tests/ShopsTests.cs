using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopsTests
    {
        const string Detail = "News/1/2";
        const string Collect = "CashIn/0/0/0/1/2";

        static long Get(string key) => (long)Play.Player[key];
        static JToken News(string target) => GSServer.Record["news"].First(n => (string)n["target"] == target);
        static string Money => TowerMain.Instance.SubstringNumber(Get("money"));

        /// <summary>Home, then the news center's news tab.</summary>
        static NCController OpenNews()
        {
            Play.Home();
            Play.Do("send TowerMain Btn_NC_Click", "run 2", "click NCController(Clone)/0/1");
            return NCController.Instance;
        }

        static string[] Titles() => NCController.Instance.obj_content.GetComponentsInChildren<ItemNCHandler>().Select(i => i.txt_title.text).ToArray();

        static void OpenItem(string target)
        {
            int i = System.Array.IndexOf(Titles(), (string)News(target)["title"]);
            Play.Do("click News/0/0/" + i, "run 1");
        }

        static CashInHandler[] Rows() => NCController.Instance.obj_Cash_In.GetComponentsInChildren<CashInHandler>();

        static string[] ShopNames() => Play.Active("ShopIAPController(Clone)").GetComponentsInChildren<ItemShopHandler>().Select(i => i.txt_name_item.text).ToArray();

        [Theory]
        [InlineData("happyhour", "ADD_REWARDS_HAPPY_HOUR")]
        [InlineData("gift", "ADD_REWARDS_GIFT")]
        public void TheNewsCenterListsTheNewsAndAnEventsRewardIsCollected(string target, string key)
        {
            var nc = OpenNews();
            Assert.True(Play.Sent("NC_PUSH"));
            var news = GSServer.Record["news"].Where(n => (string)n["type"] != "game").Reverse().Select(n => (string)n["title"]);
            Assert.Equal(news, Titles());
            long money = Get("money"), gem = Get("gem");
            var item = News(target);
            OpenItem(target);
            Assert.Equal((string)item["content"], nc.obj_detail.GetComponent<ItemDetailNewsHandler>().txt_des.text);
            Play.Do("click " + Detail, "run 6");
            Assert.True(Play.Sent(key));
            Assert.Equal(money + (long)item["addGold"], Get("money"));
            Assert.Equal(gem + (long)item["addGem"], Get("gem"));
            Assert.Equal(Money, TowerMain.Instance.txt_money.text);
            Assert.False(IAPManager.Instance.obj_effect_buy.activeSelf);
            Assert.Null(Play.Active("NCController(Clone)"));
        }

        [Theory]
        [InlineData("gold200", 2)]
        [InlineData("gem", 3)]
        [InlineData("pack", 1)]
        [InlineData("vip", 0)]
        [InlineData("kingdom", 0)]
        [InlineData("url", 0)]
        public void ANewsTargetOpensItsShopTheVipShopTheKingdomOrItsAddress(string target, int tab)
        {
            OpenNews();
            OpenItem(target);
            Play.Do("click " + Detail, "run 2");
            Assert.Null(Play.Active("NCController(Clone)"));
            if (tab > 0) Assert.Equal(tab, Play.Active("ShopIAPController(Clone)").GetComponent<ShopIAPController>().type);
            else if (target == "vip") Assert.NotNull(Play.Active("ShopVipController(Clone)"));
            else if (target == "kingdom") Assert.Equal(-17.77f, Camera.main.transform.position.x, 2);
            else Assert.Contains((string)News(target)["url"], Application.openedUrls);
        }

        [Fact]
        public void AnEventTopShowsTheRanksAndItsRewardIsCollected()
        {
            var nc = OpenNews();
            OpenItem("topwave");
            Assert.True(Play.Sent("EVENT_TOP"));
            var wave = GSServer.Record["event_tops"]["wave"];
            var bracket = wave["listjson"][2];
            var top = nc.obj_Reward_Top.GetComponent<ItemDetailRewardTopHandler>();
            Assert.Equal("Your Rank : " + wave["index"], top.txtyourank.text);
            Assert.Equal(bracket["addGem"] + " Gem", top.TopList[2].GetChild(1).GetComponent<Text>().text);
            Assert.Equal(top.TopList[2].position, top.highlight.position);
            long gem = Get("gem");
            Play.Do("click RewardTop/6", "run 4");
            Assert.True(Play.Sent("ADDREWARDS"));
            Assert.Equal(gem + (long)bracket["addGem"], Get("gem"));
            Assert.Equal(TowerMain.Instance.SubstringNumber(Get("gem")), TowerMain.Instance.txt_gem.text);
            Assert.False(top.btncollect.interactable);
        }

        [Fact]
        public void CashInAndDailyIapRowsAreShownAndCollected()
        {
            OpenNews();
            OpenItem("cashin");
            Assert.True(Play.Sent("LOAD_CASHIN"));
            var rows = Rows();
            Assert.True(rows[0].obj_collected.activeSelf);
            Assert.True(rows[1].btn_collect.interactable);
            Assert.False(rows[2].btn_collect.interactable);
            Assert.Equal("Need " + ((long)GSServer.Record["cashin"][2]["money"] - Get("total_dollar")) + "$ more ", rows[2].txt_hint.text);
            Assert.Equal("500$", rows[6].txt_dollar.text);
            Assert.Equal("Need " + (500 - Get("total_dollar")) + "$ more ", rows[6].txt_hint.text);
            long money = Get("money");
            Play.Do("click " + Collect, "run 2");
            Assert.True(Play.Sent("COLLECT_CASHIN2"));
            Assert.Equal(2, (int)Play.Player["list_collected"][1]);
            Assert.Equal(money + (long)GSServer.Record["cashin"][1]["list"][0]["value"], Get("money"));
            Assert.Equal(Money, TowerMain.Instance.txt_money.text);
            Play.Do("click NCController(Clone)/0/1");
            OpenItem("daily");
            Assert.True(Play.Sent("DAILY_IAP"));
            Assert.True(Rows()[1].btn_collect.interactable);
            Play.Do("click " + Collect, "run 2");
            Assert.True(Play.Sent("COLLECT_DAILY2"));
            Assert.Equal(2, (int)Play.Player["list_reward_iap"][1]);
            Play.Do("click NCController(Clone)/0/5", "run 1");
            Assert.Null(Play.Active("NCController(Clone)"));
        }

        [Fact]
        public void ALockedCashInRowWhoseDollarsAreReachedWaitsForTheNextDay()
        {
            var nc = OpenNews();
            Play.Player["total_dollar"] = 25;
            OpenItem("cashin");
            var rows = Rows();
            Assert.Equal("TOTAL: 25 $", nc.txt_total_dollar.text);
            Assert.Equal("You will receive this next day", rows[2].txt_hint.text);
            Assert.False(rows[2].btn_collect.interactable);
            Assert.Equal("Need 25$ more ", rows[3].txt_hint.text);
        }

        [Fact]
        public void TheOfferTabNamesAGameNotInstalledItsDownloadOpensTheStoreAndItsGiftIsGivenOnce()
        {
            Play.Home();
            Play.Do("send TowerMain Btn_NC_Click", "run 2");
            var game = GSServer.Record["news"].First(n => (string)n["type"] == "game");
            var nc = NCController.Instance;
            Assert.True(nc.obj_offer.activeSelf);
            Assert.Equal("Download game " + game["title"] + " Now", nc.title.text);
            Play.Do("click Offer/2", "run 1");
            string package = ((string)game["url"]).Split(';')[0];
            Assert.Contains("market://details?id=" + package, Application.openedUrls);
            Assert.Equal(package, PlayerPrefs.GetString("package_name"));
            Assert.Null(Play.Active("NCController(Clone)"));
            AndroidJavaObject.installed.Add(package);
            long gem = Get("gem");
            const string back = "send GameManager OnApplicationFocus 0", again = "send GameManager OnApplicationFocus 1", gift = "click popup_GiftGem(Clone)/0/2";
            Play.Do(back, again, back, again, "run 2", gift, "run 3", gift, "run 3");
            Assert.Null(Play.Active("popup_GiftGem(Clone)"));
            Assert.True(Play.Sent("GAME_REWARD"));
            Assert.Equal(gem + 20, Get("gem"));
        }

        [Fact]
        public void TheGoldTabListsItsItemsAndTheUnpaidStoreCreditsNothing()
        {
            Play.Home();
            long money = Get("money"), gem = Get("gem");
            int logged = Debug.log.Count;
            Play.Do("click BuyGold", "run 2");
            Assert.True(Play.Sent("GET_SHOP"));
            Assert.Equal(GSServer.Record["shop"].Where(s => (int)s["type_tab"] == 2).Select(s => (string)s["name"]), ShopNames());
            Play.Do("click ShopIAPController(Clone)/0/0/0/0", "run 3");
            Assert.Contains(Debug.log.Skip(logged), l => l.StartsWith("OnPurchaseFailed") && l.Contains("cw_gold_1"));
            Assert.False(Play.Sent("verifyIap"));
            Assert.False(Play.Sent("BUY_IAP"));
            Assert.Equal(money, Get("money"));
            Assert.Equal(gem, Get("gem"));
            Assert.Equal(Money, TowerMain.Instance.txt_money.text);
        }

        [Fact]
        public void ThePackTabShowsTheOffersNotBoughtFirstThenThePacks()
        {
            Play.Home();
            NetWorkManager.Instance.starter_pack = 1;
            Play.Do("send TowerMain Btn_GoToShop_Click 1", "run 2");
            int[] ids = { 17, 18, 21, 0, 1, 2, 16, 19, 20 };
            Assert.Equal(ids.Select(id => (string)GSServer.Record["shop"][id]["name"]), ShopNames());
        }

        [Fact]
        public void TheVipShopShowsThreeLevelsAndTheUnpaidStoreGivesNoDays()
        {
            Play.Home();
            Play.Do("send TowerMain Btn_Vip_Click", "run 2");
            Assert.True(Play.Sent("GET_VIP"));
            var rows = Play.Active("ShopVipController(Clone)").GetComponentsInChildren<ItemShopVipHandler>();
            Assert.Equal(3, rows.Length);
            for (int i = 0; i < 3; i++)
            {
                var vip = GSServer.Record["vip"][i];
                Assert.Equal((float)vip["price"] + "$", rows[i].txt_price.text);
                Assert.Contains(vip["percent_gold_exp"] + "%", rows[i].txt_gold_exp.text);
                Assert.Equal("15 days", rows[i].txt_day.text);
            }
            Play.Do("click ShopVipController(Clone)/0/0/2/0", "run 3");
            Assert.False(Play.Sent("ACTIVED_VIP"));
            Assert.Equal(0, Get("shogun"));
            Assert.False(rows[2].obj_active.activeSelf);
        }

        [Fact]
        public void PackPopupsShowTheirOffersAndTheUnpaidStoreCreditsNothing()
        {
            Play.Home();
            long money = Get("money"), gem = Get("gem");
            foreach (var (button, id) in new[] { ("Btn_Advance_Click", 0), ("Btn_Blitzkrieg_Click", 1) })
            {
                Play.Do("send TowerMain " + button, "run 2");
                var offer = GSServer.Record["popup_packs"][id];
                var pack = Play.Active("PopupPackHandler(Clone)").GetComponent<PopupPackHandler>();
                Assert.Equal((string)offer["name_title"], pack.txt_title.text);
                Assert.Equal((string)offer["price"], pack.txt_price.text);
                Play.Do("send PopupPackHandler(Clone) Btn_Buy_Click", "run 2", "send PopupPackHandler(Clone) Btn_Exit_Click", "run 1");
            }
            Assert.Equal(2, GSServer.Events.Count(e => e == "GET_POPUP_PACK"));
            Assert.False(Play.Sent("BUY_IAP"));
            Assert.Equal(0, Get("advance_pack") + Get("blitz_pack"));
            Assert.Equal(money, Get("money"));
            Assert.Equal(gem, Get("gem"));
        }

        [Fact]
        public void APackWithoutVipDaysOpensItsPopup()
        {
            Play.Home();
            ((JObject)GSServer.Record["popup_packs"][1]).Remove("vip");
            Play.Do("send TowerMain Btn_Blitzkrieg_Click", "run 2");
            Assert.Equal(Vector3.one, Play.Active("PopupPackHandler(Clone)").transform.GetChild(0).localScale);
        }

        [Fact]
        public void APushMessageOpensItsTargetOrIsCancelled()
        {
            Play.Home();
            Play.Do("push gold x \"Sale\"", "run 1");
            var popup = Play.Active("PanelBuyHyperloop(Clone)");
            Assert.Equal("Sale", popup.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
            Play.Do("click PanelBuyHyperloop(Clone)/1", "run 2");
            Assert.Equal(2, Play.Active("ShopIAPController(Clone)").GetComponent<ShopIAPController>().type);
            Assert.Null(Play.Active("PanelBuyHyperloop(Clone)"));
            Play.Do("push gem x \"Gems\"", "run 1", "click PanelBuyHyperloop(Clone)/2", "run 1");
            Assert.Null(Play.Active("PanelBuyHyperloop(Clone)"));
            var clicks = Enumerable.Range(0, GSServer.Events.Count).Where(i => GSServer.Events[i] == "LOG_CLICK")
                .Select(i => (string)JObject.Parse((string)GSServer.Attributes[i]["JSON_LOG"])["src"]);
            Assert.Equal(new[] { "yes", "no" }, clicks);
        }

        /// <summary>A store that is paid: the receipt of an order of the product bought.</summary>
        sealed class PaidStore : IPurchaseStore
        {
            public string order;

            public string Purchase(Product product)
            {
                string json = JsonConvert.SerializeObject(new { orderId = order, productId = product.definition.id, purchaseState = 0 });
                return JsonConvert.SerializeObject(new { Payload = JsonConvert.SerializeObject(new { json }) });
            }
        }

        [Fact]
        public void APaidPurchaseIsVerifiedAndCreditedOnceAndAVipLevelGivesItsDays()
        {
            Play.Home();
            var store = new PaidStore { order = "GPA.1" };
            UnityPurchasing.Store = store;
            long gem = Get("gem") + (long)GSServer.Record["shop"][3]["price_gem"];
            Play.Do("click BuyGem", "run 2", "click ShopIAPController(Clone)/0/0/0/0", "run 3");
            Assert.True(Play.Sent("BUY_IAP"));
            Assert.Equal(gem, Get("gem"));
            Assert.Equal(TowerMain.Instance.SubstringNumber(gem), TowerMain.Instance.txt_gem.text);
            Play.Do("click ShopIAPController(Clone)/0/0/0/0", "run 3");
            Assert.Equal(1, GSServer.Events.Count(e => e == "BUY_IAP"));
            Assert.Equal(gem, Get("gem"));

            store.order = "GPA.2";
            Play.Do("send ShopIAPController(Clone) Btn_Exit_Click", "send TowerMain Btn_Vip_Click", "run 2", "click ShopVipController(Clone)/0/0/2/0", "run 6");
            Assert.True(Play.Sent("ACTIVED_VIP"));
            Assert.Equal(15, Get("shogun"));
            var shogun = Play.Active("ShopVipController(Clone)").GetComponentsInChildren<ItemShopVipHandler>()[2];
            Assert.Equal("15 days remaining", shogun.txt_remain_day.text);
            Assert.True(Play.Sent("GIFT_VIP"));
            Assert.Equal(Get("money"), (long)NetWorkManager.Instance.money);
            Assert.Equal(Money, TowerMain.Instance.txt_money.text);
        }
    }
}
