// The kingdom and the home screen's menus: the button to the kingdom, the mine shop, the mining and
// buy-slot popups, the miner, the inventory, the leaderboard, the PvP league and the settings panel.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void BuildKingdom() => Kingdom.Build();
        static partial void RegisterKingdom() => Kingdom.Register();

        static class Kingdom
        {
            public static void Build()
            {
                var tower = Object.FindObjectOfType<TowerMain>();
                var canvas = tower.main_canvas;
                tower.obj_tokingdom = ButtonObj("ToKingdom", canvas, tower.Btn_ToKingdom_Click);
                Label("Text", tower.obj_tokingdom.transform).text = "TO KINGDOM";
                Obj("Alert", tower.obj_tokingdom.transform, typeof(Image)).SetActive(false);
                tower.obj_tokingdom.SetActive(false); // shown from wave 20
                tower.prb_shop_mine = Done(ShopMine());
                tower.obj_miner = Done(Prefab("Miner", typeof(Miner), typeof(SkeletonAnimation), typeof(MeshRenderer)));
                tower.obj_miner.GetComponent<Miner>().anim = tower.obj_miner.GetComponent<SkeletonAnimation>();
                tower.prb_inventory = Done(Inventory());
                tower.prb_leaderboard = Done(Leaderboard());
                tower.prb_pvp = Done(PvP());
                tower.panelSetting = Settings(tower, Object.FindObjectOfType<SoundManager>(), canvas);
            }

            public static void Register()
            {
                Resources.Register("SpawnEffect/Popup_Mining", Done(MiningPopup()));
                Resources.Register("SpawnEffect/Buy_Slot_Mine", Done(BuySlotPopup()));
            }

            static GameObject ShopMine()
            {
                var g = Popup("ShopMineController", out ShopMineController shop, out var panel);
                shop.grid = Child(panel, "Grid").transform;
                Tap(panel, "Exit", shop, "Btn_Exit_Click");
                var mine = Prefab("MineHandler", typeof(MineHandler), typeof(Image)).GetComponent<MineHandler>();
                mine.txt_name = Text(mine.gameObject, "Name");
                mine.txt_des = Text(mine.gameObject, "Description");
                mine.img_avatar = Image(mine.gameObject, "Avatar");
                mine.obj_buy = Tap(mine.gameObject, "Buy", mine, "Btn_Buy_Click");
                mine.txt_price = Text(mine.obj_buy, "Price");
                shop.item = mine.gameObject;
                return g;
            }

            /// <summary>The mining popup: child 0/0 its title, the found materials, the five locked slots
            /// (list_slot, shown by LoadData), collect and exit.</summary>
            static GameObject MiningPopup()
            {
                var g = Popup("Popup_Mining", out PopupMiningHandler popup, out var panel);
                Text(panel, "Title");
                popup.txt_time = Text(panel, "Time");
                popup.grid = Child(panel, "Grid").transform;
                var slots = Child(panel, "Slots");
                popup.list_slot = new System.Collections.Generic.List<GameObject>();
                for (int i = 0; i < 5; i++)
                {
                    var slot = Tap(slots, "Slot" + i, null, "Btn_Slot_Click");
                    var handler = slot.AddComponent<SlotHandler>();
                    handler.id = i;
                    slot.GetComponent<PersistentCall>().target = handler;
                    slot.SetActive(false);
                    popup.list_slot.Add(slot);
                }
                popup.btn_collect = Tap(panel, "Collect", popup, "Btn_Collect_Click").GetComponent<Button>();
                popup.btn_collect.interactable = false;
                Tap(panel, "Exit", popup, "Btn_Exit_Click");
                popup.prb_item = Prefab("Material", typeof(Image));
                return g;
            }

            static GameObject BuySlotPopup()
            {
                var g = Popup("Buy_Slot_Mine", out BuySlotMineHandler buy, out var panel);
                buy.txt_name = Text(panel, "Name");
                buy.obj_buy = Tap(panel, "Buy", buy, "Btn_Buy_Click");
                buy.txt_price = Text(buy.obj_buy, "Price");
                Tap(panel, "Exit", buy, "Btn_Exit_Click");
                return g;
            }

            /// <summary>The inventory: its tabs, the items' grid and the detail, whose child 3 is the
            /// OK/change button and child 4 the background badge.</summary>
            static GameObject Inventory()
            {
                var g = Popup("InventoryHandler", out InventoryHandler inv, out var panel);
                inv.TabMaterial = Tap(panel, "TabMaterial", inv, "InitItem");
                Text(inv.TabMaterial, "Text").text = "Materials";
                inv.TabSetup = Tap(panel, "TabSetup", inv, "InitItemBG");
                Text(inv.TabSetup, "Text").text = "Backgrounds";
                inv.grid = Child(panel, "Grid").transform;
                var detail = Child(panel, "Detail", typeof(ItemDetailInventoryHandler), typeof(Image)).GetComponent<ItemDetailInventoryHandler>();
                detail.txt_name = Text(detail.gameObject, "Name");
                detail.txt_des = Text(detail.gameObject, "Description");
                detail.img_avt = Image(detail.gameObject, "Avatar");
                Text(Tap(detail.gameObject, "Ok", detail, "Btn_Ok_Click"), "Text");
                Image(detail.gameObject, "Background");
                inv.obj_detail = detail.gameObject;
                inv.obj_detail.SetActive(false);
                Tap(panel, "Exit", inv, "Btn_Exit_Click");
                var item = Prefab("ItemInventoryHandler", typeof(ItemInventoryHandler), typeof(Image), typeof(Button), typeof(PersistentCall));
                var handler = item.GetComponent<ItemInventoryHandler>();
                item.GetComponent<PersistentCall>().target = handler;
                item.GetComponent<PersistentCall>().method = "Btn_Item_Click";
                handler.img_icon = Image(item, "Icon");
                Text(item, "Count");
                handler.obj_selected = Child(item, "Selected", typeof(Image));
                handler.obj_selected.SetActive(false);
                inv.item = item;
                return g;
            }

            static readonly (string name, string method, string label)[] Tabs =
            {
                ("TabAllTime", "GetLeaderboardwaveAll", "All time"), ("TabWave", "GetLeaderboardwave", "Wave"),
                ("TabLevel", "GetLeaderboardLevel", "Level"), ("TabFammer", "GetLeaderboardFammer", "Gold"),
                ("TabGoldIap", "GetLeaderboardGoldIap", "Gold IAP"), ("TabGemIap", "GetLeaderboardGemIap", "Gem IAP"),
            };

            /// <summary>The leaderboard: the all-time tab and those the server names (hidden until then),
            /// the scroller and its cell.</summary>
            static GameObject Leaderboard()
            {
                var g = Popup("LeaderboardController", out LeaderboardController board, out var panel);
                var tabs = Child(panel, "Tabs");
                foreach (var (name, method, label) in Tabs)
                {
                    var tab = Tap(tabs, name, board, method);
                    Text(tab, "Text").text = label;
                    typeof(LeaderboardController).GetField(name).SetValue(board, tab);
                    tab.SetActive(name == "TabAllTime");
                }
                board.scrollLeaderboard = Child(panel, "Scroller", typeof(EnhancedScroller)).GetComponent<EnhancedScroller>();
                Tap(panel, "Exit", board, "Btn_Exit_Click");
                var cell = Prefab("LeaderboardHandler", typeof(LeaderboardHandler), typeof(Image)).GetComponent<LeaderboardHandler>();
                var c = cell.gameObject;
                cell.frameBG = c.GetComponent<Image>();
                cell.icon_rank = Image(c, "RankIcon");
                cell.txt_id = Text(c, "Rank");
                cell.frameAva = Image(c, "Frame");
                cell.avatar = Child(c, "Avatar", typeof(RawImage)).GetComponent<RawImage>();
                cell.txt_name = Text(c, "Name");
                cell.frameTitleRank = Image(c, "Title");
                cell.txt_wave = Text(c, "Value");
                cell.obj_highlight = Child(c, "Highlight", typeof(Image));
                board.prb_itemLeaderboard = cell;
                return g;
            }

            static GameObject PvP()
            {
                var g = Popup("PvPHandler", out PvPHandler pvp, out var panel);
                pvp.img_avatar = Child(panel, "Avatar", typeof(RawImage)).GetComponent<RawImage>();
                pvp.txt_name = Text(panel, "Name");
                pvp.txt_league = Text(panel, "League");
                pvp.img_rank = Image(panel, "LeagueIcon");
                pvp.txt_score = Text(panel, "Score");
                pvp.txt_rank = Text(panel, "Rank");
                pvp.txt_medal = Text(panel, "Medal");
                pvp.txt_streaks = Text(panel, "Streaks");
                pvp.txt_count = Text(panel, "Count");
                pvp.txt_remainTime = Text(panel, "RemainTime");
                pvp.txt_nextAdd = Text(panel, "NextAdd");
                pvp.txt_nextTime = Text(panel, "NextTime");
                Tap(panel, "Info", pvp, "Btn_Info_Click");
                Tap(panel, "Exit", pvp, "Btn_Exit_Click");
                var info = Popup("InfoLeagueHandler", out InfoLeagueHandler list, out var infoPanel);
                list.grid = Child(infoPanel, "Grid").transform;
                Tap(infoPanel, "Exit", list, "Btn_Exit_Click");
                list.prb_item = Prefab("League", typeof(Text));
                Child(list.prb_item, "Mark", typeof(Image)).SetActive(false);
                pvp.prb_info = Done(info);
                return g;
            }

            /// <summary>The settings panel (hidden): the sound and music sliders of SoundManager, close
            /// and reset.</summary>
            static GameObject Settings(TowerMain tower, SoundManager sound, Transform canvas)
            {
                var setting = Obj("PanelSetting", canvas, typeof(Image));
                var panel = Obj("Panel", setting.transform, typeof(Image));
                panel.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                sound.sounds = Obj("SoundVolume", panel.transform, typeof(Slider), typeof(SliderDrag)).GetComponent<Slider>();
                sound.sounds.onValueChanged.AddListener(v => sound.SetVolumeSound(sound.sounds));
                sound.musics = Obj("MusicVolume", panel.transform, typeof(Slider), typeof(SliderDrag)).GetComponent<Slider>();
                sound.musics.onValueChanged.AddListener(v => sound.SetVolumeMusic(sound.musics));
                ButtonObj("Close", panel.transform, sound.Btn_CloseSetting_Click);
                ButtonObj("Reset", panel.transform, tower.ResetAll);
                setting.SetActive(false);
                return setting;
            }
        }
    }
    /// <summary>The player dragging a slider: `send NAME Slide VALUE`.</summary>
    sealed class SliderDrag : MonoBehaviour
    {
        void Slide(float value) => GetComponent<Slider>().value = value;
    }
}
