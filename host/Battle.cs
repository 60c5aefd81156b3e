// The battle: the enemies that ObjectsPooling releases, the castle they attack, the soldiers,
// arrows, bullets and skill effects of the heroes, their animator clips (the art's animation
// events), and the wave's panels (win, game over, reward video, replay menu, gifts).
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The enemies of the record (player.json "enemy"), by id: each is an ObjectsPooling
        /// prefab of that name.</summary>
        static readonly string[] EnemyNames =
        {
            "Goblin", "Ogre", "Bat", "Warlord", "Dragon", "Orc", "Skeleton", "Wolf", "Bandit Raider", "Troll",
            "Knight", "Shaman", "Berserker", "Golem", "Harpy", "Wyvern", "Giant", "Lich", "Demon King", "Kraken", "Titan",
        };
        /// <summary>Enemies that shoot at the castle from their range instead of striking it.</summary>
        static readonly string[] FarEnemies = { "Shaman", "Lich", "Dragon", "Kraken" };

        static List<GameObject> enemyPrefabs;

        static partial void RegisterBattle()
        {
            enemyPrefabs = EnemyNames.Select(EnemyPrefab).ToList();
            Resources.Register("SpawnEffect/Popup_Rate", Done(RatePopup()));
            ArmHero("Bowman", HeroArrow("Bowman Arrow"));
            foreach (var name in new[] { "Sniper", "Ice Wizard", "Sharpshooter", "Venomancer", "Storm Wizard", "Fire Wizard", "Wraith" })
                ArmHero(name, HeroBullet(name + " Bullet", "Arrow", TYPE_ARROW.ARROW));
            ArmHero("Assassin", HeroBullet("Assassin Bullet", "Arrow_Assasin", TYPE_ARROW.ARROW));
            ArmHero("Ice Tower", HeroBullet("Ice Tower Bullet", "Arrow", TYPE_ARROW.ICE_TOWER));
            ArmHero("Frostbreath Tower", FrostBreath());
            foreach (var name in new[] { "Swordsman", "Druid", "Warrior Necromancer", "Alchemist" })
                HeroOf(name).soliderPrefab = Soldier(name + " Soldier", null, 0, name == "Swordsman");
            HeroOf("Elf").soliderPrefab = Soldier("Elf Soldier", HeroArrow("Elf Soldier Arrow"), 0, false);
            HeroOf("Archer Necromancer").soliderPrefab = Soldier("Archer Necromancer Soldier", HeroArrow("Archer Necromancer Soldier Arrow"), 0, false);
            var mageBullet = HeroBullet("Mage Necromancer Soldier Bullet", "Arrow", TYPE_ARROW.ARROW);
            mageBullet.GetComponent<Bullet>().isSolider = true;
            HeroOf("Mage Necromancer").soliderPrefab = Soldier("Mage Necromancer Soldier", mageBullet, 1, false);
            SkillEffect("Ice Wizard", "skill_ice", new Vector2(2, 4));
            SkillEffect("Venomancer", "skill_venomancer", new Vector2(3, 4));
            SkillEffect("Storm Wizard", "skill_stormwizard", new Vector2(1, 2));
            SkillEffect("Fire Wizard", "skill_firewizard", new Vector2(3, 4));
            SkillEffect("Witch Doctor", "skill_witchdoctor", new Vector2(3, 4));
            var flame = HeroOf("Flamethrower").startPoint.GetChild(0).gameObject;
            flame.tag = "skill_flamethrower";
            var fire = flame.AddComponent<BoxCollider2D>();
            fire.isTrigger = true;
            fire.offset = new Vector2(0.5f, -0.8f);
            flame.SetActive(false);
        }

        static partial void BuildBattle()
        {
            var tower = Object.FindObjectOfType<TowerMain>();
            var game = Object.FindObjectOfType<GameManager>();
            tower.gameObject.tag = "Player";
            tower.archer.GetComponent<ArCher>().objectToPool.tag = "Arrow";
            Object.FindObjectOfType<ObjectsPooling>().list_prefab = enemyPrefabs;
            var canvas = tower.main_canvas;
            game.btn_buy_gold = BuyButton("BuyGold", canvas, tower.Btn_ShopGold_Click);
            game.btn_buy_gem = BuyButton("BuyGem", canvas, () => tower.Btn_GoToShop_Click(3));
            game.checkCreat = Obj("CheckCreat", null).transform;
            game.checkCreat.position = new Vector3(-4f, -1.8f, 0);
            game.wavetime = Filled(Obj("WaveTime", canvas, typeof(Image)), 1);
            game.panelwin = ResultPanel("PanelWin", canvas, "Victory");
            game.txt_win_reward = Label("Reward", game.panelwin.transform);
            game.panelgameover = ResultPanel("PanelGameOver", canvas, "Defeat");
            Label("Hint", game.panelgameover.transform);
            game.obj_reward_video = Obj("RewardVideo", canvas, typeof(Image));
            game.txt_reward_video = Label("Gold", game.obj_reward_video.transform);
            game.obj_reward_video.SetActive(false);
            game.prb_replay_mode = Done(ReplayMenu());
            game.prb_popup_replay = Done(Popup("PopupReplay", "OK", "Cancel", "Use & hyperloop pass(es) to win this wave?"));
            game.prb_popup_gift = Done(Popup("PopupGift", "You got a gift: 5 auto waves", "Image", "OK"));
        }

        // ----- enemies -----

        /// <summary>An enemy: Enemy on layer 10 with tag Enemy, its body and trigger; child 0 the hp
        /// bar (child 0 its fill), child 1 the body (animator, ActionEnemy; child 0 the point that
        /// shots aim at), child 2 the point its own shots start from, child 3 the gold it pays
        /// (child 0 its text).</summary>
        static GameObject EnemyPrefab(string name, int id)
        {
            var enemy = Prefab(name, typeof(Enemy)).GetComponent<Enemy>();
            var g = enemy.gameObject;
            g.tag = "Enemy";
            g.layer = 10;
            bool boss = Bosss.Contains(name);
            enemy.info.id = id;
            enemy.info.isboss = boss;
            enemy.info.type = Flys.Contains(name) ? Enemy.TypeEnemy.Fly : Enemy.TypeEnemy.Walk;
            enemy.info.typeAttack = FarEnemies.Contains(name) ? Enemy.TypeAttackEnemy.farAttack : Enemy.TypeAttackEnemy.nearAttack;
            g.AddComponent<Rigidbody2D>().gravityScale = 0;
            var box = g.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = boss ? new Vector2(2.4f, 2.4f) : new Vector2(1.6f, 1.4f);
            box.offset = new Vector2(0, box.size.y / 2);
            enemy.frameHp = Child(g, "Hp");
            enemy.frameHp.transform.localPosition = new Vector3(0, box.size.y + 0.2f, 0);
            Filled(Child(enemy.frameHp, "Fill"), 1);
            var body = Child(g, "Body", typeof(MeshRenderer), typeof(ActionEnemy));
            Child(body, "HitPoint").transform.localPosition = new Vector3(0, box.size.y / 2, 0);
            body.AddComponent<Animator>().clips.AddRange(new[]
            {
                Clip("attack", 0.6f, ("Attack", 0.3f, 0), ("EndAttack", 0.55f, null)),
                Clip("dead", 1.2f, ("DesGameObject", 1.1f, null)),
            });
            Child(g, "ShootPoint").transform.localPosition = new Vector3(-0.4f, box.size.y * 0.6f, 0);
            var gold = Child(g, "Gold");
            gold.transform.localPosition = new Vector3(0, box.size.y, 0);
            Child(gold, "Text", typeof(TextMesh));
            if (enemy.info.typeAttack == Enemy.TypeAttackEnemy.farAttack)
            {
                var shot = Projectile(name + " Shot", "BulletEnemy", typeof(rotateArrow));
                shot.GetComponent<rotateArrow>().type_arrow = TYPE_ARROW.ARROW;
                enemy.objectToPool = Done(shot);
            }
            return Done(g);
        }

        static AnimatorClip Clip(string parameter, float length, params (string method, float time, object arg)[] events)
        {
            var clip = new AnimatorClip { parameter = parameter, length = length };
            foreach (var e in events) clip.events.Add(new AnimationEvent { functionName = e.method, time = e.time, parameter = e.arg });
            return clip;
        }

        // ----- what heroes shoot and summon -----

        static Hero HeroOf(string name) => Resources.Load<GameObject>("Heros/" + name).GetComponent<Hero>();
        static void ArmHero(string name, GameObject shot) => HeroOf(name).objectToPool = shot;

        static GameObject Projectile(string name, string tag, System.Type script)
        {
            var g = Prefab(name, script, typeof(SpriteRenderer), typeof(Rigidbody2D));
            g.tag = tag;
            var box = g.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.6f, 0.15f);
            return g;
        }

        /// <summary>An arrow on a ballistic arc (rotateArrow): it hits the first enemy it touches.</summary>
        static GameObject HeroArrow(string name)
        {
            var g = Projectile(name, "Arrow", typeof(rotateArrow));
            g.GetComponent<rotateArrow>().type_arrow = TYPE_ARROW.ARROW;
            return Done(g);
        }

        /// <summary>A bullet (Bullet) that flies at its target's hit point; a tower's bullet first
        /// rises on an arc, so it keeps gravity.</summary>
        static GameObject HeroBullet(string name, string tag, TYPE_ARROW type)
        {
            var g = Projectile(name, tag, typeof(Bullet));
            var bullet = g.GetComponent<Bullet>();
            bullet.type_arrow = type;
            bullet.timeExplosion = 0.2f;
            bullet.anim = g.AddComponent<Animator>();
            g.GetComponent<Rigidbody2D>().gravityScale = type == TYPE_ARROW.ARROW ? 0 : 1;
            return Done(g);
        }

        /// <summary>The frost-breath tower's shell: child 0 turns it to its target; its blast
        /// (the capsule) opens where it lands.</summary>
        static GameObject FrostBreath()
        {
            var g = Projectile("Frostbreath Shell", "Arrow", typeof(Bullet));
            var bullet = g.GetComponent<Bullet>();
            bullet.type_arrow = TYPE_ARROW.FROSTBREATH_TOWER;
            bullet.timeExplosion = 0.5f;
            bullet.anim = g.AddComponent<Animator>();
            var blast = g.AddComponent<CapsuleCollider2D>();
            blast.isTrigger = true;
            blast.enabled = false;
            Child(g, "Look");
            return Done(g);
        }

        /// <summary>A soldier: Solider with tag Hero and its trigger; child 0 the hp bar (child 0 its
        /// fill), child 1 the body (animator, BodySolider; child 0 where its shots start). A soldier
        /// with a shot attacks from afar; shotKind is the attack event's argument (0 an arrow, 1 a
        /// bullet).</summary>
        static GameObject Soldier(string name, GameObject shot, int shotKind, bool swordsman)
        {
            var soldier = Prefab(name, typeof(Solider)).GetComponent<Solider>();
            var g = soldier.gameObject;
            g.tag = "Hero";
            g.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            soldier.isSwordman = swordsman;
            var box = g.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.8f, 1.2f);
            box.offset = new Vector2(0, 0.6f);
            var hp = Child(g, "Hp");
            hp.transform.localPosition = new Vector3(0, 1.4f, 0);
            Filled(Child(hp, "Fill"), 1);
            var body = Child(g, "Body", typeof(MeshRenderer), typeof(BodySolider));
            Child(body, "ShootPoint").transform.localPosition = new Vector3(0.3f, 0.6f, 0);
            body.AddComponent<Animator>().clips.AddRange(new[]
            {
                Clip("attack", 0.6f, ("Attack", 0.3f, shotKind), ("EndAttack", 0.55f, null)),
                Clip("dead", 0.6f, ("EndDead", 0.5f, null)),
            });
            if (shot != null)
            {
                soldier.info.typeAttack = Solider.TypeAttackSolider.farAttack;
                soldier.objectToPool = shot;
            }
            return Done(g);
        }

        /// <summary>A wizard's skill: the effect with its tag and trigger (its animator plays the
        /// skill's sound), cast by the auto waves where the hero stands or by the player through the
        /// target that is dragged onto the enemies (DragTargetSkill, child 0 the marker).</summary>
        static void SkillEffect(string hero, string tag, Vector2 size)
        {
            var effect = Prefab(hero + " Skill", typeof(Sound_Skill), typeof(SpriteRenderer));
            effect.tag = tag;
            var box = effect.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = size;
            effect.AddComponent<Animator>().clips.Add(Clip(null, 30, ("PlaySoundSkill", 0.1f, null)));
            var target = Prefab(hero + " Target", typeof(DragTargetSkill));
            Child(target, "Marker", typeof(SkeletonGraphic));
            target.GetComponent<DragTargetSkill>().obj_effect_skill = Done(effect);
            var h = HeroOf(hero);
            h.obj_effect_skill = effect;
            h.obj_target_skill = Done(target);
        }

        // ----- the wave's panels -----

        /// <summary>A buy button of the top bar; child 2 is its plus sign, hidden in battle.</summary>
        static GameObject BuyButton(string name, Transform parent, UnityAction click)
        {
            var b = ButtonObj(name, parent, click);
            b.AddComponent<ScaleButton>();
            Obj("Icon", b.transform, typeof(Image));
            Label("Text", b.transform);
            Obj("Plus", b.transform, typeof(Image));
            return b;
        }

        /// <summary>The win or game-over panel: child 1 holds the VIP bonus rows (meika, daimyo,
        /// shogun), each with its badge and its exp and gold buttons (child 0 their texts).</summary>
        static GameObject ResultPanel(string name, Transform parent, string title)
        {
            var panel = Obj(name, parent, typeof(Image));
            Label("Title", panel.transform).text = title;
            var rows = Obj("Vip", panel.transform);
            foreach (var row in new[] { "Meika", "Daimyo", "Shogun" })
            {
                var r = Obj(row, rows.transform);
                ButtonObj("Badge", r.transform);
                Label("Text", ButtonObj("Exp", r.transform).transform);
                Label("Text", ButtonObj("Gold", r.transform).transform);
            }
            panel.SetActive(false);
            return panel;
        }

        /// <summary>The replay menu: child 0 the panel with the items normal, pass ×1, ×5, ×10
        /// (RePlayModeHandler0…3) and the exit button (child 4).</summary>
        static GameObject ReplayMenu()
        {
            var menu = Prefab("ReplayMode", typeof(Canvas));
            var panel = Child(menu, "Panel", typeof(Image));
            string[] texts = { "Replay", "Hyperloop x1", "Hyperloop x5", "Hyperloop x10" };
            for (int i = 0; i < 4; i++)
            {
                var item = Child(panel, "RePlayModeHandler" + i, typeof(RePlayModeHandler), typeof(Image), typeof(Button));
                item.GetComponent<RePlayModeHandler>().id = i;
                Text(item, "Text").text = texts[i];
                var selected = Child(item, "Selected", typeof(Image));
                selected.SetActive(false);
                item.GetComponent<RePlayModeHandler>().obj_selected = selected;
                Wire(item, item.GetComponent<RePlayModeHandler>(), "Btn_RePlay_Click");
            }
            Child(panel, "Exit", typeof(Image), typeof(Button));
            return menu;
        }

        /// <summary>A popup: child 0 the panel with its parts in order, each its message (a text with
        /// spaces), an image or a button.</summary>
        static GameObject Popup(string name, params string[] parts)
        {
            var popup = Prefab(name, typeof(Canvas));
            var panel = Child(popup, "Panel", typeof(Image));
            foreach (var part in parts)
                if (part.Contains(' ')) Text(panel, "Message").text = part;
                else if (part == "Image") Child(panel, part, typeof(Image));
                else Child(panel, part, typeof(Image), typeof(Button));
            return popup;
        }

        static GameObject RatePopup()
        {
            var popup = Prefab("Popup_Rate", typeof(PopupRateHandler), typeof(Canvas));
            var panel = Child(popup, "Panel", typeof(Image));
            Text(panel, "Message").text = "Do you enjoy the game? Rate us!";
            var rate = popup.GetComponent<PopupRateHandler>();
            Tap(panel, "OK", rate, "Btn_Ok_Click");
            Tap(panel, "Cancel", rate, "Btn_Cancel_Click");
            return popup;
        }
    }
}
