// The news center's panels (an item's detail, the cash-in and daily IAP rows, an event top), the IAP
// shop, the VIP shop, the advance and blitz pack popups, and the popup a push message opens.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void BuildShops() => Shops.Build();
        static partial void RegisterShops() => Shops.Register();

        static class Shops
        {
            public static void Build()
            {
                var tower = Object.FindObjectOfType<TowerMain>();
                NewsCenter(tower.prb_nc.GetComponent<NCController>());
                tower.prb_shop = Done(Shop());
                tower.prb_vip = Done(Vip());
                tower.prb_popup_advance = Pack(0);
                tower.prb_popup_blitzkrieg = Pack(1);
            }

            public static void Register()
            {
                Resources.Register("SpawnEffect/PanelBuyHyperloop", PushPopup());
            }

            /// <summary>Adds to the news center of the base scene: the taps of an item and of the offer's
            /// download, the detail, the cash-in rows and the event top.</summary>
            static void NewsCenter(NCController nc)
            {
                Wire(nc.prb_item_news, nc.prb_item_news.GetComponent<ItemNCHandler>(), "Btn_Item_Click");
                Wire(nc.btnname.transform.parent.gameObject, nc, "DownloadAppOffer");
                var detail = nc.obj_detail.GetComponent<ItemDetailNewsHandler>();
                detail.img_item = Child(nc.obj_detail, "Image", typeof(RawImage)).GetComponent<RawImage>();
                detail.txt_des = Text(nc.obj_detail, "Description");
                detail.txt_name_btn = Text(Tap(nc.obj_detail, "Button", detail, "Btn_Click"), "Text");
                var scroll = Child(nc.obj_Cash_In, "Scroll", typeof(ScrollRect));
                nc.Target = scroll.GetComponent<ScrollRect>();
                var rows = Child(Child(scroll, "Viewport"), "Content");
                for (int i = 0; i < 7; i++) CashInRow(rows, i);
                nc.txt_total_dollar = Text(nc.obj_Cash_In, "Total");
                nc.obj_dollar = nc.txt_total_dollar.gameObject;
                RewardTop(nc.obj_Reward_Top.AddComponent<ItemDetailRewardTopHandler>());
                Done(nc.gameObject);
            }

            /// <summary>A cash-in or daily IAP row (child i of CashIn/0/0/0): five rewards, the dollars it
            /// needs, collect (child 0 its lock, 1 its label), collected and the hint.</summary>
            static void CashInRow(GameObject parent, int id)
            {
                var row = Child(parent, "CashInHandler", typeof(CashInHandler), typeof(Image), typeof(Button)).GetComponent<CashInHandler>();
                var g = row.gameObject;
                row.id = id;
                row.grid = Child(g, "Rewards").transform;
                for (int k = 1; k <= 5; k++)
                {
                    var image = Image(row.grid.gameObject, "Reward" + k);
                    typeof(CashInHandler).GetField("img_" + k).SetValue(row, image);
                    typeof(CashInHandler).GetField("txt_" + k).SetValue(row, Text(image.gameObject, "Value"));
                }
                row.obj_dollar = Child(g, "Dollar", typeof(Image));
                row.txt_dollar = Text(row.obj_dollar, "Text");
                row.obj_collect = Child(g, "Collect", typeof(Image), typeof(Button));
                row.btn_collect = row.obj_collect.GetComponent<Button>();
                Child(row.obj_collect, "Lock", typeof(Image));
                Text(row.obj_collect, "Text").text = "Collect";
                row.obj_collected = Child(g, "Collected", typeof(Image));
                Text(row.obj_collected, "Text").text = "Collected";
                row.obj_collected.SetActive(false);
                row.txt_hint = Text(g, "Hint");
            }

            /// <summary>An event top: title, dates, the player's rank, the five reward brackets (name,
            /// gems, books, ores), the highlight on the player's bracket and collect.</summary>
            static void RewardTop(ItemDetailRewardTopHandler top)
            {
                var g = top.gameObject;
                top.txtRemaining = Text(g, "Title");
                top.txtdaystart = Text(g, "Start");
                top.txtdayend = Text(g, "End");
                top.txtyourank = Text(g, "Rank");
                var tops = Child(g, "Tops");
                string[] columns = { "Name", "Gem", "Book", "Ore" };
                for (int i = 0; i < 5; i++)
                {
                    var row = Child(tops, "Top" + (i + 1));
                    top.TopList[i] = row.transform;
                    top.listTop.Add(new ItemDetailRewardTopHandler.listText { arr_text = System.Array.ConvertAll(columns, c => Text(row, c)) });
                }
                top.highlight = Child(g, "Highlight", typeof(Image)).transform;
                foreach (var c in columns) Child(top.highlight.gameObject, c, typeof(Image));
                top.btncollect = Child(g, "Collect", typeof(Image), typeof(Button)).GetComponent<Button>();
                Text(top.btncollect.gameObject, "Text").text = "Collect";
            }

            /// <summary>The IAP shop: the rows of a tab under Content; packs and offers use the pack row.</summary>
            static GameObject Shop()
            {
                var g = Popup("ShopIAPController", out ShopIAPController shop, out var panel);
                shop.prb_content = Child(panel, "Content").transform;
                Tap(panel, "Exit", shop, "Btn_Exit_Click");
                shop.prb_item_pack = ShopRow("ItemShopPack", true);
                shop.prb_item = ShopRow("ItemShopHandler", false);
                return g;
            }

            /// <summary>A shop row; child 0 is its buy button.</summary>
            static GameObject ShopRow(string name, bool pack)
            {
                var item = Prefab(name, typeof(ItemShopHandler), typeof(Image)).GetComponent<ItemShopHandler>();
                var g = item.gameObject;
                item.btn_buy = Child(g, "Buy", typeof(Image), typeof(Button));
                item.btn_buy_iap = item.btn_buy.GetComponent<Button>();
                item.txt_price_buy = Text(item.btn_buy, "Price");
                item.txt_name_item = Text(g, "Name");
                item.icon_item = Image(g, "Icon");
                item.img_bonus = Child(g, "Bonus", typeof(Image));
                item.txt_bonus = Text(item.img_bonus, "Text");
                item.img_bonus.SetActive(false);
                if (pack)
                {
                    item.img_hero_pack = Image(g, "Hero");
                    item.obj_bg_money = Child(g, "Money", typeof(Image));
                    item.str_gold = Text(item.obj_bg_money, "GoldLabel");
                    item.str_gold.text = "Gold";
                    item.txt_gold_pack = Text(item.obj_bg_money, "Gold");
                    item.str_gem = Text(item.obj_bg_money, "GemLabel");
                    item.str_gem.text = "Gems";
                    item.txt_gem_pack = Text(item.obj_bg_money, "Gems");
                    item.txt_hyperloop = Child(g, "Hyperloop", typeof(Text));
                    item.txt_hyperloop.SetActive(false);
                    item.obj_panel_purchased = Child(g, "Purchased", typeof(Image));
                    Text(item.obj_panel_purchased, "Text").text = "Purchased";
                    item.obj_panel_purchased.SetActive(false);
                }
                else
                {
                    item.txt_gold = Text(g, "Amount");
                    item.icon_bonus = Image(g, "AutoBonus");
                    item.txt_name_bonus = Text(item.icon_bonus.gameObject, "Text");
                    item.icon_bonus.gameObject.SetActive(false);
                    item.obj_max_gem = Child(g, "MaxGem", typeof(Image));
                    item.txt_max_gem = Text(item.obj_max_gem, "Text");
                    item.obj_max_gem.SetActive(false);
                }
                return Done(g);
            }

            /// <summary>The VIP shop: a row for each VIP level of the server.</summary>
            static GameObject Vip()
            {
                var g = Popup("ShopVipController", out ShopVipController vip, out var panel);
                vip.grid = Child(panel, "Grid").transform;
                Tap(panel, "Exit", vip, "Btn_Exit_Click");
                var item = Prefab("ItemShopVipHandler", typeof(ItemShopVipHandler), typeof(Image)).GetComponent<ItemShopVipHandler>();
                var i = item.gameObject;
                item.img_bg = item.GetComponent<Image>();
                item.btn_buy = Child(i, "Buy", typeof(Image), typeof(Button)).GetComponent<Button>();
                item.txt_price = Text(item.btn_buy.gameObject, "Price");
                // the days a purchase gives (NetWorkManager.Event_Actived_Vip)
                item.txt_day = Text(i, "Days");
                item.txt_day.text = "15 days";
                item.txt_gold_exp = Text(i, "GoldExp");
                item.txt_auto_wave = Text(i, "AutoWave");
                item.txt_gold = Text(i, "Gold");
                item.txt_gem = Text(i, "Gem");
                item.obj_active = Child(i, "Active", typeof(Image));
                item.txt_remain_day = Text(item.obj_active, "Text");
                item.obj_active.SetActive(false);
                vip.item = Done(i);
                return g;
            }

            /// <summary>The advance (id 0) and blitz (id 1) pack popups; only the blitz pack shows auto
            /// waves and VIP days.</summary>
            static GameObject Pack(int id)
            {
                var g = Popup("PopupPackHandler", out PopupPackHandler pack, out var panel);
                pack.id = id;
                pack.txt_title = Text(panel, "Title");
                pack.img_avatar = Image(panel, "Avatar");
                pack.txt_avatar = Text(pack.img_avatar.gameObject, "Name");
                pack.img_hero = Image(panel, "Hero");
                pack.txt_hero = Text(pack.img_hero.gameObject, "Name");
                pack.txt_gold = Text(panel, "Gold");
                pack.txt_gem = Text(panel, "Gems");
                if (id == 1)
                {
                    pack.txt_auto = Text(panel, "Auto");
                    pack.txt_vip = Text(panel, "Vip");
                }
                pack.txt_price = Text(Tap(panel, "Buy", pack, "Btn_Buy_Click"), "Price");
                Tap(panel, "Exit", pack, "Btn_Exit_Click");
                if (id == 0) LeaveEmpty(pack, "txt_auto", "txt_vip");
                Done(g);
                return g;
            }

            /// <summary>The popup a push message opens: child 0/0 the message, 1 OK, 2 Cancel.</summary>
            static GameObject PushPopup()
            {
                var g = Prefab("PanelBuyHyperloop", typeof(Image));
                Text(Child(g, "Message", typeof(Image)), "Text");
                Text(Child(g, "Ok", typeof(Image), typeof(Button)), "Text");
                Text(Child(g, "Cancel", typeof(Image), typeof(Button)), "Text");
                return g;
            }
        }
    }
}
