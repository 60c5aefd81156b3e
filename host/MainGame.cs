// The "MainGame" scene: the castle (TowerMain) with its managers, the camera and the canvas, the build
// slots, the archers, the hero shop and its detail panel; and the prefabs and Resources paths that the
// start of the game instantiates with game scripts: the heroes and mines on their slots, the archer
// and its arrow, the shop's items, the daily reward and the news center.
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // ----- data the scene holds -----

        /// <summary>The hero list of the server record (stubs/GameSparks/player.json), by hero id: each
        /// name is a prefab "Heros/name" whose Hero has that id and name_Hero (NAME_HERO follows the ids).</summary>
        static readonly string[] HeroNames =
        {
            "Bowman", "Sniper", "Assassin", "Bandit", "Ice Wizard", "Elf", "Swordsman", "Sharpshooter",
            "Venomancer", "Cannoneer", "Cyclop", "Druid", "Mage Necromancer", "Archer Necromancer",
            "Warrior Necromancer", "Ice Tower", "Alchemist", "Storm Wizard", "Fire Wizard", "Witch Doctor",
            "Merchant", "Builder", "Oracle", "Treant", "Mountain King", "Idol", "Wraith", "Commander",
            "Scholar", "Frostbreath Tower", "Flamethrower",
        };

        /// <summary>The mines of the record (shop_mine), by id: 0 gathers books, 1 ore. Each is a prefab
        /// "Heros/name" with Mine_Library.</summary>
        static readonly string[] MineNames = { "Library", "Ore Mine" };

        /// <summary>GameManager's enemy names by kind; each is also the name of an ObjectsPooling prefab.</summary>
        public static readonly string[] Minions = { "Goblin", "Orc", "Skeleton", "Wolf", "Bandit Raider" };
        public static readonly string[] Majors = { "Ogre", "Troll", "Knight", "Shaman", "Berserker", "Golem" };
        public static readonly string[] Flys = { "Bat", "Harpy", "Wyvern" };
        public static readonly string[] Minibosss = { "Warlord", "Giant", "Lich" };
        public static readonly string[] Bosss = { "Dragon", "Demon King", "Kraken", "Titan" };

        /// <summary>The build slots, by list_slot index: world position, type and id. Hero slots 0-11 and
        /// tower slots 12-15 open as the castle levels up (TowerMain.InitSlot); 16-18 are the leader and
        /// auxiliary places; the mine slots 19 and 20 (ids 20 and 21) stand in the kingdom, left of the
        /// castle.</summary>
        static readonly (float x, float y, TYPE_SLOT type, int id, bool active)[] SlotData =
        {
            (-4.6f, 1.2f, TYPE_SLOT.HERO, 0, true), (-4.6f, -0.2f, TYPE_SLOT.HERO, 1, true),
            (-4.6f, -1.6f, TYPE_SLOT.HERO, 2, true), (-3.3f, 1.2f, TYPE_SLOT.HERO, 3, false),
            (-3.3f, -0.2f, TYPE_SLOT.HERO, 4, false), (-3.3f, -1.6f, TYPE_SLOT.HERO, 5, false),
            (-2.0f, 1.2f, TYPE_SLOT.HERO, 6, false), (-2.0f, -0.2f, TYPE_SLOT.HERO, 7, false),
            (-2.0f, -1.6f, TYPE_SLOT.HERO, 8, false), (-0.7f, 1.2f, TYPE_SLOT.HERO, 9, false),
            (-0.7f, -0.2f, TYPE_SLOT.HERO, 10, false), (-0.7f, -1.6f, TYPE_SLOT.HERO, 11, false),
            (-5.6f, 3.0f, TYPE_SLOT.TOWER, 12, false), (-4.2f, 3.4f, TYPE_SLOT.TOWER, 13, false),
            (-2.8f, 3.0f, TYPE_SLOT.TOWER, 14, false), (-1.4f, 3.4f, TYPE_SLOT.TOWER, 15, false),
            (-6.0f, -3.2f, TYPE_SLOT.LEADER, 16, false), (-4.6f, -3.2f, TYPE_SLOT.AUXILIARY_WORKS, 17, false),
            (-3.2f, -3.2f, TYPE_SLOT.AUXILIARY_WORKS, 18, false),
            (-20.5f, -1.5f, TYPE_SLOT.MINE, 20, true), (-15.5f, -1.5f, TYPE_SLOT.MINE, 21, true),
        };

        static readonly Vector3 CastlePosition = new Vector3(-7.2f, -0.5f, 0);
        static readonly Vector3 FirstArcherPosition = new Vector3(-8.2f, 2.6f, 0);

        /// <summary>Fields the scene leaves empty: the scripts keep in them what they open at run time
        /// (popups, panels, the tutorial, the loading icon, a target) and test them against null.</summary>
        static readonly string[] HeldByTowerMain =
        {
            "obj_current_hero", "obj_slot_mine", "EffectBG", "obj_leaderboard", "icon_loading", "go", "obj_tutorial",
            "obj_tabskill", "obj_nc", "obj_txt_hint", "obj_daily_reward", "obj_vip", "obj_shop_mine", "obj_inventory",
            "obj_popup_advance", "obj_popup_blitzkrieg", "obj_popup_push", "obj_pvp",
        };
        static readonly string[] HeldByGameManager = { "obj_replay_mode", "obj_popup_replay", "obj_popup_pack", "obj_rate" };
        static readonly string[] HeldByIAPManager = { "obj_panel_pack" };
        static readonly string[] HeldByArcher = { "targetAttack" };

        // ----- MainGame -----
        // The objects that the other areas' builders wire to, set while the scene is built.
        static TowerMain towerMain;
        static GameManager gameManager;
        static SoundManager soundManager;
        static IAPManager iapManager;
        static Canvas mainCanvas;

        /// <summary>Fields of a scene or prefab script that are left empty: they get no placeholder.</summary>
        static void LeaveEmpty(MonoBehaviour script, params string[] fields) => Engine.LeaveEmpty(script, fields);

        static void BuildMainGame()
        {
            MainCamera();
            MainCanvas();
            Castle();
            Managers();
            HeroShop();
            Slots();
            Archers();
            StartPopups();
        }

        static void MainCamera()
        {
            var camera = Obj("Main Camera", null, typeof(Camera), typeof(ScaleCameraAuto));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
        }

        static void MainCanvas()
        {
            mainCanvas = Add<Canvas>("Canvas");
            mainCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            mainCanvas.gameObject.AddComponent<CanvasScaler>();
            mainCanvas.gameObject.AddComponent<GraphicRaycaster>();
        }

        /// <summary>The castle: TowerMain, its sprite and the collider that enemies' shots hit; two
        /// children (the body and the top, where the archers' upgrade effect shows).</summary>
        static void Castle()
        {
            towerMain = Add<TowerMain>("TowerMain");
            towerMain.transform.position = CastlePosition;
            towerMain.gameObject.AddComponent<SpriteRenderer>();
            towerMain.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 6);
            Obj("Body", towerMain.transform, typeof(SpriteRenderer));
            Obj("Top", towerMain.transform).transform.localPosition = new Vector3(0, 3, 0);
            towerMain.canvas = mainCanvas;
            towerMain.main_canvas = mainCanvas.transform;
            towerMain.obj_fb = ButtonObj("Facebook", mainCanvas.transform, towerMain.Btn_AuthentFb_Click);
            LeaveEmpty(towerMain, HeldByTowerMain);
        }

        static void Managers()
        {
            gameManager = Add<GameManager>("GameManager");
            gameManager.minions = Minions;
            gameManager.majors = Majors;
            gameManager.flys = Flys;
            gameManager.minibosss = Minibosss;
            gameManager.bosss = Bosss;
            LeaveEmpty(gameManager, HeldByGameManager);
            Add<GameState>("GameState");
            soundManager = Add<SoundManager>("SoundManager");
            soundManager.audioSourceMusic = soundManager.gameObject.AddComponent<AudioSource>();
            soundManager.audioSourceMusic.loop = true;
            // PlayMusic(0) at home, 1 in battle, 2 in the kingdom
            soundManager.list_music = new List<AudioClip>
            {
                new AudioClip { name = "Home" }, new AudioClip { name = "Battle" }, new AudioClip { name = "Kingdom" },
            };
            iapManager = Add<IAPManager>("IAPManager");
            LeaveEmpty(iapManager, HeldByIAPManager);
            Add<AdsManager>("AdsManager");
            Add<ObjectsPooling>("ObjectsPooling");
        }

        /// <summary>Slot0…Slot20, in TowerMain.list_slot; an empty slot has no hero (id_hero -1).</summary>
        static void Slots()
        {
            var shop = towerMain.ShopListHero.GetComponent<ShopHeroHandler>();
            towerMain.list_slot = new Transform[SlotData.Length];
            for (int i = 0; i < SlotData.Length; i++)
            {
                var d = SlotData[i];
                var slot = Add<SlotController>("Slot" + i);
                slot.transform.position = new Vector3(d.x, d.y, 0);
                slot.gameObject.AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.75f);
                slot.gameObject.AddComponent<BoxCollider2D>();
                slot.id = d.id;
                slot.type = d.type;
                slot.id_hero = -1;
                slot.shophandler = shop;
                slot.gameObject.SetActive(d.active);
                towerMain.list_slot[i] = slot.transform;
            }
        }

        /// <summary>The archers' parent with the first archer (child 0, on the castle wall); the others
        /// are clones of the archer prefab.</summary>
        static void Archers()
        {
            towerMain.parentArcher = Obj("Archers", null).transform;
            towerMain.archer = ArcherPrefab();
            var prefab = towerMain.archer.GetComponent<ArCher>();
            LeaveEmpty(prefab, HeldByArcher);
            Done(towerMain.archer);
            var first = ArcherParts(Obj("ArCher", towerMain.parentArcher));
            first.transform.position = FirstArcherPosition;
            first.transform.rotation = Quaternion.Euler(0, 180, 0);
            first.objectToPool = prefab.objectToPool;
            LeaveEmpty(first, HeldByArcher);
            towerMain.archerFrist = first.gameObject;
        }

        static GameObject ArcherPrefab()
        {
            var archer = ArcherParts(Prefab("ArCher"));
            archer.objectToPool = ArrowPrefab();
            return archer.gameObject;
        }

        /// <summary>An archer: ArCher, its Spine skin, its animator, and child 0 where arrows start.</summary>
        static ArCher ArcherParts(GameObject g)
        {
            var archer = g.AddComponent<ArCher>();
            g.AddComponent<SkeletonAnimator>();
            g.AddComponent<MeshRenderer>();
            g.AddComponent<Animator>().clips.Add(new AnimatorClip { parameter = "isAttack", length = 0.3f });
            var shoot = Child(g, "ShootPoint");
            shoot.transform.localPosition = new Vector3(0.3f, 0.2f, 0);
            return archer;
        }

        static GameObject ArrowPrefab()
        {
            var arrow = Prefab("Arrow", typeof(rotateArrow), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Animator));
            var box = arrow.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.4f, 0.1f);
            var script = arrow.GetComponent<rotateArrow>();
            script.type_arrow = TYPE_ARROW.ARROW;
            script.anim = arrow.GetComponent<Animator>();
            return Done(arrow);
        }

        // ----- the hero shop (TowerMain.ShopListHero) and the detail panel (obj_detail_item) -----
        static void HeroShop()
        {
            var shop = Add<ShopHeroHandler>("ShopHeroHandler", mainCanvas.transform);
            var panel = Obj("Panel", shop.transform, typeof(Image));
            panel.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            var scroll = Obj("Scroll", panel.transform, typeof(ScrollRect), typeof(Image)).GetComponent<ScrollRect>();
            var grid = Obj("Grid", scroll.transform);
            scroll.content = (RectTransform)grid.transform;
            ButtonObj("Exit", panel.transform, shop.ExitShop);
            shop.scroll = scroll;
            shop.scrollTransform = (RectTransform)scroll.transform;
            shop.grid_hero = grid;
            shop.txt_title = Label("Title", panel.transform);
            shop.item_hero = Done(ShopItemPrefab());
            shop.gameObject.SetActive(false);
            towerMain.ShopListHero = shop.gameObject;
            towerMain.obj_detail_item = DetailPanel().gameObject;
        }

        static GameObject ShopItemPrefab()
        {
            var item = Prefab("ItemHeroHandler", typeof(ItemHeroHandler), typeof(Image), typeof(Button)).GetComponent<ItemHeroHandler>();
            var g = item.gameObject;
            Wire(g, item, "Item_Detail_Click");
            item.img_avt = Image(g, "Avatar");
            item.img_skill = Image(g, "Skill");
            item.txt_name = Text(g, "Name");
            item.txt_level = Text(g, "Level");
            item.obj_price = Child(g, "Price", typeof(Image));
            item.txt_price = Text(item.obj_price, "Text");
            item.obj_check = Child(g, "Check", typeof(Image));
            item.obj_check.SetActive(false);
            item.obj_highlight_item = Child(g, "Highlight", typeof(Image));
            item.obj_highlight_item.SetActive(false);
            return g;
        }

        /// <summary>The hero detail panel (the tutorial moves its equip button to child 4).</summary>
        static DetailHeroHandler DetailPanel()
        {
            var detail = Add<DetailHeroHandler>("DetailHeroHandler", mainCanvas.transform);
            var t = detail.transform;
            t.localScale = new Vector3(0.7f, 0.7f, 1);
            detail.txt_name_hero = Label("Name", t);
            detail.img_skill = Obj("Icon", t, typeof(Image)).GetComponent<Image>();
            var info = Obj("Info", t).transform;
            detail.txt_name_skill = Label("SkillName", info);
            detail.txt_mana = Label("Mana", info);
            detail.txt_countdown = Label("Countdown", info);
            detail.txt_speed_attack = Label("Speed", info);
            detail.txt_damage = Label("Damage", info);
            detail.txt_hit = Label("Hit", info);
            detail.txt_des = Label("Description", info);
            detail.txt_level_skill = Label("LevelSkill", info);
            detail.txt_level = Label("Level", info);
            detail.img_skill_info = Obj("SkillIcon", t, typeof(Image)).GetComponent<Image>();
            detail.obj_buy = ButtonObj("Buy", t, detail.BuyHero);
            detail.txt_price = Label("Price", detail.obj_buy.transform);
            detail.obj_equid = ButtonObj("Equip", t, detail.Btn_EquidHero_Click);
            detail.obj_upgrade = ButtonObj("Upgrade", t, detail.Btn_UpdateHero_Click);
            detail.txt_upgrade = Label("Price", detail.obj_upgrade.transform);
            detail.obj_takeoff = ButtonObj("TakeOff", t, detail.Btn_TakeOff_Click);
            detail.obj_skill_up = ButtonObj("SkillUp", t, detail.SkillUp);
            ButtonObj("Exit", t, detail.ExitPopup);
            detail.gameObject.SetActive(false);
            return detail;
        }

        static Text Label(string name, Transform parent) => Obj(name, parent, typeof(Text)).GetComponent<Text>();
        static GameObject ButtonObj(string name, Transform parent) => Obj(name, parent, typeof(Image), typeof(Button));

        static GameObject ButtonObj(string name, Transform parent, UnityAction click)
        {
            var b = ButtonObj(name, parent);
            b.GetComponent<Button>().onClick.AddListener(click);
            return b;
        }

        // ----- popups the start opens: the daily reward and the news center -----
        static void StartPopups()
        {
            towerMain.prb_daily_reward = Done(DailyRewardPrefab());
            towerMain.prb_nc = Done(NewsCenterPrefab());
        }

        static GameObject DailyRewardPrefab()
        {
            var daily = Prefab("DailyRewardController", typeof(DailyRewardController), typeof(Canvas)).GetComponent<DailyRewardController>();
            var panel = Child(daily.gameObject, "Panel", typeof(Image));
            panel.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            daily.txt_index_day = Text(panel, "ResetIn");
            daily.grid = Child(panel, "Grid").transform;
            Tap(panel, "Exit", daily, "Btn_Exit_Click");
            var item = Prefab("ItemRewardController", typeof(ItemRewardController), typeof(Image)).GetComponent<ItemRewardController>();
            item.img_icon = Image(item.gameObject, "Icon");
            item.txt_value = Text(item.gameObject, "Value");
            item.txt_day = Text(item.gameObject, "Day");
            item.img_rewarded = Child(item.gameObject, "Rewarded", typeof(Image));
            item.img_rewarded.SetActive(false);
            daily.prb_item_reward = Done(item.gameObject);
            return daily.gameObject;
        }

        /// <summary>The news center: tabs news and offer, the news list, an item's detail, and the panels
        /// (cash-in, event tops) that the items open.</summary>
        static GameObject NewsCenterPrefab()
        {
            var nc = Prefab("NCController", typeof(NCController), typeof(Canvas)).GetComponent<NCController>();
            var panel = Child(nc.gameObject, "Panel", typeof(Image));
            panel.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            nc.titlenews = Text(panel, "Title");
            nc.tab_news = Child(panel, "TabNews", typeof(Image), typeof(Button)).GetComponent<Button>();
            Wire(nc.tab_news.gameObject, nc, "Btn_Tab_Click", 0);
            nc.tab_news_select = Child(nc.tab_news.gameObject, "Select", typeof(Image));
            nc.tab_offer = Child(panel, "TabOffer", typeof(Image), typeof(Button)).GetComponent<Button>();
            Wire(nc.tab_offer.gameObject, nc, "Btn_Tab_Click", 1);
            nc.tab_offer_select = Child(nc.tab_offer.gameObject, "Select", typeof(Image));
            nc.obj_news = Child(panel, "News");
            nc.obj_scrollview = Child(nc.obj_news, "ScrollView", typeof(ScrollRect));
            nc.obj_content = Child(nc.obj_scrollview, "Content");
            nc.obj_detail = Child(nc.obj_news, "Detail", typeof(ItemDetailNewsHandler));
            nc.obj_nonews = Child(nc.obj_news, "NoNews", typeof(Text));
            nc.obj_nonews.GetComponent<Text>().text = "No news";
            nc.obj_Cash_In = Child(nc.obj_news, "CashIn");
            nc.obj_Reward_Top = Child(nc.obj_news, "RewardTop");
            foreach (var g in new[] { nc.obj_detail, nc.obj_nonews, nc.obj_Cash_In, nc.obj_Reward_Top }) g.SetActive(false);
            nc.obj_offer = Child(panel, "Offer");
            nc.title = Text(nc.obj_offer, "Title");
            nc.imgBG = Image(nc.obj_offer, "Background");
            nc.btnname = Text(Child(nc.obj_offer, "Download", typeof(Image), typeof(Button)), "Text");
            nc.obj_offer.SetActive(false);
            Tap(panel, "Exit", nc, "Btn_Exit_Click");
            nc.prb_item_news = Done(NewsItemPrefab());
            return nc.gameObject;
        }

        static GameObject NewsItemPrefab()
        {
            var item = Prefab("ItemNCHandler", typeof(ItemNCHandler), typeof(Image), typeof(Button)).GetComponent<ItemNCHandler>();
            item.img_item = Child(item.gameObject, "Image", typeof(RawImage)).GetComponent<RawImage>();
            item.txt_title = Text(item.gameObject, "Title");
            var time = Child(item.gameObject, "Time", typeof(Image));
            item.txt_start_time = Text(time, "Start");
            item.txt_end_time = Text(time, "End");
            return item.gameObject;
        }

        // ----- prefabs loaded from Resources at the start -----
        static void RegisterPrefabs()
        {
            for (int id = 0; id < HeroNames.Length; id++) Resources.Register("Heros/" + HeroNames[id], HeroPrefab(HeroNames[id], id));
            for (int id = 0; id < MineNames.Length; id++) Resources.Register("Heros/" + MineNames[id], MinePrefab(MineNames[id], id));
        }

        /// <summary>A hero or tower: Hero with its id and name_Hero, the collider a tap hits, child 0 the
        /// body (renderer, animator whose attack sends "Attack" to BodyHero), child 1 the mana bar,
        /// child 2 the point its shots start from.</summary>
        static GameObject HeroPrefab(string name, int id)
        {
            var hero = Prefab(name, typeof(Hero)).GetComponent<Hero>();
            var g = hero.gameObject;
            hero.id = id;
            hero.name_Hero = (NAME_HERO)id;
            g.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.5f);
            var body = Child(g, "Body", typeof(MeshRenderer), typeof(SkeletonAnimator), typeof(BodyHero));
            hero.anim = body.AddComponent<Animator>();
            hero.anim.clips.Add(new AnimatorClip { parameter = "isAttack", length = 0.34f, events = { new AnimationEvent { functionName = "Attack", time = 0.2f } } });
            hero.spr_mana = Child(g, "Mana", typeof(SpriteRenderer));
            hero.spr_mana.transform.localPosition = new Vector3(0, -0.9f, 0);
            hero.spriteRendenrer_Mana = hero.spr_mana.GetComponent<SpriteRenderer>();
            var start = Child(g, "StartPoint");
            start.transform.localPosition = new Vector3(0.3f, 0.5f, 0);
            Child(start, "Flame");
            Child(start, "End").transform.localPosition = new Vector3(3, 0, 0);
            hero.startPoint = start.transform;
            LeaveEmpty(hero, HeroTargets);
            Done(g);
            return g;
        }

        /// <summary>A mine building: Mine_Library with its id (0 books, 1 ore) and the bar that shows how
        /// full it is.</summary>
        static GameObject MinePrefab(string name, int id)
        {
            var mine = Prefab(name, typeof(Mine_Library), typeof(SpriteRenderer)).GetComponent<Mine_Library>();
            mine.id = id;
            mine.trans_time = Child(mine.gameObject, "Bar", typeof(SpriteRenderer)).transform;
            mine.trans_time.localPosition = new Vector3(0, 1.2f, 0);
            return Done(mine.gameObject);
        }

        /// <summary>The targets a hero picks at run time (Hero.target…): its prefab holds none.</summary>
        static readonly string[] HeroTargets = Array.ConvertAll(
            Array.FindAll(typeof(Hero).GetFields(), f => f.Name.StartsWith("target") && f.FieldType == typeof(GameObject)), f => f.Name);

    }
}
