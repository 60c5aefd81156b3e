/*
 * Drives one hero or tower placed in a slot: it loads its stats, picks enemies, fires pooled
 * projectiles, summons soldiers and casts mana-bar skills. While the game state is PLAYING,
 * FixedUpdate calls SkillHero each fixed step. SkillHero dispatches on name_Hero to a per-type
 * routine that picks a target among layer-10 colliders, counts time and starts the attack
 * animation; Normal_Attack, called from outside this file, then spawns the projectile for ranged
 * types. The x scale of spr_mana is the cooldown state: a skill needs it at 1 or more, plus enough
 * TowerMain mana, and SetSpriteMana pays the cost and tweens it back. Taps go through OnMouseDown
 * in manual mode, while auto mode raises isStartCoroutine and lets SequenceAuto walk the slots
 * calling SkillHeroAuto. Leaving PLAYING resets bars, timers, sound counters and soldiers.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class Hero : ObjectPooling
{
    /// <summary>
    /// Static event shared by every Hero instance. Each enabled Hero attaches SetTimeCooldown in
    /// OnEnable, so one ActiveSkill call, raised from the Oracle skill, shortens the refilling bars
    /// of all enabled heroes at once.
    /// </summary>
    public static event EventSkilHero OnActiveSkill;
    /// <summary>
    /// Raises OnActiveSkill for all subscribed heroes; the null check skips the call when no Hero
    /// is enabled and the event has no handlers.
    /// </summary>
    public void ActiveSkill()
    {
        // Reading the static field into the condition and invoking it directly assumes handlers
        // are only added or removed on the main thread, as OnEnable and OnDisable do.
        if (OnActiveSkill != null)
            OnActiveSkill();
    }
    /// <summary>
    /// Filled from the item model in GetData. Sound keys are built from it as "SoundHero/" plus the
    /// lowercase name plus a suffix such as "_atk", "_skill" or "_fly", and spawned soldiers are
    /// named this value plus "_Child".
    /// </summary>
    public string nameHero = string.Empty;
    public int testid;
    /// <summary>
    /// Base damage per shot or soldier. Several routines scale it by stat as a percentage: for
    /// example, bowman arrows with damage 50 and stat 20 deal 50 * 20 / 100 = 10, and Viper rockets
    /// with stat 20 deal 50 * 1.2 = 60.
    /// </summary>
    public ObscuredFloat damage = 0;

    /// <summary>
    /// Attacks per second for the timed routines. The wait between shots is 1 / attackSpeed, so 2
    /// gives a shot every 0.5 s and 0.5 gives one every 2 s.
    /// </summary>
    public ObscuredFloat attackSpeed = 0;

    /// <summary>
    /// Seconds the mana bar takes to refill after a cast. GetData lowers it by stat_cooldown per
    /// skill level, and SetSpriteMana tweens the bar's x scale back up over this time.
    /// </summary>
    public ObscuredFloat countdown = 0;

    /// <summary>
    /// Copied into each new soldier and into FrostBreath bullets, and used as a size factor for the
    /// VineWhip hit area.
    /// </summary>
    public ObscuredFloat rangeAttack = 0;

    /// <summary>
    /// Soldier count from GetData. Swordman loops over this value, while the other summoners read
    /// sum_summon from the item model at cast time.
    /// </summary>
    public ObscuredInt sumsummon = 0;

    /// <summary>
    /// Soldier lifetime. Zero or below makes soldiers immortal (Hp and timelife both
    /// Mathf.Infinity); a positive value gives Hp 100 and this lifetime.
    /// </summary>
    public ObscuredFloat timelife = 0;

    /// <summary>
    /// Cost in TowerMain mana per cast. OnMouseDown, SkillHero and SkillHeroAuto only reach a skill
    /// when current_mana is at least this, and SetSpriteMana subtracts it.
    /// </summary>
    public ObscuredInt mana = 0;

    /// <summary>
    /// Skill strength, set in GetData as base stat plus stat_level times the skill level. Most
    /// skills read it as a percent. Turret reads it as seconds between volleys, FlameThrower as
    /// seconds the flame stays on, and Sharpshooter and Sniper as a percent chance.
    /// </summary>
    public ObscuredFloat stat;

    /// <summary>
    /// Per-level increments from the item model. GetData multiplies each by level_skill_1:
    /// stat_level is added to stat, stat_mana is added to mana, and stat_cooldown is subtracted
    /// from countdown.
    /// </summary>
    public ObscuredFloat stat_level;

    public ObscuredInt stat_mana;

    public ObscuredInt stat_cooldown;

    /// <summary>
    /// Cooldown bar object. Its localScale.x runs from 0 to 1: casting sets it to 0, and a skill is
    /// only allowed again once it is back to 1 or more.
    /// </summary>
    public GameObject spr_mana;
    /// <summary>
    /// Collider that receives taps. FixedUpdate turns it on while playing and off otherwise, but
    /// outside the tutorial only.
    /// </summary>
    private BoxCollider2D box;
    /// <summary>
    /// Set to spr_mana_red while the bar refills. It goes back to spr_mana_blue when the tween
    /// completes or when the game leaves PLAYING.
    /// </summary>
    public SpriteRenderer spriteRendenrer_Mana;
    public Sprite spr_mana_red;
    public Sprite spr_mana_blue;
    /// <summary>
    /// Main animator. Every attack sets its "isAttack" bool to true, and InvokeAnim clears it after
    /// a delay chosen per hero type.
    /// </summary>
    public Animator anim;
    /// <summary>
    /// Effect placed at the chosen enemy by the auto variants of the targeted skills, then
    /// destroyed after a few seconds.
    /// </summary>
    public GameObject obj_effect_skill;
    /// <summary>
    /// Prefab that the manual targeted skills put on the main canvas. It receives this hero's id,
    /// and the game is paused with timeScale 0 as it appears.
    /// </summary>
    public GameObject obj_target_skill;
    [HeaderAttribute("ListSolider")]
    public List<GameObject> soliderHero = new List<GameObject>();
    /// <summary>
    /// Current target for each hero type. A target stays cached across fixed steps until it becomes
    /// inactive, reaches 0 Hp or passes maxx, at which point the owning routine clears or replaces
    /// it.
    /// </summary>
    public GameObject targetAttackWraith, targetAttackIceTower, targetAttackFireTower,
    targetAttackLightningTower, targetAttackFrostBreathTower, targetAttackCyclop, targetAttackAssasin,
    targetAttackSnipper, targetAttackSharpShooter, targetAttackIceWinzard, targetAttackBulletIceWinzard, targetAttackVenomancer,
    targetAttackBulletVenomancer, targetbowman1, targetbowman2, targetAttackStormWizard, targetAttackStormWizardAuto,
    targetAttackFireWizard, targetAttackFireWizardAuto, targetAttackWitchDoctorAuto, targetAttackTurret1, targetAttackTurret2,
    targetAttackTurret3, targetAttackVineWhip, targetAttackViper;

    /// <summary>
    /// Starting value copied into timeAttack in Start, so a tower's first shot can come sooner or
    /// later than a full interval.
    /// </summary>
    public float timeAttackStart;
    /// <summary>
    /// Shared shot timer for the tower-style routines: IceTower, FrostBreath, FireTower, Turret,
    /// Lightning, FlameThrower, VineWhip, Viper and Cyclop. The other types keep their own timers,
    /// declared further down.
    /// </summary>
    private ObscuredFloat timeAttack;
    [HeaderAttribute("SoliderPrefab")]
    public GameObject soliderPrefab;
    /// <summary>
    /// Muzzle point for projectiles. For FlameThrower, child 0 is the flame object and child 1
    /// marks its far end.
    /// </summary>
    public Transform startPoint;
    /// <summary>
    /// Index into NetWorkManager.list_model_item and list_model_state. It is used by GetData and by
    /// the summon counts, and is passed to the target-skill UI.
    /// </summary>
    public ObscuredInt id;
    /// <summary>
    /// One-shot guards for the passive heroes, so each multiplies enemy gold or exp only once.
    /// EventGetData clears them when stats are reloaded.
    /// </summary>
    private bool isMerchant = false, isScholar = false, isTreeofKnowled = false, isTreeofGold = false;
    public NAME_HERO name_Hero;
    /// <summary>
    /// Set once Druid or Achemist have summoned, because SkillHero calls them every fixed step;
    /// FixedUpdate clears it outside PLAYING so they summon again next time play starts.
    /// </summary>
    private bool isplay = false;
    [HeaderAttribute("LightningTower")]
    public GameObject bulletLightningTower, effectLightningTower;
    /// <summary>
    /// Throttle counter for tower sounds; each routine compares it with its own threshold.
    /// FixedUpdate sets it to 5 outside PLAYING, which meets every threshold used here, so the
    /// first shot after resuming always qualifies.
    /// </summary>
    public int onsoundtower = 0;
    [HeaderAttribute("Flamethrower")]
    private float disFlamethrower;
    // Use this for initialization
    void Start()
    {
        timeAttack = timeAttackStart;
        // World x at 95% of the viewport width. Target selection only accepts enemies with x below
        // this line, and cached targets at x greater than maxx are dropped.
        maxx = Camera.main.ViewportToWorldPoint(new Vector3(0.95f, 0)).x;
        box = GetComponent<BoxCollider2D>();
        // Prepares the ObjectPooling base class's projectile pool, which GetPooledObject draws
        // from in every shooting routine.
        StartObjectPooling();
        // During the tutorial the IceWizard collider starts disabled so it cannot be tapped.
        // FixedUpdate only toggles colliders outside the tutorial, so it stays off there.
        if (name_Hero == NAME_HERO.ICEWIZARD && NetWorkManager.Instance.isTutorial == true)
            box.enabled = false;
        // Only FlameThrower needs the flame length, so other types skip touching startPoint's
        // children.
        if (name_Hero == NAME_HERO.FLAMETHROWER)
            disFlamethrower = Vector2.Distance(startPoint.position, startPoint.transform.GetChild(1).position);
    }
    /// <summary>
    /// Starts a cooldown after a cast. It shows the red sprite, tweens the bar's x scale to the
    /// given value over countdown seconds and then calls EventCompleteSetMana. It also pays mana
    /// from TowerMain. Callers zero the bar first; 1.01 still satisfies the later "at least 1"
    /// checks.
    /// </summary>
    void SetSpriteMana(float scale)
    {
        spriteRendenrer_Mana.sprite = spr_mana_red;
        spr_mana.transform.DOScaleX(scale, countdown).OnComplete(EventCompleteSetMana);
        // The cost is paid here rather than in each skill, so every caller of SetSpriteMana spends
        // mana exactly once per cast.
        TowerMain.Instance.current_mana -= mana;
        TowerMain.Instance.SetManaTower(TowerMain.Instance.current_mana);
    }
    /// <summary>
    /// Tween completion: restores the blue sprite and clears isskill, which lets the guarded summon
    /// skills cast again.
    /// </summary>
    private void EventCompleteSetMana()
    {
        spriteRendenrer_Mana.sprite = spr_mana_blue;
        isskill = false;
    }
    /// <summary>
    /// Heals the tower by stat percent of max hp, capped at full. With hp 1000 and stat 20 the
    /// threshold is 800: at 700 hp the heal adds 200 to give 900, while at 850 hp it sets
    /// current_hp straight to 1000.
    /// </summary>
    private void SetHP()
    {
        if (TowerMain.Instance.current_hp <= TowerMain.Instance.hp * (1 - (stat / 100f)))
        {
            // The heal amount is truncated to int, so 1000 * 0.155 = 155.0 adds 155, and 999 * 0.1
            // = 99.9 adds 99.
            TowerMain.Instance.current_hp += (int)(TowerMain.Instance.hp * (stat / 100f));
            TowerMain.Instance.SetHealthTower();
        }
        else
        {
            TowerMain.Instance.current_hp = TowerMain.Instance.hp;
            TowerMain.Instance.SetHealthTower();
        }
    }
    /// <summary>
    /// Tap handler for manual casting. It only acts while PLAYING and not in auto mode. With too
    /// little mana it shows a hint and a mana effect; otherwise it dispatches to the manual variant
    /// for this hero type.
    /// </summary>
    private void OnMouseDown()
    {
        if (GameState.Instance.gamestate == STATE.PLAYING && !TowerMain.Instance.isAuto)
        {
            if (TowerMain.Instance.current_mana >= mana)
            {
                // Any accepted tap with enough mana turns off GameManager's enemy speed-up before
                // the skill runs.
                if (GameManager.Instance.isSpeedEnemy)
                    GameManager.Instance.isSpeedEnemy = false;
                switch (name_Hero)
                {
                    case NAME_HERO.BUILDER:
                        Skill_Builder();
                        break;
                    case NAME_HERO.COMMANDER:
                        StartCoroutine(Skill_Commander());
                        break;
                    case NAME_HERO.ORACLE:
                        Skill_Oracle();
                        break;
                    case NAME_HERO.SWORDMAN:
                        Skill_Swordman();
                        break;
                    case NAME_HERO.ICEWIZARD:
                        Skill_IceWizard_NotAuto();
                        break;
                    case NAME_HERO.BANDIT:
                        Skill_Bandit();
                        break;
                    case NAME_HERO.VENOMANCER:
                        Skill_Venomancer_NotAuto();
                        break;
                    case NAME_HERO.STORMWIZARD:
                        Skill_StormWizard_Not_Auto();
                        break;
                    case NAME_HERO.FIREZARD:
                        Skill_FireWizard_Not_Auto();
                        break;
                    case NAME_HERO.WITCH_DOCTOR:
                        Skill_WitchDoctor_Not_Auto();
                        break;
                    case NAME_HERO.ELF:
                        Skill_Elf();
                        break;
                    // A tap on this type is accepted but casts nothing; its skill runs from
                    // SkillHero instead.
                    case NAME_HERO.ARCHER_NECROMANCER:
                        break;
                }
            }
            else
            {
                NetWorkManager.Instance.ShowTextHint("Not Enough Mana");
                TowerMain.Instance.EffectMana();
            }
        }
    }
    /// <summary>
    /// Loads stats for item _id and folds in skill level level_skill_1. With base mana 30,
    /// stat_mana 5 and level 3, mana is 45. With cooldown 20, stat_cooldown 2 and level 3,
    /// countdown is 14. With base stat 10, stat_level 1.5 and level 3, stat is 14.5.
    /// </summary>
    public void GetData(int _id)
    {
        stat_level = NetWorkManager.Instance.list_model_item[_id].stat_level;
        stat_mana = NetWorkManager.Instance.list_model_item[_id].stat_mana;
        stat_cooldown = NetWorkManager.Instance.list_model_item[_id].stat_cooldown;
        // stat_level is cast to float so fractional per-level gains survive; mana and countdown
        // use int casts, so those increments are whole numbers.
        stat = NetWorkManager.Instance.list_model_item[_id].stat + (float)stat_level * NetWorkManager.Instance.list_model_state[_id].level_skill_1;
        nameHero = NetWorkManager.Instance.list_model_item[_id].name;
        damage = NetWorkManager.Instance.list_model_item[_id].damage;
        mana = NetWorkManager.Instance.list_model_item[_id].mana + (int)stat_mana * NetWorkManager.Instance.list_model_state[_id].level_skill_1;
        countdown = NetWorkManager.Instance.list_model_item[_id].cooldown - (int)stat_cooldown * NetWorkManager.Instance.list_model_state[_id].level_skill_1;
        attackSpeed = NetWorkManager.Instance.list_model_item[_id].speed_attack;
        timelife = NetWorkManager.Instance.list_model_item[_id].timelife;
        rangeAttack = NetWorkManager.Instance.list_model_item[_id].range_attack;
        sumsummon = NetWorkManager.Instance.list_model_item[_id].sum_summon;
    }
    /// <summary>
    /// Per-step dispatch while PLAYING. The whole switch is skipped while TowerMain mana is below
    /// this hero's cost, including for the auto-attacking types. Types that call Skill_Check only
    /// raise the auto-cast request, types with routines target and shoot, and the empty cases do
    /// nothing here.
    /// </summary>
    private void SkillHero()
    {
        // Proceeds when either bar reference is set; the skill routines then use spr_mana.
        if (spriteRendenrer_Mana != null || spr_mana != null)
        {
            if (TowerMain.Instance.current_mana >= mana)
            {
                switch (name_Hero)
                {
                    case NAME_HERO.BOWMAN:
                        {
                            Skill_Bowman();
                            break;
                        }
                    case NAME_HERO.SNIPER:
                        {
                            Skill_Snipper();
                            break;
                        }
                    case NAME_HERO.ASSASIN:
                        {
                            Skill_Assain();
                            break;
                        }
                    case NAME_HERO.BANDIT:
                        {
                            // For heroes with a manual skill, this only sets isStartCoroutine in
                            // auto mode; the cast itself happens later through SequenceAuto and
                            // SkillHeroAuto.
                            Skill_Check();
                            break;
                        }
                    case NAME_HERO.ICEWIZARD:
                        {
                            // IceWizard both requests an auto cast and runs its own auto-attack
                            // targeting in the same step.
                            Skill_Check();
                            Skill_IceWinzard();
                            break;
                        }
                    case NAME_HERO.FIREZARD:
                        {
                            Skill_Check();
                            SKill_FireWizard();
                            break;
                        }
                    case NAME_HERO.STORMWIZARD:
                        {
                            Skill_Check();
                            Skill_StormWizard();
                            break;
                        }
                    case NAME_HERO.ELF:
                        {
                            Skill_Check();
                            break;
                        }
                    case NAME_HERO.SWORDMAN:
                        {
                            Skill_Check();
                            break;
                        }
                    case NAME_HERO.SHARPSHOOTER:
                        {
                            Skill_Sharpshooter();
                            break;
                        }
                    case NAME_HERO.CANNONEER:
                        {
                            break;
                        }
                    case NAME_HERO.CYCLOP:
                        {
                            break;
                        }
                    case NAME_HERO.DRUID:
                        {
                            Skill_Driud();
                            break;
                        }
                    case NAME_HERO.MAGE_NECROMANCER:
                        {
                            Skill_Mage_Necromancer();
                            break;
                        }
                    case NAME_HERO.ARCHER_NECROMANCER:
                        {
                            Skill_Archer_Necromance();
                            break;
                        }
                    case NAME_HERO.WARRIOR_NECROMANCER:
                        {
                            Skill_Warrior_Necromance();
                            break;
                        }
                    case NAME_HERO.WITCH_DOCTOR:
                        {
                            break;
                        }
                    case NAME_HERO.ACHEMIST:
                        {
                            Skill_Achemist();
                            break;
                        }
                    case NAME_HERO.VENOMANCER:
                        {
                            Skill_Check();
                            Skill_Venomancer();
                            break;
                        }
                    case NAME_HERO.MERCHANT:
                        {
                            Skill_Merchant();
                            break;
                        }
                    case NAME_HERO.ORACLE:
                        {
                            Skill_Check();
                            break;
                        }
                    case NAME_HERO.BUILDER:
                        {
                            Skill_Check();
                            break;
                        }
                    case NAME_HERO.TREANT:
                        {
                            break;
                        }
                    case NAME_HERO.MOUNTAIN_KING:
                        {
                            break;
                        }
                    case NAME_HERO.IDOL:
                        {
                            break;
                        }
                    case NAME_HERO.WARAITH:
                        {
                            Skill_Wraith();
                            break;
                        }
                    case NAME_HERO.COMMANDER:
                        {
                            Skill_Check();
                            break;
                        }
                    case NAME_HERO.SCHOLAR:
                        {
                            Skill_Scholar();
                            break;
                        }
                    case NAME_HERO.TREEOFKNOWLED:
                        {
                            Skill_TreeofKnowled();
                            break;
                        }
                    case NAME_HERO.TREEOFGOLD:
                        {
                            Skill_TreeofGold();
                            break;
                        }
                    case NAME_HERO.BARRACK:
                        {
                            skill_Barrack();
                            break;
                        }
                    case NAME_HERO.ICETOWER:
                        {
                            Skill_IceTower();
                            break;
                        }
                    case NAME_HERO.FIRETOWER:
                        {
                            Skill_FireTower();
                            break;
                        }
                    case NAME_HERO.LIGHTNINGTOWER:
                        {
                            Skill_LightningTower();
                            break;
                        }
                    case NAME_HERO.FROSTBREATHTOWER:
                        {
                            Skill_FrostBreathTower();
                            break;
                        }
                    case NAME_HERO.TURRET:
                        {
                            Skill_Turret();
                            break;
                        }
                    case NAME_HERO.FLAMETHROWER:
                        {
                            Skill_FlameThrower();
                            break;
                        }
                    case NAME_HERO.VINEWHIP:
                        {
                            Skill_VineWhip();
                            break;
                        }
                    case NAME_HERO.VIPER:
                        {
                            Skill_Viper();
                            break;
                        }
                }
            }
        }
    }
    //Bandit
    private void Skill_Bandit()
    {
        if (TowerMain.Instance.current_mana >= mana)
        {
            Vector3 scale = spr_mana.transform.localScale;
            if (scale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING)
            {
                // Clearing the auto request here stops SequenceAuto from casting again on its
                // current pass.
                isStartCoroutine = false;
                scale.x = 0;
                spr_mana.transform.localScale = scale;
                SetSpriteMana(1);
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                anim.SetBool("isAttack", true);
                // A radius of Mathf.Infinity with mask 1 << 10 returns every collider on layer 10.
                // Each routine in this class uses this query to list its candidates and then reads
                // an Enemy component from them.
                Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
                List<GameObject> arrcreep = new List<GameObject>();
                for (int i = 0; i < colis.Length; i++)
                {
                    if (colis[i].gameObject.activeInHierarchy)
                        arrcreep.Add(colis[i].gameObject);
                }
                // Caps the tag at five enemies, in the array's order. With 8 active enemies only
                // the first five are tagged; with 3, all three are.
                if (arrcreep.Count > 5)
                {
                    for (int i = 0; i < 5; i++)
                        arrcreep[i].GetComponent<Enemy>().isbandit = true;
                }
                else
                {
                    for (int i = 0; i < arrcreep.Count; i++)
                        arrcreep[i].GetComponent<Enemy>().isbandit = true;
                }
                // The name string must match the InvokeAnim method; after 0.65 s it clears the
                // attack animation.
                Invoke("InvokeAnim", 0.65f);
            }
        }
    }
    /// <summary>
    /// Linear scan returning the first inactive entry, or null when every entry is active or the
    /// list is empty.
    /// </summary>
    private GameObject FindAvailableObject(List<GameObject> pooledObjects)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns a soldier placed at positionSummon, and callers activate it. A reused soldier only
    /// gets its position, Hp, timelife, idle state and facing reset; it keeps the damage, range and
    /// speed set when it was created. A new soldier is built from soliderPrefab and registered in
    /// both lists.
    /// </summary>
    public GameObject GetObjectList(List<GameObject> arrObject, Vector3 positionSummon)
    {
        GameObject go = FindAvailableObject(arrObject);
        if (go != null)
        {
            go.transform.position = positionSummon;
            // Immortal soldiers (timelife 0 or less) get infinite Hp and lifetime; otherwise the
            // soldier gets 100 Hp and this hero's timelife.
            if (timelife <= 0)
            {
                go.GetComponent<Solider>().info.Hp = Mathf.Infinity;
                go.GetComponent<Solider>().info.timelife = Mathf.Infinity;
            }
            else
            {
                go.GetComponent<Solider>().info.Hp = 100;
                go.GetComponent<Solider>().info.timelife = timelife;
            }
            go.GetComponent<Solider>().isAction = Solider.ActionSolider.idle;
            // Child 1's rotation is set to (0, 180, 0) on every reuse, so a recycled soldier faces
            // the same way as a newly built one.
            go.transform.GetChild(1).transform.eulerAngles = new Vector3(0, 180, 0);
            go.GetComponent<Solider>().isReadedData = true;
            return go;
        }
        else
        {
            // Reached when every pooled soldier is active, so the pool grows by one.
            go = Instantiate(soliderPrefab, transform.position, Quaternion.identity, TowerMain.Instance.SoliderParent);
            go.GetComponent<Solider>().info.name = nameHero + "_Child";
            go.GetComponent<Solider>().info.rangeAttack = rangeAttack;
            go.GetComponent<Solider>().info.speedAttack = attackSpeed;
            if (timelife <= 0)
            {
                go.GetComponent<Solider>().info.Hp = Mathf.Infinity;
                go.GetComponent<Solider>().info.timelife = Mathf.Infinity;
                // Only immortal soldiers scale damage by stat percent: damage 80 with stat 25
                // gives 20. Mortal soldiers get the full damage.
                go.GetComponent<Solider>().info.damage = (damage * (stat / 100f));
            }
            else
            {
                go.GetComponent<Solider>().info.damage = damage;
                go.GetComponent<Solider>().info.Hp = 100;
                go.GetComponent<Solider>().info.timelife = timelife;
            }
            go.GetComponent<Solider>().isAction = Solider.ActionSolider.idle;
            go.transform.GetChild(1).transform.eulerAngles = new Vector3(0, 180, 0);
            go.transform.position = positionSummon;
            soliderHero.Add(go);
            TowerMain.Instance.list_solider.Add(go);
            go.GetComponent<Solider>().isReadedData = true;
            return go;
        }
    }
    /// <summary>
    /// Pre-builds sum inactive soldiers and registers them in soliderHero and
    /// TowerMain.list_solider, so later GetObjectList calls can reuse them. Unlike GetObjectList,
    /// it assigns plain damage whatever timelife is.
    /// </summary>
    public void CreateSummon(int sum)
    {
        for (int i = 0; i < sum; i++)
        {
            GameObject go = Instantiate(soliderPrefab, transform.position, Quaternion.identity, TowerMain.Instance.SoliderParent);
            go.GetComponent<Solider>().info.name = nameHero + "_Child";
            go.GetComponent<Solider>().info.rangeAttack = rangeAttack;
            go.GetComponent<Solider>().info.damage = damage;
            go.GetComponent<Solider>().info.speedAttack = attackSpeed;
            if (timelife <= 0)
            {
                go.GetComponent<Solider>().info.Hp = Mathf.Infinity;
                go.GetComponent<Solider>().info.timelife = Mathf.Infinity;
            }
            else
            {
                go.GetComponent<Solider>().info.Hp = 100;
                go.GetComponent<Solider>().info.timelife = timelife;
            }
            go.transform.SetParent(TowerMain.Instance.SoliderParent);
            go.transform.GetChild(1).transform.eulerAngles = new Vector3(0, 180, 0);
            go.GetComponent<Solider>().isReadedData = true;
            // Soldiers are stored inactive so FindAvailableObject treats them as free for the next
            // summon.
            go.SetActive(false);
            soliderHero.Add(go);
            TowerMain.Instance.list_solider.Add(go);
        }
    }
    /// <summary>
    /// Three placement offsets from checkCreat for Swordman, used in order by soldier index.
    /// </summary>
    private Vector3[] arrplaceSSM ={
        new Vector3(-0.25f,-0.35f,0),
        new Vector3(1,0,0),
        new Vector3(0.25f,0.5f,0)
    };
    //Elf
    [HeaderAttribute("Elf")]
    private Vector3[] arrplaceElf = { new Vector3(-0.15f,-0.3f,0), new Vector3(1.15f,0,0), new Vector3(0.15f,0.45f,0) };

    /// <summary>
    /// Two placement offsets shared by the necromancers. Archer adds (0.15, 0.15), Warrior adds
    /// (0.1, -0.15) and Mage adds nothing, so each type lands in a slightly different spot.
    /// </summary>
    [HeaderAttribute("Archernecromancer")]
    private Vector3[] summonOffsets =
    {
        new Vector3(-0.15f,-0.3f,0),new Vector3(0.15f,0.4f,0)
    };
    /// <summary>
    /// Plays the skill sound on every call, but only casts when the bar is full and isskill is
    /// clear. Setting isskill right after starting the coroutine stops later fixed steps from
    /// starting a second one before the bar is zeroed. EventCompleteSetMana clears isskill once the
    /// refill ends.
    /// </summary>
    private void Skill_Archer_Necromance()
    {
        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1 && !isskill)
        {
            StartCoroutine(Archer_Necromance_Create(scale));
            isskill = true;
        }

    }
    /// <summary>
    /// Zeroes the bar, starts the refill and summons sum_summon soldiers from the item model at
    /// checkCreat plus each offset.
    /// </summary>
    IEnumerator Archer_Necromance_Create(Vector3 scale)
    {
        scale.x = 0;
        // scale is a local copy already set to 0 just above, so the wait is met at its first
        // check. The bar itself is zeroed only after resuming.
        yield return new WaitUntil(() => scale.x == 0);
        spr_mana.transform.localScale = scale;
        SetSpriteMana(1.01f);
        anim.SetBool("isAttack", true);
        Invoke("InvokeAnim", 0.5f);
        // The count comes from list_model_item at cast time, not from sumsummon, so a reload of
        // model data takes effect on the next cast.
        for (int i = 0; i < NetWorkManager.Instance.list_model_item[(int)id].sum_summon; i++)
        {
            GameObject go = GetObjectList(soliderHero, GameManager.Instance.checkCreat.position + summonOffsets[i] + new Vector3(0.15f, 0.15f, 0));
            if (go != null)
            {
                go.SetActive(true);
            }
        }
    }
    //Warrior Necromance
    private void Skill_Warrior_Necromance()
    {
        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1 && !isskill)
        {
            StartCoroutine(Warrior_Necromance_Create(scale));
            isskill = true;
        }
    }
    IEnumerator Warrior_Necromance_Create(Vector3 scale)
    {
        scale.x = 0;
        yield return new WaitUntil(() => scale.x == 0);
        spr_mana.transform.localScale = scale;
        SetSpriteMana(1.01f);
        anim.SetBool("isAttack", true);
        Invoke("InvokeAnim", 0.75f);
        for (int i = 0; i < NetWorkManager.Instance.list_model_item[(int)id].sum_summon; i++)
        {
            GameObject go = GetObjectList(soliderHero, GameManager.Instance.checkCreat.position + summonOffsets[i] + new Vector3(0.1f, -0.15f, 0));
            if (go != null)
            {
                go.SetActive(true);
            }
        }
    }
    //Mage Necromancer
    private void Skill_Mage_Necromancer()
    {
        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1 && !isskill)
        {
            StartCoroutine(Mage_Necromancer_Create(scale));
            isskill = true;
        }
    }
    IEnumerator Mage_Necromancer_Create(Vector3 scale)
    {
        scale.x = 0;
        yield return new WaitUntil(() => scale.x == 0);
        spr_mana.transform.localScale = scale;
        SetSpriteMana(1.01f);
        anim.SetBool("isAttack", true);
        Invoke("InvokeAnim", 1f);
        for (int i = 0; i < NetWorkManager.Instance.list_model_item[(int)id].sum_summon; i++)
        {
            GameObject go = GetObjectList(soliderHero, GameManager.Instance.checkCreat.position + summonOffsets[i]);
            if (go != null)
            {
                go.SetActive(true);
            }
        }
    }
    //Barrack
    private void skill_Barrack()
    {
        Vector3 scale = spr_mana.transform.localScale;
        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
        if (scale.x >= 1 && !isskill)
        {
            Debug.Log("Skill Barrack");
            StartCoroutine(Barrack_Create(scale));
            isskill = true;
        }
    }
    IEnumerator Barrack_Create(Vector3 scale)
    {
        scale.x = 0;
        yield return new WaitUntil(() => scale.x == 0);
        spr_mana.transform.localScale = scale;
        SetSpriteMana(1.01f);
        // Barrack animates the two animators on child 0's children instead of anim, and
        // InvokeAnimBarrack resets them after 0.5 s.
        transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetBool("isAttack", true);
        transform.GetChild(0).GetChild(1).GetComponent<Animator>().SetBool("isAttack", true);
        Invoke("InvokeAnimBarrack", 0.5f);
        for (int i = 0; i < NetWorkManager.Instance.list_model_item[(int)id].sum_summon; i++)
        {
            // Barrack soldiers appear at the hero's own position rather than at checkCreat.
            GameObject go = GetObjectList(soliderHero, transform.position);
            if (go != null)
            {
                go.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Clears "isAttack" on both Barrack child animators started in Barrack_Create.
    /// </summary>
    private void InvokeAnimBarrack()
    {
        transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetBool("isAttack", false);
        transform.GetChild(0).GetChild(1).GetComponent<Animator>().SetBool("isAttack", false);
    }
    //Druid
    private void Skill_Driud()
    {
        if (!isplay)
        {
            for (int i = 0; i < NetWorkManager.Instance.list_model_item[(int)id].sum_summon; i++)
            {
                GameObject go = GetObjectList(soliderHero, GameManager.Instance.checkCreat.position);
                if (go != null)
                {
                    go.SetActive(true);
                }
            }
            isplay = true;
        }
    }
    //Achemist
    private void Skill_Achemist()
    {
        if (!isplay)
        {
            for (int i = 0; i < NetWorkManager.Instance.list_model_item[(int)id].sum_summon; i++)
            {
                GameObject go = GetObjectList(soliderHero, GameManager.Instance.checkCreat.position);
                if (go != null)
                {
                    go.SetActive(true);
                }
            }
            isplay = true;
        }
    }
    //Bowman
    void Skill_Bowman()
    {
        if (targetbowman1 == null || targetbowman2 == null ||
            targetbowman1.activeInHierarchy == false || targetbowman2.activeInHierarchy == false)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                    if (colis[i].transform.position.x < maxx)
                        if ((float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                            arrcreep.Add(colis[i].gameObject);
            }
            if (arrcreep.Count > 1)
            {
                // Pairs a random enemy with the next one, wrapping to index 0. With 4 candidates,
                // rand 3 gives (3, 0) and rand 1 gives (1, 2). A single candidate becomes both
                // targets.
                int rand = UnityEngine.Random.Range(0, arrcreep.Count);
                if (rand > arrcreep.Count - 2)
                {
                    targetbowman1 = arrcreep[rand].gameObject;
                    targetbowman2 = arrcreep[0].gameObject;
                }
                else
                {
                    targetbowman1 = arrcreep[rand].gameObject;
                    targetbowman2 = arrcreep[rand + 1].gameObject;
                }
            }
            else if (arrcreep.Count == 1)
                targetbowman1 = targetbowman2 = arrcreep[0].gameObject;
            else
            {
                targetbowman1 = null;
                targetbowman2 = null;
            }
        }
        else
        {
            time_attack_bowman += Time.deltaTime;
            if (time_attack_bowman >= 1f / (float)attackSpeed)
            {

                // Targets can die while the timer runs. In that case no shot is taken and the
                // timer is not reset, so the next step re-selects the pair.
                if (targetbowman1 == null || targetbowman2 == null ||
            targetbowman1.activeInHierarchy == false || targetbowman2.activeInHierarchy == false)
                    return;
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.34f);
                time_attack_bowman = 0;
            }
        }
    }
    /// <summary>
    /// Separate shot timers for the hero types that do not share timeAttack.
    /// </summary>
    [HeaderAttribute("TimeAttack")]
    private float time_attack_bowman, time_attack_wraith, timeattackAssasin, timeatt_sharpshooter, time_snipper,
    timevenomancer, timeattackIceWinzard, timeattack_stormwizard, timeattack_firewizard, timeattack_archernecromance;
    /// <summary>
    /// Spawned once per Commander cast and destroyed after 3 s.
    /// </summary>
    public GameObject effect_commander;
    public GameObject effect_commander_archer;
    /// <summary>
    /// Set when a skill is cast. It blocks re-casting for the summon skills, and while it is set
    /// Normal_IceWinzard, Normal_Venomancer, Normal_Skill_StormWizard and Normal_FireWizard fire
    /// nothing. It is cleared at their next auto-attack tick or when the bar refill completes.
    /// </summary>
    public bool isskill;
    /// <summary>
    /// Declared but not read or written anywhere in this class.
    /// </summary>
    private bool isActivedSkill;
    /// <summary>
    /// Set in Start and compared with enemy x positions throughout target selection.
    /// </summary>
    public ObscuredFloat maxx;
    /// <summary>
    /// Auto-cast request. Skill_Check sets it when auto mode is on, mana suffices and the bar is
    /// full. FixedUpdate starts SequenceAuto while it is set, and a successful cast or leaving
    /// PLAYING clears it.
    /// </summary>
    public bool isStartCoroutine;
    /// <summary>
    /// Handle to this hero's running SequenceAuto, so FixedUpdate starts at most one. It is cleared
    /// when the coroutine ends, outside PLAYING, and in OnDisable.
    /// </summary>
    Coroutine sequenceAuto;
    /// <summary>
    /// Cleared at the start of each Commander cast and set after the archer effects are spawned, so
    /// each cast creates them once.
    /// </summary>
    public bool isCommander;
    /// <summary>
    /// Fires two arrows at fixed launch angles of 30° and 40°. The speed comes from v0 = sqrt(g·x²
    /// / (2·cos²θ·(x·tanθ − y))). With g = 9.81, x = 10, y = 0 and θ = 30°: 981 / (2 · 0.75 · 5.77)
    /// ≈ 113.3, so v0 ≈ 10.6. Mathf.Abs keeps the root real when the target is above the launch
    /// line.
    /// </summary>
    void Normal_Bowman()
    {
        if (targetbowman1 == null || targetbowman2 == null ||
            targetbowman1.activeInHierarchy == false || targetbowman2.activeInHierarchy == false)
            return;
        // For an enemy whose iscanmove is false, the aim point is moved 0.5 units left; a moving
        // enemy is aimed at its exact position.
        Vector3 moveP1 = targetbowman1.GetComponent<Enemy>().iscanmove ? Vector3.zero : new Vector3(0.5f, 0, 0);
        Vector3 target_move1 = (targetbowman1.transform.position - moveP1) - startPoint.position;
        Vector2 v1;
        Vector2 dir1 = new Vector2(1, Mathf.Tan(Mathf.Deg2Rad * 30));
        v1 = dir1.normalized;
        float Vo1 = Mathf.Sqrt(Mathf.Abs(-Physics2D.gravity.y * target_move1.x * target_move1.x
            / ((target_move1.x * Mathf.Tan(Mathf.Deg2Rad * 30) - target_move1.y) * 2
            * Mathf.Cos(Mathf.Deg2Rad * 30) * Mathf.Cos(Mathf.Deg2Rad * 30))));
        GameObject bu1 = GetPooledObject();
        if (bu1 != null)
        {
            // Arrow damage is damage times stat percent, e.g. damage 40 with stat 150 gives 60.
            bu1.GetComponent<rotateArrow>().damage = (damage * (float)stat / 100f);
            bu1.transform.position = startPoint.position;
            bu1.transform.eulerAngles = new Vector3(0, 0, 30);
            bu1.SetActive(true);
            bu1.GetComponent<BoxCollider2D>().enabled = true;
            bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu1.GetComponent<Rigidbody2D>().velocity = v1 * Vo1;
            // The arrow receives a snapshot of the target's position at firing time, not a
            // reference to the target.
            bu1.GetComponent<rotateArrow>().posparent = targetbowman1.transform.position;
        }

        Vector3 moveP2 = targetbowman2.GetComponent<Enemy>().iscanmove ? Vector3.zero : new Vector3(0.5f, 0, 0);
        Vector3 target_move2 = (targetbowman2.transform.position - moveP2) - startPoint.position;
        Vector2 v2;
        Vector2 dir2 = new Vector2(1, Mathf.Tan(Mathf.Deg2Rad * 40));
        v2 = dir2.normalized;
        float Vo2 = Mathf.Sqrt(Mathf.Abs(-Physics2D.gravity.y * target_move2.x * target_move2.x
            / ((target_move2.x * Mathf.Tan(Mathf.Deg2Rad * 40) - target_move2.y) * 2
            * Mathf.Cos(Mathf.Deg2Rad * 40) * Mathf.Cos(Mathf.Deg2Rad * 40))));
        GameObject bu2 = GetPooledObject();
        if (bu2 != null)
        {
            bu2.GetComponent<rotateArrow>().damage = (damage * (float)stat / 100f);
            bu2.transform.position = startPoint.position;
            bu2.transform.eulerAngles = new Vector3(0, 0, 30);
            bu2.SetActive(true);
            bu2.GetComponent<BoxCollider2D>().enabled = true;
            bu2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu2.GetComponent<Rigidbody2D>().velocity = v2 * Vo2;
            bu2.GetComponent<rotateArrow>().posparent = targetbowman2.transform.position;
        }
    }
    //Elf
    void Skill_Elf()
    {
        if (TowerMain.Instance.current_mana >= mana)
        {
            Vector3 scale = spr_mana.transform.localScale;
            if (scale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING && !isskill)
            {
                scale.x = 0;
                spr_mana.transform.localScale = scale;
                SetSpriteMana(1);
                isStartCoroutine = false;
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.5f);
                for (int i = 0; i < NetWorkManager.Instance.list_model_item[(int)id].sum_summon; i++)
                {
                    GameObject go = GetObjectList(soliderHero, GameManager.Instance.checkCreat.position + arrplaceElf[i]);
                    if (go != null)
                    {
                        go.SetActive(true);
                    }
                }
                isskill = true;
            }
        }
    }
    //Swordman
    void Skill_Swordman()
    {
        if (TowerMain.Instance.current_mana >= mana)
        {
            Vector3 scale = spr_mana.transform.localScale;
            if (scale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING && !isskill)
            {
                isStartCoroutine = false;
                scale.x = 0;
                spr_mana.transform.localScale = scale;
                SetSpriteMana(1.01f);
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.5f);
                for (int i = 0; i < sumsummon; i++)
                {
                    GameObject go = GetObjectList(soliderHero, GameManager.Instance.checkCreat.position + arrplaceSSM[i]);
                    if (go != null)
                    {
                        go.SetActive(true);
                    }
                }
                isskill = true;
            }
        }
    }
    //Builder
    void Skill_Builder()
    {
        if (TowerMain.Instance.current_mana >= mana)
        {
            if (TowerMain.Instance.isAuto)
            {
                if (TowerMain.Instance.current_hp <= TowerMain.Instance.hp * (1 - ((float)stat / 100f)))
                {
                    Vector3 scale = spr_mana.transform.localScale;
                    if (scale.x >= 1)
                    {
                        isStartCoroutine = false;
                        anim.SetBool("isAttack", true);
                        scale.x = 0;
                        spr_mana.transform.localScale = scale;
                        SetSpriteMana(1);
                        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
                        SetHP();
                        Invoke("InvokeAnim", 0.5f);
                    }
                }
            }
            else
            {
                Vector3 scale = spr_mana.transform.localScale;
                if (scale.x >= 1)
                {
                    anim.SetBool("isAttack", true);
                    scale.x = 0;
                    spr_mana.transform.localScale = scale;
                    SetSpriteMana(1);
                    SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
                    SetHP();
                    Invoke("InvokeAnim", 0.5f);
                }
            }
        }
    }
    //Commander
    IEnumerator Skill_Commander()
    {
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1)
        {
            Debug.Log("Commander");
            isCommander = false;
            scale.x = 0;
            spr_mana.transform.localScale = scale;
            yield return new WaitUntil(() => scale.x == 0);
            isStartCoroutine = false;
            SetSpriteMana(1);
            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
            // World-space effect at a fixed point, destroyed 3 s later.
            GameObject _effect = Instantiate(effect_commander, new Vector3(-7, 1), Quaternion.identity);
            if (!isCommander)
            {
                for (int i = 0; i < TowerMain.Instance.lsarcher.Count; i++)
                {
                    GameObject _effectArcher = Instantiate(effect_commander_archer, TowerMain.Instance.lsarcher[i].transform);
                    Destroy(_effectArcher, 3);
                    // If the game left PLAYING during the cast, the archer effect and the main
                    // effect are destroyed immediately instead of after 3 s.
                    if (GameState.Instance.gamestate != STATE.PLAYING)
                    {
                        Destroy(_effectArcher);
                        Destroy(_effect);
                    }
                }
                isCommander = true;
            }

            Destroy(_effect, 3);
            anim.SetBool("isAttack", true);
            Invoke("InvokeAnim", 1);
            TowerMain.Instance.damage_archer += TowerMain.Instance.damage_archer * ((float)stat / 100f);
            Invoke("Invoke_Skill_Commander", 3);
        }
    }
    /// <summary>
    /// Undoes the Commander buff by dividing by the same factor it multiplied by. This only
    /// restores the earlier value if stat has not changed in between.
    /// </summary>
    private void Invoke_Skill_Commander()
    {
        TowerMain.Instance.damage_archer /= 1 + ((float)stat / 100f);
    }
    //Oracle
    void Skill_Oracle()
    {
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1)
        {
            scale.x = 0;
            spr_mana.transform.localScale = scale;
            isStartCoroutine = false;
            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
            anim.SetBool("isAttack", true);
            Invoke("InvokeAnim", 1);
            SetSpriteMana(1);
            ActiveSkill();
        }
    }
    //Merchant
    void Skill_Merchant()
    {
        if (!isMerchant)
        {
            for (int i = 0; i < NetWorkManager.Instance.list_model_enemy.Count; i++)
            {
                ModelEnemy enemyModel = NetWorkManager.Instance.list_model_enemy[i];
                enemyModel.gold += NetWorkManager.Instance.list_model_enemy[i].gold * ((float)stat / 100f);
            }
            isMerchant = true;
        }
    }
    //Scholar
    void Skill_Scholar()
    {
        if (!isScholar)
        {
            for (int i = 0; i < NetWorkManager.Instance.list_model_enemy.Count; i++)
            {
                ModelEnemy enemyModel = NetWorkManager.Instance.list_model_enemy[i];
                enemyModel.exp += NetWorkManager.Instance.list_model_enemy[i].exp * ((float)stat / 100f);
            }
            isScholar = true;
        }
    }
    /// <summary>
    /// OnActiveSkill handler. For non-Oracle heroes whose bar is still refilling, it jumps the bar
    /// ahead by item 22's stat seconds and restarts the tween for the remaining time. With
    /// countdown 10, x 0.4 (4 s elapsed) and that stat 2, x becomes 0.6 and the new tween takes 10
    /// − (2 + 4) = 4 s.
    /// </summary>
    void SetTimeCooldown()
    {
        if (name_Hero != NAME_HERO.ORACLE)
        {
            if (spr_mana != null)
            {
                Vector3 scale = spr_mana.transform.localScale;
                if (scale.x < 1)
                {
                    testid = 2;
                    float elapsedCooldown = scale.x * countdown;
                    // Kills the running refill tween so it cannot overwrite the adjusted scale;
                    // the new tween keeps EventCompleteSetMana as its completion callback.
                    spr_mana.transform.DOKill();
                    scale.x += 1 / countdown * NetWorkManager.Instance.list_model_item[22].stat;
                    spr_mana.transform.localScale = scale;
                    spr_mana.transform.DOScaleX(1, countdown - (NetWorkManager.Instance.list_model_item[22].stat + elapsedCooldown)).OnComplete(EventCompleteSetMana);
                }
            }
        }
    }
    #region Skill Magic
    //Wraith
    void Skill_Wraith()
    {
        if (targetAttackWraith == null)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackWraith = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackWraith = null;
            }

        }
        else
        {
            // A target that died, deactivated or moved past maxx is dropped; selection runs again
            // on the next step.
            if (!targetAttackWraith.activeInHierarchy || (float)targetAttackWraith.GetComponent<Enemy>().info.Hp <= 0 || targetAttackWraith.transform.position.x > maxx)
            {
                targetAttackWraith = null;
                return;
            }
            time_attack_wraith += Time.deltaTime;
            if (time_attack_wraith >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                if (TowerMain.Instance.current_mana < TowerMain.Instance.mana)
                {
                    TowerMain.Instance.current_mana += damage * ((float)stat / 100f);
                    if (TowerMain.Instance.current_mana > TowerMain.Instance.mana)
                    {
                        TowerMain.Instance.current_mana = TowerMain.Instance.mana;
                    }
                    TowerMain.Instance.SetManaTower(TowerMain.Instance.current_mana);
                }
                Invoke("InvokeAnim", 0.7f);
                time_attack_wraith = 0;
            }
        }
    }
    /// <summary>
    /// Shoots a pooled Bullet straight at the target's child(1).child(0) point at speed 25, with
    /// full damage.
    /// </summary>
    void Normal_Wraith()
    {
        if (targetAttackWraith == null || !targetAttackWraith.activeInHierarchy)
            return;
        Vector3 target_move = (targetAttackWraith.transform.GetChild(1).transform.GetChild(0).transform.position) - startPoint.position;
        GameObject bu1 = GetPooledObject();
        if (bu1 != null)
        {
            bu1.GetComponent<Bullet>().damage = damage;
            bu1.transform.position = startPoint.position;
            bu1.transform.eulerAngles = new Vector3(0, 0, 30);
            bu1.SetActive(true);
            bu1.GetComponent<BoxCollider2D>().enabled = true;
            bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu1.GetComponent<Rigidbody2D>().velocity = target_move.normalized * 25f;
            bu1.GetComponent<Bullet>().isattacked = false;
            if (targetAttackWraith != null)
            {
                bu1.GetComponent<Bullet>().posparent = targetAttackWraith;
            }
        }
    }
    //TreeofKnowled
    void Skill_TreeofKnowled()
    {
        if (!isTreeofKnowled)
        {
            for (int i = 0; i < NetWorkManager.Instance.list_model_enemy.Count; i++)
            {
                ModelEnemy enemyModel = NetWorkManager.Instance.list_model_enemy[i];
                enemyModel.exp += NetWorkManager.Instance.list_model_enemy[i].exp * ((float)stat / 100f);
            }
            isTreeofKnowled = true;
        }
    }
    //TreeofGold
    void Skill_TreeofGold()
    {
        if (!isTreeofGold)
        {
            for (int i = 0; i < NetWorkManager.Instance.list_model_enemy.Count; i++)
            {
                NetWorkManager.Instance.list_model_enemy[i].gold += NetWorkManager.Instance.list_model_enemy[i].gold * ((float)stat / 100f);
            }
            isTreeofGold = true;
        }
    }
    //Icetower
    void Skill_IceTower()
    {
        if (targetAttackIceTower == null || !targetAttackIceTower.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackIceTower = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackIceTower = null;
            }

        }
        else
        {
            if (!targetAttackIceTower.activeInHierarchy || (float)targetAttackIceTower.GetComponent<Enemy>().info.Hp <= 0.0f || targetAttackIceTower.transform.position.x > maxx)
            {
                targetAttackIceTower = null;
                // When the cached target is lost, a replacement is chosen in the same step. This
                // fallback checks only Hp and activity, not maxx, so the replacement can be right
                // of the line.
                Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
                List<GameObject> arrcreep = new List<GameObject>();
                for (int i = 0; i < colis.Length; i++)
                {
                    if ((float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0 && colis[i].gameObject.activeInHierarchy)
                        arrcreep.Add(colis[i].gameObject);
                }
                if (arrcreep.Count > 0)
                {
                    targetAttackIceTower = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
                }
            }
            if (targetAttackIceTower == null || !targetAttackIceTower.activeInHierarchy)
                return;
            timeAttack += Time.deltaTime;
            if (timeAttack >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                Vector3 target_move = new Vector3(0, 0);
                Vector2 v = -Vector3.down;
                Vector2 dir = -Vector3.down;
                float angle = 90 - (Mathf.Abs((targetAttackIceTower.transform.GetChild(1).transform.GetChild(0).transform
                    .position).x - startPoint.position.x)) * 5;
                if (angle != 90 && targetAttackIceTower.transform.GetChild(1).transform.GetChild(0).transform.position.x < startPoint.position.x)
                {
                    target_move = (-targetAttackIceTower.transform.GetChild(1).transform.GetChild(0).transform.position
                        + startPoint.position);
                    dir = new Vector2(-1, Mathf.Tan(Mathf.Deg2Rad * angle));
                    v = dir.normalized;
                }
                else if (angle != 90 && targetAttackIceTower.transform.GetChild(1).transform.GetChild(0).transform.position.x >= startPoint.position.x)
                {
                    target_move = (targetAttackIceTower.transform.GetChild(1).transform.GetChild(0).transform.position - startPoint.position);
                    dir = new Vector2(1, Mathf.Tan(Mathf.Deg2Rad * angle));
                    v = dir.normalized;
                }
                float Vo = Mathf.Sqrt(Mathf.Abs(-Physics2D.gravity.y * target_move.x * target_move.x
                    / ((target_move.x * Mathf.Tan(Mathf.Deg2Rad * angle) - target_move.y) * 2
                    * Mathf.Cos(Mathf.Deg2Rad * angle) * Mathf.Cos(Mathf.Deg2Rad * angle))));
                GameObject bu1 = GetPooledObject();
                if (bu1 != null)
                {
                    bu1.GetComponent<Bullet>().damage = damage;
                    bu1.transform.position = startPoint.position;
                    bu1.transform.eulerAngles = new Vector3(0, 0, 30);
                    bu1.SetActive(true);
                    bu1.GetComponent<BoxCollider2D>().enabled = true;
                    bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                    bu1.GetComponent<Rigidbody2D>().velocity = v * Vo;
                    bu1.GetComponent<Bullet>().isattacked = false;
                    bu1.GetComponent<Bullet>().timerate = 0;
                    if (targetAttackIceTower != null)
                    {
                        // Marks the bullet to play its sound once onsoundtower has reached 3, then
                        // resets the counter to 0.
                        if (onsoundtower >= 3)
                        {
                            bu1.GetComponent<Bullet>().nameHero = nameHero;
                            bu1.GetComponent<Bullet>().isonsound = true;
                            onsoundtower = 0;
                        }
                        bu1.GetComponent<Bullet>().posparent = targetAttackIceTower;
                    }

                }
                Invoke("InvokeAnim", 0.5f);
                timeAttack = 0;
            }
        }
    }
    //FrostBreathTower
    void Skill_FrostBreathTower()
    {
        if (targetAttackFrostBreathTower == null || !targetAttackFrostBreathTower.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackFrostBreathTower = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackFrostBreathTower = null;
            }

        }
        else
        {
            if (!targetAttackFrostBreathTower.activeInHierarchy || (float)targetAttackFrostBreathTower.GetComponent<Enemy>().info.Hp <= 0.0f || targetAttackFrostBreathTower.transform.position.x > maxx)
            {
                targetAttackFrostBreathTower = null;
                Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
                List<GameObject> arrcreep = new List<GameObject>();
                for (int i = 0; i < colis.Length; i++)
                {
                    if ((float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0 && colis[i].gameObject.activeInHierarchy)
                        arrcreep.Add(colis[i].gameObject);
                }
                if (arrcreep.Count > 0)
                {
                    targetAttackFrostBreathTower = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
                }
            }
            if (targetAttackFrostBreathTower == null || !targetAttackFrostBreathTower.activeInHierarchy)
                return;
            timeAttack += Time.deltaTime;
            if (timeAttack >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);

                Vector3 target_move = new Vector3(0, 0);
                Vector2 v = -Vector3.down;
                Vector2 dir = -Vector3.down;
                float angle = 90 - (Mathf.Abs((targetAttackFrostBreathTower.transform.position).x
                    - startPoint.position.x)) * 5;
                if (angle != 90 && targetAttackFrostBreathTower.transform.position.x < startPoint.position.x)
                {
                    target_move = (-targetAttackFrostBreathTower.transform.position
                        + startPoint.position);
                    dir = new Vector2(-1, Mathf.Tan(Mathf.Deg2Rad * angle));
                    v = dir.normalized;
                }
                else if (angle != 90 && targetAttackFrostBreathTower.transform.position.x >= startPoint.position.x)
                {
                    target_move = (targetAttackFrostBreathTower.transform.position - startPoint.position);
                    dir = new Vector2(1, Mathf.Tan(Mathf.Deg2Rad * angle));
                    v = dir.normalized;
                }
                float Vo = Mathf.Sqrt(Mathf.Abs(-Physics2D.gravity.y * target_move.x * target_move.x
                    / ((target_move.x * Mathf.Tan(Mathf.Deg2Rad * angle) - target_move.y) * 2
                    * Mathf.Cos(Mathf.Deg2Rad * angle) * Mathf.Cos(Mathf.Deg2Rad * angle))));
                GameObject bu1 = GetPooledObject();
                if (bu1 != null)
                {
                    bu1.GetComponent<Bullet>().damage = damage;
                    bu1.transform.position = startPoint.position;
                    bu1.transform.localScale = new Vector3(1, 1, 1);
                    bu1.transform.eulerAngles = new Vector3(0, 0, 30);
                    bu1.SetActive(true);
                    bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                    bu1.GetComponent<Rigidbody2D>().velocity = v * Vo;
                    bu1.GetComponent<Bullet>().isattacked = false;
                    bu1.GetComponent<Bullet>().timerate = 0;
                    bu1.GetComponent<Bullet>().rangeAttack = (float)rangeAttack;
                    bu1.GetComponent<Bullet>().stat = stat;
                    if (targetAttackFrostBreathTower != null)
                    {
                        // Tracing from 5: the counter resets to 0 and plays, then is 1 and plays,
                        // then reaches 2, resets to 0 and plays. Each shot passes the "at most 1"
                        // test and plays the fly sound.
                        if (onsoundtower >= 2)
                        {
                            onsoundtower = 0;
                        }
                        if (onsoundtower <= 1)
                        {
                            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_fly");
                            bu1.GetComponent<Bullet>().nameHero = nameHero;
                            bu1.GetComponent<Bullet>().isonsound = true;
                        }
                        onsoundtower++;
                        bu1.GetComponent<Bullet>().posparent = targetAttackFrostBreathTower;

                    }
                }
                Invoke("InvokeAnim", 0.4f);
                timeAttack = 0;
            }
        }
    }
    //Firetower
    void Skill_FireTower()
    {
        if (targetAttackFireTower == null || !targetAttackFireTower.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackFireTower = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackFireTower = null;
            }

        }
        else
        {
            if (!targetAttackFireTower.activeInHierarchy || (float)targetAttackFireTower.GetComponent<Enemy>().info.Hp <= 0.0f || targetAttackFireTower.transform.position.x > maxx)
            {
                targetAttackFireTower = null;
                Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
                List<GameObject> arrcreep = new List<GameObject>();
                for (int i = 0; i < colis.Length; i++)
                {
                    if ((float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0 && colis[i].gameObject.activeInHierarchy)
                        arrcreep.Add(colis[i].gameObject);
                }
                if (arrcreep.Count > 0)
                {
                    targetAttackFireTower = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
                }
            }
            if (targetAttackFireTower == null || !targetAttackFireTower.activeInHierarchy)
                return;
            timeAttack += Time.deltaTime;
            if (timeAttack >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                Vector3 target_move = new Vector3(0, 0);
                Vector2 v = -Vector3.down;
                Vector2 dir = -Vector3.down;
                float angle = 90 - (Mathf.Abs((targetAttackFireTower.transform.GetChild(1).transform.GetChild(0).transform
                    .position).x - startPoint.position.x)) * 5;
                if (angle != 90 && targetAttackFireTower.transform.GetChild(1).transform.GetChild(0).transform.position.x < startPoint.position.x)
                {
                    target_move = (-targetAttackFireTower.transform.GetChild(1).transform.GetChild(0).transform.position
                        + startPoint.position);
                    dir = new Vector2(-1, Mathf.Tan(Mathf.Deg2Rad * angle));
                    v = dir.normalized;
                }
                else if (angle != 90 && targetAttackFireTower.transform.GetChild(1).transform.GetChild(0).transform.position.x >= startPoint
                    .position.x)
                {
                    target_move = (targetAttackFireTower.transform.GetChild(1).transform.GetChild(0).transform.position - startPoint
                        .position);
                    dir = new Vector2(1, Mathf.Tan(Mathf.Deg2Rad * angle));
                    v = dir.normalized;
                }
                float Vo = Mathf.Sqrt(Mathf.Abs(-Physics2D.gravity.y * target_move.x * target_move.x
                    / ((target_move.x * Mathf.Tan(Mathf.Deg2Rad * angle) - target_move.y) * 2
                    * Mathf.Cos(Mathf.Deg2Rad * angle) * Mathf.Cos(Mathf.Deg2Rad * angle))));
                GameObject bu1 = GetPooledObject();
                if (bu1 != null)
                {
                    bu1.GetComponent<Bullet>().damage = damage;
                    bu1.transform.position = startPoint.position;
                    bu1.transform.eulerAngles = new Vector3(0, 0, 30);
                    bu1.SetActive(true);
                    bu1.GetComponent<BoxCollider2D>().enabled = true;
                    bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                    bu1.GetComponent<Rigidbody2D>().velocity = v * Vo;
                    bu1.GetComponent<Bullet>().isattacked = false;
                    bu1.GetComponent<Bullet>().timerate = 0;
                    bu1.GetComponent<Bullet>().stat = stat;
                    if (targetAttackFireTower != null)
                    {
                        // Tracing from 5: the first shot plays and leaves 1, the next two shots
                        // raise it to 2 and 3, and the fourth plays again. The fly sound therefore
                        // sounds on shots 1, 4, 7 and so on.
                        if (onsoundtower >= 3)
                        {

                            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_fly");
                            bu1.GetComponent<Bullet>().nameHero = nameHero;
                            bu1.GetComponent<Bullet>().isonsound = true;
                            onsoundtower = 0;
                        }
                        onsoundtower++;
                        bu1.GetComponent<Bullet>().posparent = targetAttackFireTower;
                    }

                }
                Invoke("InvokeAnim", 0.5f);
                timeAttack = 0;
            }
        }
    }
    //Turret
    void Skill_Turret()
    {
        if (targetAttackTurret1 == null || !targetAttackTurret1.activeInHierarchy || targetAttackTurret2 == null ||
             !targetAttackTurret2.activeInHierarchy || targetAttackTurret3 == null || !targetAttackTurret3.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0 &&
                        colis[i].gameObject.GetComponent<Enemy>().info.type == Enemy.TypeEnemy.Fly)
                        arrcreep.Add(colis[i].gameObject);
                }
            }

            if (arrcreep.Count > 1)
            {
                int rand = UnityEngine.Random.Range(0, arrcreep.Count);
                if (arrcreep.Count >= 3)
                {
                    targetAttackTurret1 = arrcreep[0].gameObject;
                    targetAttackTurret2 = arrcreep[1].gameObject;
                    targetAttackTurret3 = arrcreep[2].gameObject;
                }
                else if (arrcreep.Count >= 2)
                {
                    targetAttackTurret1 = arrcreep[0].gameObject;
                    targetAttackTurret2 = arrcreep[1].gameObject;
                    targetAttackTurret3 = arrcreep[UnityEngine.Random.Range(0, 2)].gameObject;
                }
            }
            else if (arrcreep.Count == 1)
                targetAttackTurret2 = targetAttackTurret3 = targetAttackTurret1 = arrcreep[0].gameObject;
            else
            {
                targetAttackTurret1 = null;
                targetAttackTurret2 = null;
                targetAttackTurret3 = null;
            }
        }
        else
        {
            timeAttack += Time.deltaTime;
            // The volley interval here is stat seconds, not 1 / attackSpeed. FixedUpdate sets
            // timeAttack to 6 outside PLAYING, so with stat 5 the first volley leaves on the first
            // playing step.
            if (timeAttack >= (float)stat)
            {
                if (targetAttackTurret1 == null || !targetAttackTurret1.activeInHierarchy || targetAttackTurret2 == null ||
             !targetAttackTurret2.activeInHierarchy || targetAttackTurret3 == null || !targetAttackTurret3.activeInHierarchy)
                    return;
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.5f);
                StartCoroutine(TurretSkillPlay());
                timeAttack = 0;
            }
        }
    }
    /// <summary>
    /// Launches three upward rockets, one per turret target, spaced 1 / attackSpeed seconds apart.
    /// Targets are read when each rocket is fired, so a retarget during the waits changes where the
    /// later rockets go.
    /// </summary>
    IEnumerator TurretSkillPlay()
    {
        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_fly");
        GameObject _bullet = GetPooledObject();
        if (_bullet != null)
        {
            _bullet.GetComponent<Rocket>().nameHero = nameHero;
            _bullet.GetComponent<Rocket>().dir = new Vector2(0, 1);
            _bullet.GetComponent<Rocket>().damage = damage;
            _bullet.transform.position = startPoint.position;
            _bullet.transform.eulerAngles = new Vector3(0, 0, 90);
            _bullet.SetActive(true);
            _bullet.GetComponent<BoxCollider2D>().enabled = true;
            _bullet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            if (targetAttackTurret1 != null)
                _bullet.GetComponent<Rocket>().posparent = targetAttackTurret1.transform;
        }
        yield return new WaitForSeconds(1f / (float)attackSpeed);
        GameObject _bullet1 = GetPooledObject();
        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_fly");
        if (_bullet1 != null)
        {
            _bullet1.GetComponent<Rocket>().nameHero = nameHero;
            _bullet1.GetComponent<Rocket>().dir = new Vector2(0, 1);
            _bullet1.GetComponent<Rocket>().damage = damage;
            _bullet1.transform.position = startPoint.position;
            _bullet1.transform.eulerAngles = new Vector3(0, 0, 90);
            _bullet1.SetActive(true);
            _bullet1.GetComponent<BoxCollider2D>().enabled = true;
            _bullet1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            if (targetAttackTurret2 != null)
                _bullet1.GetComponent<Rocket>().posparent = targetAttackTurret2.transform;
        }
        yield return new WaitForSeconds(1f / (float)attackSpeed);
        GameObject _bullet2 = GetPooledObject();
        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_fly");
        if (_bullet2 != null)
        {
            _bullet2.GetComponent<Rocket>().nameHero = nameHero;
            _bullet2.GetComponent<Rocket>().dir = new Vector2(0, 1);
            _bullet2.GetComponent<Rocket>().damage = damage;
            _bullet2.transform.position = startPoint.position;
            _bullet2.transform.eulerAngles = new Vector3(0, 0, 90);
            _bullet2.SetActive(true);
            _bullet2.GetComponent<BoxCollider2D>().enabled = true;
            _bullet2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            if (targetAttackTurret3 != null)
                _bullet2.GetComponent<Rocket>().posparent = targetAttackTurret3.transform;
        }
    }
    //Lightningtower
    void Skill_LightningTower()
    {
        if (targetAttackLightningTower == null || !targetAttackLightningTower.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrCreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0 &&
                        colis[i].gameObject != targetAttackLightningTower)
                        arrCreep.Add(colis[i].gameObject);
                }
            }
            if (arrCreep.Count > 0)
            {
                targetAttackLightningTower = arrCreep[UnityEngine.Random.Range(0, arrCreep.Count)].gameObject;
            }
            else
            {
                targetAttackLightningTower = null;
                Transform boltStart = bulletLightningTower.transform.GetChild(0);
                bulletLightningTower.transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
                boltStart.localPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (!targetAttackLightningTower.activeInHierarchy || (float)targetAttackLightningTower.GetComponent<Enemy>().info.Hp <= 0 || targetAttackLightningTower.transform.position.x > maxx)
            {
                targetAttackLightningTower = null;
                Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
                List<GameObject> arrcreep = new List<GameObject>();
                for (int i = 0; i < colis.Length; i++)
                {
                    if ((float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0
                        && colis[i].gameObject.activeInHierarchy && colis[i].gameObject != targetAttackLightningTower)
                        arrcreep.Add(colis[i].gameObject);
                }
                if (arrcreep.Count > 0)
                {
                    targetAttackLightningTower = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
                }
            }
            if (targetAttackLightningTower == null || !targetAttackLightningTower.activeInHierarchy)
                return;
            timeAttack += Time.deltaTime;
            if (timeAttack >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                // Tracing from 5: the first shot plays and leaves 1, the second leaves 2, the
                // third plays again. The attack sound therefore sounds on every other shot.
                if (onsoundtower >= 2)
                {
                    SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                    onsoundtower = 0;
                }
                onsoundtower++;
                Transform boltStart = bulletLightningTower.transform.GetChild(0);
                bulletLightningTower.transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
                boltStart.localPosition = new Vector3(0, 0, 0);
                // Each strike's base damage is a random float between 1 and damage;
                // Skill_Bullet_LightningTower then reduces it for the later hops.
                float take_dame = UnityEngine.Random.Range(1f, damage);
                StartCoroutine(Skill_Bullet_LightningTower(targetAttackLightningTower, take_dame));
                Invoke("InvokeAnim", 0.5f);
                timeAttack = 0;
            }
        }
    }
    //Flamethower
    void Skill_FlameThrower()
    {
        timeAttack += Time.deltaTime;
        if (timeAttack >= 1f / (float)attackSpeed)
        {
            anim.SetBool("isAttack", true);
            if (onsoundtower >= 2)
            {
                SoundManager.Instance.GetSound(nameHero).audio.mute = false;
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                onsoundtower = 0;
            }
            onsoundtower++;
            Invoke("InvokeAnim", 0.5f);
            timeAttack = 0;
            StartCoroutine(FlameThrowerSkillPlay());
        }
    }
    /// <summary>
    /// Shows the flame, tilted −30° when the hero is above 30% of the viewport height and +30°
    /// otherwise, and grows it to scale 4 over 0.15 s. After stat seconds it mutes the hero's sound
    /// and hides the flame.
    /// </summary>
    IEnumerator FlameThrowerSkillPlay()
    {
        startPoint.GetChild(0).gameObject.SetActive(true);
        if (transform.position.y > Camera.main.ViewportToWorldPoint(new Vector3(1, 0.3f)).y)
        {
            startPoint.GetChild(0).eulerAngles = new Vector3(0, 0, -30);
            startPoint.GetChild(0).DOScale(4, 0.15f);
        }
        else
        {
            startPoint.GetChild(0).eulerAngles = new Vector3(0, 0, 30);
            startPoint.GetChild(0).DOScale(4, 0.15f);
        }
        yield return new WaitForSeconds(stat);
        SoundManager.Instance.GetSound(nameHero).audio.mute = true;
        startPoint.GetChild(0).gameObject.SetActive(false);
    }
    //Vinewhip
    void Skill_VineWhip()
    {
        if (targetAttackVineWhip == null || !targetAttackVineWhip.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrCreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0 &&
                        colis[i].gameObject.GetComponent<Enemy>().info.type != Enemy.TypeEnemy.Fly)
                        arrCreep.Add(colis[i].gameObject);
                }
            }
            if (arrCreep.Count > 0)
            {
                targetAttackVineWhip = arrCreep[UnityEngine.Random.Range(0, arrCreep.Count)].gameObject;
            }
            else
            {
                targetAttackVineWhip = null;
            }
        }
        else
        {
            if (!targetAttackVineWhip.activeInHierarchy || (float)targetAttackVineWhip.GetComponent<Enemy>().info.Hp <= 0 || targetAttackVineWhip.transform.position.x > maxx)
            {
                targetAttackVineWhip = null;
                Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
                List<GameObject> arrcreep = new List<GameObject>();
                for (int i = 0; i < colis.Length; i++)
                {
                    if ((float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0
                        && colis[i].gameObject.activeInHierarchy)
                        if (colis[i].transform.position.x < maxx &&
                            colis[i].gameObject.GetComponent<Enemy>().info.type != Enemy.TypeEnemy.Fly)
                            arrcreep.Add(colis[i].gameObject);
                }
                if (arrcreep.Count > 0)
                {
                    targetAttackVineWhip = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
                }
            }
            if (targetAttackVineWhip == null || !targetAttackVineWhip.activeInHierarchy)
                return;
            timeAttack += Time.deltaTime;
            if (timeAttack >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_fly");
                StartCoroutine(VineWhipSkillPlay());
                Invoke("InvokeAnim", 0.66f);
                timeAttack = 0;
            }
        }
    }
    /// <summary>
    /// Takes a pooled bullet at once but uses it 0.6 s later, at the target's position at that
    /// moment. Its scale is rangeAttack times stat percent: range 2 with stat 150 gives 3. The
    /// rigidbody is frozen and ExplosionVineWhip is triggered on the bullet.
    /// </summary>
    IEnumerator VineWhipSkillPlay()
    {
        GameObject _bullet = GetPooledObject();
        yield return new WaitForSeconds(0.6f);
        if (_bullet != null && targetAttackVineWhip != null)
        {
            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
            _bullet.transform.localScale = ((float)rangeAttack) * new Vector3(1, 1, 1);
            _bullet.GetComponent<Bullet>().damage = damage;
            _bullet.transform.position = targetAttackVineWhip.transform.position;
            _bullet.transform.localScale = ((float)rangeAttack) * new Vector3(1, 1, 1) * ((float)stat / 100);
            _bullet.SetActive(true);
            _bullet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            _bullet.GetComponent<CapsuleCollider2D>().enabled = true;
            _bullet.GetComponent<Bullet>().ExplosionVineWhip();
        }
        yield return new WaitForSeconds(0.6f);


    }
    /// <summary>
    /// Returns the candidate nearest to this hero, not to the previous hit, keeping the first one
    /// found on ties. An empty list returns null.
    /// </summary>
    private GameObject CheckObjectNear(List<GameObject> arrcreep)
    {
        float minDistance = Mathf.Infinity;
        GameObject objectNear = null;
        foreach (GameObject item in arrcreep)
        {
            float distance = Vector3.Distance(transform.position, item.transform.position);
            if (distance < minDistance)
            {
                minDistance = distance;
                objectNear = item;
            }
        }
        return objectNear;
    }
    /// <summary>
    /// Chains up to three hits. The first target takes dame. The enemy nearest the hero among the
    /// rest takes dame·(1 − stat/100), and the next nearest takes that factor squared: dame 100
    /// with stat 30 gives 100, 70 and 49. The bolt end tweens to each target over 0.075, 0.065 and
    /// 0.05 s.
    /// </summary>
    IEnumerator Skill_Bullet_LightningTower(GameObject target, float dame)
    {
        GameObject secondTarget = null;
        GameObject thirdTarget = null;
        bulletLightningTower.transform.GetChild(1).DOMove(target.transform.position, 0.075f);
        yield return new WaitForSeconds(0.075f);
        // Unity's overloaded null check also treats destroyed objects as null, so a target
        // destroyed during the wait takes no damage.
        if (target != null)
        {
            GameObject go = Instantiate(effectLightningTower, target.transform.GetChild(1).transform.GetChild(0).transform);
            Destroy(go, 0.35f);
            target.GetComponent<Enemy>().TakeDamage(dame);
        }
        // Moves the bolt's start onto its end after each hit, so the next hop is drawn from the
        // last enemy struck.
        bulletLightningTower.transform.GetChild(0).position = bulletLightningTower.transform.GetChild(1).position;

        // Hop candidates ignore maxx and exclude only the enemies already hit in this chain.
        Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
        List<GameObject> arrcreep = new List<GameObject>();
        for (int i = 0; i < colis.Length; i++)
        {
            if ((float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0
                && colis[i].gameObject.activeInHierarchy && colis[i].gameObject != target)
                arrcreep.Add(colis[i].gameObject);
        }
        if (arrcreep.Count > 0)
        {
            secondTarget = CheckObjectNear(arrcreep);
        }
        if (secondTarget != null && secondTarget.activeInHierarchy)
        {
            bulletLightningTower.transform.GetChild(1).DOMove(secondTarget.transform.position, 0.065f);
            yield return new WaitForSeconds(0.065f);
            if (secondTarget != null)
            {
                secondTarget.GetComponent<Enemy>().TakeDamage(dame * (1f - ((float)stat / 100)));
                bulletLightningTower.transform.GetChild(0).position = bulletLightningTower.transform.GetChild(1).position;
                GameObject go = Instantiate(effectLightningTower, secondTarget.transform.GetChild(1).transform
                    .GetChild(0).transform);
                Destroy(go, 0.35f);
            }
            Collider2D[] colis1 = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep1 = new List<GameObject>();
            for (int i = 0; i < colis1.Length; i++)
            {
                if ((float)colis1[i].gameObject.GetComponent<Enemy>().info.Hp > 0
                    && colis1[i].gameObject.activeInHierarchy && colis1[i].gameObject != secondTarget && colis1[i].gameObject != target)
                    arrcreep1.Add(colis1[i].gameObject);
            }
            if (arrcreep1.Count > 0)
            {
                thirdTarget = CheckObjectNear(arrcreep1);
            }
            if (thirdTarget != null && thirdTarget.activeInHierarchy)
            {
                bulletLightningTower.transform.GetChild(1).DOMove(thirdTarget.transform.position, 0.05f);
                yield return new WaitForSeconds(0.05f);
                if (thirdTarget != null)
                {
                    thirdTarget.GetComponent<Enemy>().TakeDamage(dame * (1f - ((float)stat / 100)) * (1f - ((float)stat / 100)));
                    GameObject go = Instantiate(effectLightningTower, thirdTarget.transform.GetChild(1).transform
                        .GetChild(0).transform);
                    Destroy(go, 0.35f);
                }

                // The bolt is only snapped back after a third hop; shorter chains are reset at the
                // tower's next shot or outside PLAYING.
                bulletLightningTower.transform.GetChild(0).position = bulletLightningTower.transform.GetChild(1).position;
                Transform boltStart = bulletLightningTower.transform.GetChild(0);
                bulletLightningTower.transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
                boltStart.localPosition = new Vector3(0, 0, 0);
            }
        }

    }
    //Viper
    void Skill_Viper()
    {
        if (targetAttackViper == null || !targetAttackViper.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackViper = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackViper = null;
            }
        }
        else
        {
            if (!targetAttackViper.activeInHierarchy || (float)targetAttackViper.GetComponent<Enemy>().info.Hp <= 0 || targetAttackViper.transform.position.x > maxx)
            {
                targetAttackViper = null;
                Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
                List<GameObject> arrcreep = new List<GameObject>();
                for (int i = 0; i < colis.Length; i++)
                {
                    if ((float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0
                        && colis[i].gameObject.activeInHierarchy)
                        arrcreep.Add(colis[i].gameObject);
                }
                if (arrcreep.Count > 0)
                {
                    targetAttackViper = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
                }
            }
            if (targetAttackViper == null || !targetAttackViper.activeInHierarchy)
                return;
            timeAttack += Time.deltaTime;
            if (timeAttack >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                GameObject bu1 = GetPooledObject();
                if (bu1 != null)
                {
                    bu1.GetComponent<Rocket>().nameHero = nameHero;
                    bu1.GetComponent<Rocket>().damage = damage * (1f + ((float)stat / 100));
                    bu1.GetComponent<Rocket>().dir = new Vector2(1, 0);
                    bu1.transform.position = startPoint.position;
                    bu1.SetActive(true);
                    bu1.GetComponent<BoxCollider2D>().enabled = true;
                    bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                    if (targetAttackViper != null)
                        bu1.GetComponent<Rocket>().posparent = targetAttackViper.transform;
                }
                Invoke("InvokeAnim", 0.5f);
                timeAttack = 0;
            }
        }
    }
    #endregion
    #region Skill Archery
    //Cyclop
    void Skill_Cyclop()
    {
        if (targetAttackCyclop == null || !targetAttackCyclop.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackCyclop = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackCyclop = null;
            }

        }
        else
        {
            timeAttack += Time.deltaTime;
            if (timeAttack >= 1f / (float)attackSpeed)
            {
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                Vector3 target_move = (targetAttackCyclop.transform.position) - startPoint.position;
                Vector2 v;
                Vector2 dir = new Vector2(1, Mathf.Tan(Mathf.Deg2Rad * 30));
                v = dir.normalized;
                float Vo = Mathf.Sqrt(Mathf.Abs(-Physics2D.gravity.y * target_move.x * target_move.x
                    / ((target_move.x * Mathf.Tan(Mathf.Deg2Rad * 30) - target_move.y) * 2
                    * Mathf.Cos(Mathf.Deg2Rad * 30) * Mathf.Cos(Mathf.Deg2Rad * 30))));
                GameObject bu1 = GetPooledObject();
                if (bu1 != null)
                {
                    bu1.GetComponent<rotateArrow>().damage = damage;
                    bu1.transform.position = startPoint.position;
                    bu1.transform.eulerAngles = new Vector3(0, 0, 30);
                    bu1.SetActive(true);
                    bu1.GetComponent<BoxCollider2D>().enabled = true;
                    bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                    bu1.GetComponent<Rigidbody2D>().velocity = v * Vo;
                    if (targetAttackCyclop != null)
                        bu1.GetComponent<rotateArrow>().posparent = targetAttackCyclop.transform.position;
                }
                timeAttack = 0;
            }
        }
    }
    //Assasin
    void Skill_Assain()
    {
        if (targetAttackAssasin == null || !targetAttackAssasin.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackAssasin = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackAssasin = null;
            }

        }
        else
        {
            if (!targetAttackAssasin.activeInHierarchy || (float)targetAttackAssasin.GetComponent<Enemy>().info.Hp <= 0 || targetAttackAssasin.transform.position.x > maxx)
            {
                targetAttackAssasin = null;
                return;
            }
            timeattackAssasin += Time.deltaTime;
            if (timeattackAssasin >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
                Invoke("InvokeAnim", 0.84f);
                timeattackAssasin = 0;
            }
        }
    }
    /// <summary>
    /// Straight bullet at the target's child(1).child(0) point at speed 25, with full damage.
    /// </summary>
    void Normal_Assain()
    {
        if (targetAttackAssasin == null || !targetAttackAssasin.activeInHierarchy)
            return;
        Vector3 target_move = (targetAttackAssasin.transform.GetChild(1).transform.GetChild(0).transform.position) - startPoint.position;
        GameObject bu1 = GetPooledObject();
        if (bu1 != null)
        {
            bu1.GetComponent<Bullet>().damage = damage;
            bu1.GetComponent<Bullet>().isattacked = false;
            bu1.transform.position = startPoint.position;
            bu1.transform.eulerAngles = new Vector3(0, 0, 30);
            bu1.SetActive(true);
            bu1.GetComponent<BoxCollider2D>().enabled = true;
            bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu1.GetComponent<Rigidbody2D>().velocity = target_move.normalized * 25f;
            if (targetAttackAssasin != null)
            {
                bu1.GetComponent<Bullet>().posparent = targetAttackAssasin;
            }
        }
    }
    //SharpShooter
    void Skill_Sharpshooter()
    {
        if (GameManager.Instance.isSpeedEnemy)
            return;
        if (targetAttackSharpShooter == null || !targetAttackSharpShooter.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackSharpShooter = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackSharpShooter = null;
            }

        }
        else
        {
            if (!targetAttackSharpShooter.activeInHierarchy || (float)targetAttackSharpShooter.GetComponent<Enemy>().info.Hp <= 0 || targetAttackSharpShooter.transform.position.x > maxx)
            {
                targetAttackSharpShooter = null;
                return;
            }
            timeatt_sharpshooter += Time.deltaTime;
            if (timeatt_sharpshooter >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.51f);
                timeatt_sharpshooter = 0;
            }
        }
    }
    void Normal_Sharpshooter()
    {
        if (targetAttackSharpShooter == null || !targetAttackSharpShooter.activeInHierarchy)
            return;
        Vector3 target_move = (targetAttackSharpShooter.transform.GetChild(1).transform.GetChild(0).transform
            .position) - startPoint.position;
        GameObject bu1 = GetPooledObject();
        if (bu1 != null)
        {
            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
            // rate is a whole number from 0 to 99, and the test passes when rate ≤ stat. With stat
            // 10 the eleven values 0 to 10 pass, an 11% chance, and a passing shot deals 1000 to
            // any non-boss enemy.
            int rate = UnityEngine.Random.Range(0, 100);
            if (rate <= (float)stat && !targetAttackSharpShooter.GetComponent<Enemy>().info.isboss)
                bu1.GetComponent<Bullet>().damage = 1000;
            else
                bu1.GetComponent<Bullet>().damage = damage;
            bu1.transform.position = startPoint.position;
            bu1.transform.eulerAngles = new Vector3(0, 0, 30);
            bu1.SetActive(true);
            bu1.GetComponent<BoxCollider2D>().enabled = true;
            bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu1.GetComponent<Bullet>().isattacked = false;
            bu1.GetComponent<Rigidbody2D>().velocity = target_move.normalized * 25f;
            if (targetAttackSharpShooter != null)
            {
                bu1.GetComponent<Bullet>().posparent = targetAttackSharpShooter;
            }
        }
    }
    //Snipper
    void Skill_Snipper()
    {
        if (targetAttackSnipper == null || !targetAttackSnipper.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackSnipper = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackSnipper = null;
            }

        }
        else
        {
            if (!targetAttackSnipper.activeInHierarchy || (float)targetAttackSnipper.GetComponent<Enemy>().info.Hp <= 0 || targetAttackSnipper.transform.position.x > maxx)
            {
                targetAttackSnipper = null;
                return;
            }
            time_snipper += Time.deltaTime;
            if (time_snipper >= 1f / (float)attackSpeed)
            {
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.68f);
                time_snipper = 0;
            }
        }
    }
    void Normal_Snipper()
    {
        if (targetAttackSnipper == null || !targetAttackSnipper.activeInHierarchy)
            return;
        Vector3 target_move = (targetAttackSnipper.transform.GetChild(1).transform.GetChild(0).transform
            .position) - startPoint.position;
        GameObject bu1 = GetPooledObject();
        if (bu1 != null)
        {
            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
            // Uses the same chance rule as the sharpshooter, but a passing shot deals double
            // damage instead of 1000, again for non-boss enemies only.
            int rate = (UnityEngine.Random.Range(0, 100));
            if (rate <= (float)stat && !targetAttackSnipper.GetComponent<Enemy>().info.isboss)
                bu1.GetComponent<Bullet>().damage = (damage * 2);
            else
                bu1.GetComponent<Bullet>().damage = damage;
            bu1.transform.position = startPoint.position;
            bu1.transform.eulerAngles = new Vector3(0, 0, 30);
            bu1.SetActive(true);
            bu1.GetComponent<BoxCollider2D>().enabled = true;
            bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu1.GetComponent<Bullet>().isattacked = false;
            bu1.GetComponent<Rigidbody2D>().velocity = target_move.normalized * 25f;
            if (targetAttackSnipper != null)
            {
                bu1.GetComponent<Bullet>().posparent = targetAttackSnipper;
            }
        }
    }
    //Ice Winzard
    void Skill_IceWinzard()
    {
        if (GameState.Instance.gamestate != STATE.PLAYING)
            return;
        if (targetAttackBulletIceWinzard == null || !targetAttackBulletIceWinzard.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackBulletIceWinzard = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackBulletIceWinzard = null;
            }

        }
        else
        {
            if (!targetAttackBulletIceWinzard.activeInHierarchy || (float)targetAttackBulletIceWinzard.GetComponent<Enemy>().info.Hp <= 0 || targetAttackBulletIceWinzard.transform.position.x > maxx)
            {
                targetAttackBulletIceWinzard = null;
                return;
            }
            timeattackIceWinzard += Time.deltaTime;
            if (timeattackIceWinzard >= 1f / (float)attackSpeed)
            {
                isskill = false;
                anim.SetBool("isAttack", true);
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                Invoke("InvokeAnim", 0.51f);
                timeattackIceWinzard = 0;
            }
        }
    }
    /// <summary>
    /// Straight shot at the target's child point. It returns while isskill is set, i.e. between a
    /// skill cast and the next auto-attack tick.
    /// </summary>
    void Normal_IceWinzard()
    {
        if (isskill || targetAttackBulletIceWinzard == null)
            return;
        Vector3 target_move = (targetAttackBulletIceWinzard.transform.GetChild(1).GetChild(0).position)
            - startPoint.position;
        GameObject bu = GetPooledObject();
        if (bu != null)
        {
            bu.SetActive(true);
            bu.GetComponent<Bullet>().damage = damage;
            bu.transform.position = startPoint.position;
            bu.transform.eulerAngles = new Vector3(0, 0, 30);
            bu.GetComponent<BoxCollider2D>().enabled = true;
            bu.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu.GetComponent<Bullet>().isattacked = false;
            bu.GetComponent<Bullet>().posparent = targetAttackBulletIceWinzard;
            bu.GetComponent<Rigidbody2D>().velocity = target_move.normalized * 25f;
        }
    }
    /// <summary>
    /// Manual targeted cast. It removes any tutorial object and sets isskill even when the bar is
    /// not full. With a full bar it pays, animates, places the target UI with this hero's id and
    /// sets timeScale to 0. That pause stops FixedUpdate and scaled-time Invoke timers for every
    /// hero until timeScale is raised again.
    /// </summary>
    void Skill_IceWizard_NotAuto()
    {
        if (TowerMain.Instance.obj_tutorial != null)
            Destroy(TowerMain.Instance.obj_tutorial);
        isskill = true;
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1)
        {
            scale.x = 0;
            spr_mana.transform.localScale = scale;
            SetSpriteMana(1);
            anim.SetBool("isAttack", true);
            Invoke("InvokeAnim", 0.51f);
            GameObject go = Instantiate(obj_target_skill, TowerMain.Instance.main_canvas);
            go.GetComponent<DragTargetSkill>().id = (int)id;
            // During the tutorial, the hero's renderers move to the "Character" sorting layer and
            // the tutorial overlay is positioned around the new target UI with fixed UI
            // coordinates.
            if (NetWorkManager.Instance.isTutorial == true)
            {
                base.transform.GetChild(0).GetComponent<MeshRenderer>().sortingLayerName = "Character";
                transform.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Character";
                TowerMain.Instance.Tutorial(new Vector3(450, -240, 0), Vector3.one, new Vector3(-355, 115, 0),
                    new Vector3(80, 50, 0), new Vector3(0, 0, 180), go, "Tap the enemies to cast skill");
                TowerMain.Instance.obj_tutorial.transform.GetChild(3).gameObject.SetActive(true);
                TowerMain.Instance.obj_tutorial.transform.GetChild(3).transform.localPosition = new Vector3(190, 50, 0);
                go.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "animation2", false).loop = true;
                TowerMain.Instance.obj_tutorial.transform.GetChild(2).gameObject.SetActive(false);
                go.transform.SetSiblingIndex(0);
            }
            Time.timeScale = 0;
        }
    }
    //Venomancer
    void Skill_Venomancer()
    {
        if (targetAttackBulletVenomancer == null || !targetAttackBulletVenomancer.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackBulletVenomancer = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackBulletVenomancer = null;
            }

        }
        else
        {
            if (!targetAttackBulletVenomancer.activeInHierarchy || (float)targetAttackBulletVenomancer.GetComponent<Enemy>().info.Hp <= 0 || targetAttackBulletVenomancer.transform.position.x > maxx)
            {
                targetAttackBulletVenomancer = null;
                return;
            }
            timevenomancer += Time.deltaTime;
            if (timevenomancer >= 1f / (float)attackSpeed)
            {
                isskill = false;
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.67f);
                timevenomancer = 0;
            }
        }
    }
    /// <summary>
    /// Straight poison shot at the target's child point, skipped while isskill is set.
    /// </summary>
    void Normal_Venomancer()
    {
        if (isskill || targetAttackBulletVenomancer == null || !targetAttackBulletVenomancer.activeInHierarchy)
            return;
        Vector3 target_move = (targetAttackBulletVenomancer.transform.GetChild(1).transform.GetChild(0).transform.position)
            - startPoint.position;
        GameObject bu1 = GetPooledObject();
        if (bu1 != null)
        {
            bu1.GetComponent<Bullet>().damage = damage;
            bu1.transform.position = startPoint.position;
            bu1.transform.eulerAngles = new Vector3(0, 0, 30);
            bu1.SetActive(true);
            bu1.GetComponent<BoxCollider2D>().enabled = true;
            bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu1.GetComponent<Bullet>().isattacked = false;
            bu1.GetComponent<Rigidbody2D>().velocity = target_move.normalized * 25f;
            if (targetAttackBulletVenomancer != null)
            {
                bu1.GetComponent<Bullet>().posparent = targetAttackBulletVenomancer;
            }
        }
    }
    /// <summary>
    /// Manual targeted cast for Venomancer: zeroes the bar, pays, animates, places the target UI
    /// and pauses time.
    /// </summary>
    void Skill_Venomancer_NotAuto()
    {
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1)
        {
            isskill = true;
            scale.x = 0;
            spr_mana.transform.localScale = scale;
            SetSpriteMana(1);
            anim.SetBool("isAttack", true);
            Invoke("InvokeAnim", 0.67f);
            GameObject go = Instantiate(obj_target_skill, TowerMain.Instance.main_canvas);
            go.GetComponent<DragTargetSkill>().id = (int)id;
            Time.timeScale = 0;
        }
    }
    //Iec Winzard tire
    void Skill_IceWizard_Auto()
    {
        if (TowerMain.Instance.isAuto)
        {
            if (targetAttackIceWinzard == null || !targetAttackIceWinzard.activeInHierarchy)
            {
                Collider2D colis = Physics2D.OverlapCircle(transform.position, Mathf.Infinity, 1 << 10);
                if (colis != null && colis.gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis.transform.position;
                    if (pos.x < maxx && (float)colis.gameObject.GetComponent<Enemy>().info.Hp > 0 &&
                        TowerMain.Instance.current_mana >= mana)
                    {
                        Vector3 scale = spr_mana.transform.localScale;
                        if (scale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING)
                        {
                            isStartCoroutine = false;
                            scale.x = 0;
                            spr_mana.transform.localScale = scale;
                            SetSpriteMana(1);
                            isskill = true;
                            anim.SetBool("isAttack", true);
                            Invoke("InvokeAnim", 0.51f);
                            targetAttackIceWinzard = colis.gameObject;
                            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
                            GameObject go = Instantiate(obj_effect_skill, new Vector3(targetAttackIceWinzard.transform.position.x,
                           -2, 0), Quaternion.identity);
                            Destroy(go, 3);
                        }
                    }
                }
            }
        }
    }
    //Venomancer tire
    void Skill_Vernom_Auto()
    {
        if (TowerMain.Instance.isAuto)
        {
            if (targetAttackVenomancer == null || !targetAttackVenomancer.activeInHierarchy)
            {
                Collider2D colis = Physics2D.OverlapCircle(transform.position, Mathf.Infinity, 1 << 10);
                if (colis != null && colis.gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis.transform.position;
                    if (pos.x < maxx && (float)colis.gameObject.GetComponent<Enemy>().info.Hp > 0 &&
                        TowerMain.Instance.current_mana >= mana)
                    {
                        Vector3 scale = spr_mana.transform.localScale;
                        if (scale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING)
                        {
                            isStartCoroutine = false;
                            scale.x = 0;
                            spr_mana.transform.localScale = scale;
                            SetSpriteMana(1);
                            isskill = true;
                            anim.SetBool("isAttack", true);
                            Invoke("InvokeAnim", 0.67f);
                            targetAttackVenomancer = colis.gameObject;
                            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_skill");
                            GameObject go = Instantiate(obj_effect_skill, new Vector3(targetAttackVenomancer.transform.position.x,
                           -2, 0), Quaternion.identity);
                            Destroy(go, 5);
                        }
                    }
                }
            }
        }
    }
    //StormWizard
    void Skill_StormWizard()
    {
        if (targetAttackStormWizard == null || !targetAttackStormWizard.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackStormWizard = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackStormWizard = null;
            }

        }
        else
        {
            if (!targetAttackStormWizard.activeInHierarchy || (float)targetAttackStormWizard.GetComponent<Enemy>().info.Hp <= 0 || targetAttackStormWizard.transform.position.x > maxx)
            {
                targetAttackStormWizard = null;
                return;
            }
            timeattack_stormwizard += Time.deltaTime;
            if (timeattack_stormwizard >= 1f / (float)attackSpeed)
            {
                isskill = false;
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.85f);
                timeattack_stormwizard = 0;
            }
        }
    }
    /// <summary>
    /// Manual targeted cast for StormWizard, built like the Venomancer's.
    /// </summary>
    void Skill_StormWizard_Not_Auto()
    {
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1)
        {
            isskill = true;
            scale.x = 0;
            spr_mana.transform.localScale = scale;
            SetSpriteMana(1);
            anim.SetBool("isAttack", true);
            Invoke("InvokeAnim", 0.85f);
            GameObject go = Instantiate(obj_target_skill, TowerMain.Instance.main_canvas);
            go.GetComponent<DragTargetSkill>().id = (int)id;
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// StormWizard auto cast. The effect starts at x −1.5 at the target's height, tweens to x 8
    /// over 2 s and is destroyed as the tween ends.
    /// </summary>
    void Skill_StormWizard_Auto()
    {
        if (TowerMain.Instance.isAuto)
        {
            if (targetAttackStormWizardAuto == null || !targetAttackStormWizardAuto.activeInHierarchy)
            {
                Collider2D colis = Physics2D.OverlapCircle(transform.position, Mathf.Infinity, 1 << 10);
                if (colis != null && colis.gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis.transform.position;
                    if (pos.x < maxx && (float)colis.gameObject.GetComponent<Enemy>().info.Hp > 0 &&
                        TowerMain.Instance.current_mana >= mana)
                    {
                        Vector3 scale = spr_mana.transform.localScale;
                        if (scale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING)
                        {
                            scale.x = 0;
                            spr_mana.transform.localScale = scale;
                            SetSpriteMana(1);
                            isStartCoroutine = false;
                            isskill = true;
                            anim.SetBool("isAttack", true);
                            Invoke("InvokeAnim", 0.85f);
                            targetAttackStormWizardAuto = colis.gameObject;
                            GameObject go = Instantiate(obj_effect_skill, new Vector3(-1.5f,
                           targetAttackStormWizardAuto.transform.position.y, 0), Quaternion.identity);
                            go.transform.DOMoveX(8, 2);
                            Destroy(go, 2);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Straight storm bolt at speed 25, skipped while isskill is set; the attack sound plays only
    /// when a pooled bullet is available.
    /// </summary>
    void Normal_Skill_StormWizard()
    {
        if (isskill || targetAttackStormWizard == null || !targetAttackStormWizard.activeInHierarchy)
            return;
        Vector3 target_move = (targetAttackStormWizard.transform.GetChild(1).transform.GetChild(0).transform
            .position) - startPoint.position;
        GameObject bu1 = GetPooledObject();
        if (bu1 != null)
        {
            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
            bu1.GetComponent<Bullet>().damage = damage;
            bu1.transform.position = startPoint.position;
            bu1.transform.eulerAngles = new Vector3(0, 0, 30);
            bu1.SetActive(true);
            bu1.GetComponent<BoxCollider2D>().enabled = true;
            bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu1.GetComponent<Bullet>().isattacked = false;
            bu1.GetComponent<Rigidbody2D>().velocity = target_move.normalized * 25f;
            if (targetAttackStormWizard != null)
            {
                bu1.GetComponent<Bullet>().posparent = targetAttackStormWizard;
            }
        }
    }
    //Firezard
    void SKill_FireWizard()
    {
        if (targetAttackFireWizard == null || !targetAttackFireWizard.activeInHierarchy)
        {
            Collider2D[] colis = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> arrcreep = new List<GameObject>();
            for (int i = 0; i < colis.Length; i++)
            {
                if (colis[i].gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis[i].transform.position;
                    if (pos.x < maxx && (float)colis[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        arrcreep.Add(colis[i].gameObject);
                }
            }
            if (arrcreep.Count > 0)
            {
                targetAttackFireWizard = arrcreep[UnityEngine.Random.Range(0, arrcreep.Count)].gameObject;
            }
            else
            {
                targetAttackFireWizard = null;
            }

        }
        else
        {
            if (!targetAttackFireWizard.activeInHierarchy || (float)targetAttackFireWizard.GetComponent<Enemy>().info.Hp <= 0 || targetAttackFireWizard.transform.position.x > maxx)
            {
                targetAttackFireWizard = null;
                return;
            }
            timeattack_firewizard += Time.deltaTime;
            if (timeattack_firewizard >= 1f / (float)attackSpeed)
            {
                isskill = false;
                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                anim.SetBool("isAttack", true);
                Invoke("InvokeAnim", 0.85f);
                timeattack_firewizard = 0;
            }
        }
    }
    /// <summary>
    /// Manual targeted cast for FireWizard, built like the Venomancer's.
    /// </summary>
    void Skill_FireWizard_Not_Auto()
    {
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1)
        {
            isskill = true;
            scale.x = 0;
            spr_mana.transform.localScale = scale;
            SetSpriteMana(1);
            anim.SetBool("isAttack", true);
            Invoke("InvokeAnim", 0.85f);
            GameObject go = Instantiate(obj_target_skill, TowerMain.Instance.main_canvas);
            go.GetComponent<DragTargetSkill>().id = (int)id;
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// FireWizard auto cast: a single OverlapCircle target, with a 3 s effect at its x at height
    /// −2.
    /// </summary>
    void Skill_FireWizard_Auto()
    {
        if (TowerMain.Instance.isAuto)
        {
            if (targetAttackFireWizardAuto == null || !targetAttackFireWizardAuto.activeInHierarchy)
            {
                Collider2D colis = Physics2D.OverlapCircle(transform.position, Mathf.Infinity, 1 << 10);
                if (colis != null && colis.gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis.transform.position;
                    if (pos.x < maxx && (float)colis.gameObject.GetComponent<Enemy>().info.Hp > 0 &&
                        TowerMain.Instance.current_mana >= mana)
                    {
                        Vector3 scale = spr_mana.transform.localScale;
                        if (scale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING)
                        {
                            scale.x = 0;
                            spr_mana.transform.localScale = scale;
                            SetSpriteMana(1);
                            isStartCoroutine = false;
                            isskill = true;
                            anim.SetBool("isAttack", true);
                            Invoke("InvokeAnim", 0.85f);
                            targetAttackFireWizardAuto = colis.gameObject;
                            GameObject go = Instantiate(obj_effect_skill, new Vector3(targetAttackFireWizardAuto.transform.position.x,
                           -2, 0), Quaternion.identity);
                            Destroy(go, 3);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Straight fire shot at speed 25, skipped while isskill is set.
    /// </summary>
    void Normal_FireWizard()
    {
        if (isskill || targetAttackFireWizard == null || !targetAttackFireWizard.activeInHierarchy)
            return;
        Vector3 target_move = (targetAttackFireWizard.transform.GetChild(1).transform.GetChild(0).transform.position) - startPoint.position;
        GameObject bu1 = GetPooledObject();
        if (bu1 != null)
        {
            bu1.GetComponent<Bullet>().damage = damage;
            bu1.transform.position = startPoint.position;
            bu1.transform.eulerAngles = new Vector3(0, 0, 30);
            bu1.SetActive(true);
            bu1.GetComponent<BoxCollider2D>().enabled = true;
            bu1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            bu1.GetComponent<Bullet>().isattacked = false;
            bu1.GetComponent<Rigidbody2D>().velocity = target_move.normalized * 25f;
            if (targetAttackFireWizard != null)
            {
                bu1.GetComponent<Bullet>().posparent = targetAttackFireWizard;
            }
        }
    }
    //WitchDoctorAuto
    void Skill_WitchDoctor_Not_Auto()
    {
        Vector3 scale = spr_mana.transform.localScale;
        if (scale.x >= 1)
        {
            isskill = true;
            scale.x = 0;
            spr_mana.transform.localScale = scale;
            SetSpriteMana(1);
            anim.SetBool("isAttack", true);
            Invoke("InvokeAnim", 0.85f);
            GameObject go = Instantiate(obj_target_skill, TowerMain.Instance.main_canvas);
            go.GetComponent<DragTargetSkill>().id = (int)id;
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// WitchDoctor auto cast, built like the FireWizard's.
    /// </summary>
    void Skill_WitchDoctor_Auto()
    {
        if (TowerMain.Instance.isAuto)
        {
            if (targetAttackWitchDoctorAuto == null || !targetAttackWitchDoctorAuto.activeInHierarchy)
            {
                Collider2D colis = Physics2D.OverlapCircle(transform.position, Mathf.Infinity, 1 << 10);
                if (colis != null && colis.gameObject.activeInHierarchy)
                {
                    Vector3 pos = colis.transform.position;
                    if (pos.x < maxx && (float)colis.gameObject.GetComponent<Enemy>().info.Hp > 0 &&
                        TowerMain.Instance.current_mana >= mana)
                    {
                        Vector3 scale = spr_mana.transform.localScale;
                        if (scale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING)
                        {
                            scale.x = 0;
                            spr_mana.transform.localScale = scale;
                            SetSpriteMana(1);
                            isStartCoroutine = false;
                            isskill = true;
                            anim.SetBool("isAttack", true);
                            Invoke("InvokeAnim", 0.85f);
                            targetAttackWitchDoctorAuto = colis.gameObject;
                            GameObject go = Instantiate(obj_effect_skill, new Vector3(targetAttackWitchDoctorAuto.transform.position.x,
                           -2, 0), Quaternion.identity);
                            Destroy(go, 3);
                        }
                    }
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Target of the string-based Invoke calls; renaming it would stop every attack animation from
    /// being cleared.
    /// </summary>
    void InvokeAnim()
    {
        anim.SetBool("isAttack", false);
    }
    /// <summary>
    /// Runs at the fixed physics rate. While PLAYING it re-enables the tap collider outside the
    /// tutorial, runs SkillHero and starts SequenceAuto when auto mode has a pending request and
    /// none is running. Otherwise it resets this hero to a ready state.
    /// </summary>
    private void FixedUpdate()
    {
        if (GameState.Instance.gamestate == STATE.PLAYING)
        {
            if (!NetWorkManager.Instance.isTutorial)
            {
                if (box.enabled == false)
                {
                    box.enabled = true;
                }
            }
            SkillHero();
            // The null check on sequenceAuto keeps one pass per hero at a time; the coroutine
            // clears the handle when it finishes.
            if (TowerMain.Instance.isAuto && isStartCoroutine == true && sequenceAuto == null)
                sequenceAuto = StartCoroutine(SequenceAuto());
        }
        else
        {
            if (name_Hero == NAME_HERO.FLAMETHROWER || name_Hero == NAME_HERO.TURRET)
                timeAttack = 6;
            if (name_Hero == NAME_HERO.LIGHTNINGTOWER)
            {
                Transform boltStart = bulletLightningTower.transform.GetChild(0);
                bulletLightningTower.transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
                boltStart.localPosition = new Vector3(0, 0, 0);
            }
            // Five meets every sound threshold used by the tower routines, so the first shot after
            // resuming plays its sound.
            if (onsoundtower != 5)
            {
                onsoundtower = 5;
            }
            isStartCoroutine = false;
            if (sequenceAuto != null)
                StopCoroutine(sequenceAuto);
            sequenceAuto = null;
            // Stops any refill and sets the bar to full and blue with isskill clear, so each
            // period of play starts with the skill ready.
            if (spriteRendenrer_Mana != null || spr_mana != null)
            {
                isskill = false;
                spr_mana.transform.DOKill();
                spriteRendenrer_Mana.sprite = spr_mana_blue;
                Vector3 scale = spr_mana.transform.localScale;
                scale.x = 1;
                spr_mana.transform.localScale = scale;
            }
            if (!NetWorkManager.Instance.isTutorial)
            {
                if (box.enabled == true)
                {
                    box.enabled = false;
                }
            }
            // Deactivates every child of TowerMain's shared SoliderParent, which hides the
            // soldiers of all heroes, not only this one.
            if (TowerMain.Instance.SoliderParent.childCount > 0)
            {
                for (int i = TowerMain.Instance.SoliderParent.childCount - 1; i >= 0; i--)
                {
                    TowerMain.Instance.SoliderParent.GetChild(i).gameObject.SetActive(false);
                }

            }
            // Lets Druid and Achemist summon once more when play resumes.
            if (isplay)
                isplay = false;
        }
    }
    /// <summary>
    /// Handler for GameManager.UpdateGetDataHero. It reloads stats for this id and clears the
    /// passive guards, so Merchant, Scholar and the two trees apply again with the new stats.
    /// </summary>
    private void EventGetData()
    {
        GetData((int)id);
        isMerchant = false;
        isScholar = false;
        isTreeofGold = false;
        isTreeofKnowled = false;
    }
    /// <summary>
    /// Subscriptions are paired with OnDisable, so disabled heroes neither reload data nor take
    /// Oracle cooldown cuts.
    /// </summary>
    private void OnEnable()
    {
        GameManager.UpdateGetDataHero += EventGetData;
        OnActiveSkill += SetTimeCooldown;
    }
    private void OnDisable()
    {
        GameManager.UpdateGetDataHero -= EventGetData;
        OnActiveSkill -= SetTimeCooldown;
        // Forgetting the handle lets FixedUpdate start a fresh SequenceAuto after the hero is
        // enabled again.
        sequenceAuto = null;
    }
    /// <summary>
    /// Auto-mode request. In auto mode it sets isStartCoroutine only when mana suffices, the bar is
    /// full and the game is PLAYING; outside auto mode it always clears the flag.
    /// </summary>
    public void Skill_Check()
    {
        if (TowerMain.Instance.isAuto)
        {
            if (TowerMain.Instance.current_mana >= mana)
            {
                if (spr_mana.transform.localScale.x >= 1 && GameState.Instance.gamestate == STATE.PLAYING)
                    isStartCoroutine = true;
            }
        }
        else
            isStartCoroutine = false;
    }
    /// <summary>
    /// Cast entry used by SequenceAuto for each slot's hero. It checks mana, then calls the auto
    /// variant for the types that have one; the other types fall through without casting.
    /// </summary>
    public void SkillHeroAuto()
    {
        if (spriteRendenrer_Mana != null || spr_mana != null)
        {
            if (TowerMain.Instance.current_mana >= mana)
            {
                switch (name_Hero)
                {
                    case NAME_HERO.BUILDER:
                        {
                            Skill_Builder();
                            break;
                        }
                    case NAME_HERO.VENOMANCER:
                        {
                            Skill_Vernom_Auto();
                            break;
                        }
                    case NAME_HERO.ICEWIZARD:
                        {
                            Skill_IceWizard_Auto();
                            break;
                        }
                    case NAME_HERO.BANDIT:
                        {
                            Skill_Bandit();
                            break;
                        }
                    case NAME_HERO.SWORDMAN:
                        {
                            Skill_Swordman();
                            break;
                        }
                    case NAME_HERO.STORMWIZARD:
                        {
                            Skill_StormWizard_Auto();
                            break;
                        }
                    case NAME_HERO.FIREZARD:
                        {
                            Skill_FireWizard_Auto();
                            break;
                        }
                    case NAME_HERO.WITCH_DOCTOR:
                        {
                            Skill_WitchDoctor_Auto();
                            break;
                        }
                    case NAME_HERO.ELF:
                        Skill_Elf();
                        break;
                    case NAME_HERO.ARCHER_NECROMANCER:
                        break;
                    case NAME_HERO.ORACLE:
                        Skill_Oracle();
                        break;
                    case NAME_HERO.COMMANDER:
                        StartCoroutine(Skill_Commander());
                        break;
                }
            }
        }

    }
    /// <summary>
    /// Public projectile step for ranged types. Types not listed here do nothing when it is called.
    /// </summary>
    public void Normal_Attack()
    {
        switch (name_Hero)
        {
            case NAME_HERO.BOWMAN:
                Normal_Bowman();
                break;
            case NAME_HERO.SNIPER:
                Normal_Snipper();
                break;
            case NAME_HERO.ASSASIN:
                Normal_Assain();
                break;
            case NAME_HERO.ICEWIZARD:
                Normal_IceWinzard();
                break;
            case NAME_HERO.SHARPSHOOTER:
                Normal_Sharpshooter();
                break;
            case NAME_HERO.VENOMANCER:
                Normal_Venomancer();
                break;
            case NAME_HERO.WARAITH:
                Normal_Wraith();
                break;
            case NAME_HERO.STORMWIZARD:
                Normal_Skill_StormWizard();
                break;
            case NAME_HERO.FIREZARD:
                Normal_FireWizard();
                break;
        }
    }
    /// <summary>
    /// Destroys each projectile in the base class's pooledObjects list, then this hero's
    /// GameObject.
    /// </summary>
    public void RemoveHero()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
            Destroy(pooledObjects[i]);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Auto-cast pass. After 2 s it counts the active slots among the first 12 of list_slot and
    /// walks that many from index 0. For each occupied slot, while this hero's request is still
    /// set, it calls the slot's SkillHeroAuto and waits 0.5 s. With 3 occupied active slots and no
    /// Builder, a pass lasts 2 + 1.5 s.
    /// </summary>
    public IEnumerator SequenceAuto()
    {
        yield return new WaitForSeconds(2);
        int index = 0;
        for (int i = 0; i < 12; i++)
        {
            if (TowerMain.Instance.list_slot[i].gameObject.activeInHierarchy)
                index++;
        }
        for (int i = 0; i < index; i++)
        {
            if (TowerMain.Instance.list_slot[i].childCount > 0)
            {
                if (isStartCoroutine == true)
                {
                    TowerMain.Instance.list_slot[i].GetChild(0).GetComponent<Hero>().SkillHeroAuto();
                    if (TowerMain.Instance.list_slot[i].GetChild(0).GetComponent<Hero>().name_Hero == NAME_HERO.BUILDER &&
                        TowerMain.Instance.current_hp > TowerMain.Instance.hp * 0.7f)
                    {
                        // When the slot's hero is a Builder and tower hp is above 70%, the 0.5 s
                        // wait is skipped.
                        continue;
                    }
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
        // Clearing the handle lets FixedUpdate start another pass while the request is still set.
        sequenceAuto = null;
    }
    /// <summary>
    /// Parameterless signature used by OnActiveSkill.
    /// </summary>
    public delegate void EventSkilHero();
}
