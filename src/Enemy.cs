/*
 * Runs one pooled enemy on a 2D lane. On each enable it reloads its stats from
 * NetWorkManager.Instance.list_model_enemy by info.id, clears skill flags and finds its parts by
 * child index: 0 is the health bar, 1 the animated body, 2 the shoot point and 3 the gold popup.
 * Each frame Update settles a dead flyer, copies isAction into the Animator, then either ticks
 * flame damage, pushes the enemy back for bandit, or walks left toward the "Player" tower and
 * counts down to the next attack. Skill hits arrive as trigger tags and are undone later by Invoke
 * or coroutines. TakeDamage applies defense and, on death, pays exp and gold into TowerMain;
 * ModelEnemy holds the parsed JSON those lookups read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Inherits pooledObjects, StartObjectPooling and GetPooledObject from ObjectPooling; only far
/// attackers use that pool, for their projectiles.
/// </summary>
public class Enemy : ObjectPooling
{
    /// <summary>
    /// Live stats: damage taken and skills change Hp, speed and defense, and GetDataEnemy
    /// overwrites them on each enable, but id, type, typeAttack and isboss are never reloaded, so
    /// they come from the prefab.
    /// </summary>
    public EnemyInfomation info;

    [System.Serializable]
    public enum ActionEnemy
    {
        idle, Run, Attack, Dead
    }
    /// <summary>
    /// Move sets Run, AttackAction sets Attack, EndAttack sets idle, and Hp reaching zero sets
    /// Dead; UpdateAction turns this into Animator bools every frame.
    /// </summary>
    public ActionEnemy isAction = ActionEnemy.Run;

    [System.Serializable]
    public enum TypeEnemy
    {
        Walk, Fly
    }

    [System.Serializable]
    public enum TypeAttackEnemy
    {
        nearAttack,
        farAttack,
    }

    [System.Serializable]
    public struct EnemyInfomation
    {
        public ObscuredInt id;
        public TypeEnemy type;
        public TypeAttackEnemy typeAttack;
        public ObscuredFloat damage;
        public ObscuredFloat speedAttack;
        public ObscuredFloat rangeAttack;
        public ObscuredFloat Hp;
        public ObscuredFloat exp;
        public ObscuredFloat defense;
        public ObscuredFloat speed;
        public ObscuredFloat gold;
        public string name;
        public string[] sound;
        public bool isboss;
    }

    public GameObject targetAttack;

    public GameObject effectAttack;

    /// <summary>
    /// True means the enemy has stopped and is attacking; false means Move keeps walking it left.
    /// </summary>
    public bool iscanmove;

    public GameObject effect;

    GameObject tower;

    Animator anim;

    /// <summary>
    /// Hp captured in OnEnable after the reload, used as the denominator of the health bar fill.
    /// </summary>
    ObscuredFloat hpbegin;

    GameObject animGold;

    Transform checkpoint;

    public Transform checkshoot, HPSprite;
    public float AngleFire = 50;
    ObscuredFloat centery;

    Rigidbody2D rig;

    public GameObject frameHp;

    [Header("Bandit")]
    public bool isbandit;
    private float timebanditcurrent = 0;

    [Header("Assasin")]
    public bool isassasin;

    [Header("FlameThrower")]
    public bool isflamethrower;
    /// <summary>
    /// Seconds since the last flamethrower tick; reset when entering or leaving the flame.
    /// </summary>
    public float timeflame;

    ObscuredFloat speed = 2;

    /// <summary>
    /// Set on touching the tower so that leaving a Hero's trigger afterwards does not clear the
    /// target or restart walking.
    /// </summary>
    private bool isphysictower;

    /// <summary>
    /// Hp snapshot taken when venom hits; each of the five ticks removes 5% of it before defense,
    /// e.g. 200 Hp gives 10 raw per tick.
    /// </summary>
    private float hpOnVenom;

    private bool isStun = false;

    private Vector3 posEnemy;

    /// <summary>
    /// Starts at 2, so the first in-range frame attacks at once whenever 1/speedAttack is at most
    /// 2, e.g. speedAttack 0.5.
    /// </summary>
    public float timeattack = 2;

    #region UNITY

    private void Awake()
    {
        // Cached once per object; Awake runs before the first OnEnable.
        rig = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // Must come first: hpbegin, the gold text and the spawn sound all read the reloaded info.
        GetDataEnemy((int)info.id);
        isAction = ActionEnemy.idle;

        // Skill effects are instantiated as children of this transform, so on reuse anything after
        // the four fixed children sits at index 4; only that one child is removed.
        if (transform.childCount > 4)
        {
            Destroy(transform.GetChild(4).gameObject);
        }

        isassasin = iscanmove = isStun = isflamethrower = isbandit = isphysictower = false;

        anim = transform.GetChild(1).GetComponent<Animator>();
        // Resets the body tint on each reuse.
        transform.GetChild(1).GetComponent<MeshRenderer>().material.color = Color.white;

        // The projectile pool is started only for far attackers, on every enable.
        if(info.typeAttack == TypeAttackEnemy.farAttack)
        {
            StartObjectPooling();
        }

        checkshoot = transform.GetChild(2).transform;

        HPSprite = transform.GetChild(0).transform.GetChild(0).transform;
        animGold = transform.GetChild(3).gameObject;
        animGold.transform.GetChild(0).GetComponent<TextMesh>().text = "+" + (int)info.gold;
        tower = GameObject.FindGameObjectWithTag("Player").gameObject;

        hpbegin = info.Hp;

        // sound[0] plays on spawn, sound[1] on each attack and sound[2] on death.
        SoundManager.Instance.PlaySound(info.name, "SoundEnemy/" + info.sound[0]);

        centery = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.45f)).y;

        checkpoint = transform.GetChild(2);

        frameHp.SetActive(false);
        HPSprite.GetComponent<Image>().fillAmount = 1;
        animGold.SetActive(false);
        iscanmove = false;

        anim.SetBool("dead", false);

        // Death freezes constraints, so a reused enemy must start unfrozen.
        transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
    }

    /// <summary>
    /// Uses id directly as a list index, so list_model_enemy[id] must exist and hold three sound
    /// names; the sound array is reallocated on every call.
    /// </summary>
    void GetDataEnemy(int id)
    {
        info.sound = new string[3];
        info.damage = NetWorkManager.Instance.list_model_enemy[id].damage;
        info.defense = NetWorkManager.Instance.list_model_enemy[id].defense;
        info.Hp = NetWorkManager.Instance.list_model_enemy[id].hp;
        info.exp = NetWorkManager.Instance.list_model_enemy[id].exp;
        info.gold = NetWorkManager.Instance.list_model_enemy[id].gold;
        info.speed = NetWorkManager.Instance.list_model_enemy[id].speed;
        info.rangeAttack = NetWorkManager.Instance.list_model_enemy[id].rangeattack;
        info.speedAttack = NetWorkManager.Instance.list_model_enemy[id].attack_speed;
        info.name = NetWorkManager.Instance.list_model_enemy[id].name_enemy;

        for (int i = 0; i < info.sound.Length; i++)
        {
            info.sound[i] = NetWorkManager.Instance.list_model_enemy[id].sound_enemy[i];
        }
    }

    

    private void Update()
    {
        // A flyer killed in TakeDamage falls under gravity; once below a height picked at random
        // between 30% and 35% of the viewport (sampled again each frame), gravity is zeroed and Y
        // frozen so the body rests there.
        if (isAction == ActionEnemy.Dead)
        {
            if(info.type == TypeEnemy.Fly)
            {
                Vector3 pos = transform.position;
                if (pos.y <= Camera.main.ViewportToWorldPoint(new Vector3(1, Random.Range(0.3f,0.35f))).y)
                {
                    GetComponent<Rigidbody2D>().gravityScale = 0;
                    rig.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
                }
            } 
        }

        // Runs before the state checks below, so a dead enemy still gets its dead animation.
        UpdateAction();

        if (GameState.Instance.gamestate != STATE.PLAYING && isAction == ActionEnemy.Dead) return;

        if ((float)info.Hp <= 0 && isAction != ActionEnemy.Dead)
        {
            isAction = ActionEnemy.Dead;
        }

        // A dead enemy neither moves nor attacks nor takes flame ticks.
        if ((float)info.Hp <= 0) return;

        // The flame takes priority: while inside it the enemy neither moves nor attacks, and every
        // 0.5 s takes half of item 30's damage, e.g. 40 gives 20 raw per tick.
        if(isflamethrower)
        {
            timeflame += Time.deltaTime;
            if(timeflame >= 0.5f)
            {
                TakeDamage((float)NetWorkManager.Instance.list_model_item[30].damage / 2);
                timeflame = 0;
            }
        }
        else if (isbandit && !info.isboss)
        {
            // Bandit pushes a non-boss right, with its body turned 180 degrees, for item 3's stat
            // plus stat_level times level_skill_1 seconds, e.g. 2 + 0.5 × 3 = 3.5 s; afterwards it
            // faces left, drops its target and walks again.
            isAction = ActionEnemy.Run;
            transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
            transform.Translate(Vector2.right * (float)info.speed * Time.deltaTime);
            timebanditcurrent += Time.deltaTime;
            if (timebanditcurrent > NetWorkManager.Instance.list_model_item[3].stat + NetWorkManager.Instance.list_model_item[3].stat_level * NetWorkManager.Instance.list_model_state[3].level_skill_1)
            {
                transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
                iscanmove = false;
                isbandit = false;
                targetAttack = null;
                timebanditcurrent = 0;
            }
        }
        else
        {
            if (isassasin && !info.isboss)
            {
                // The flag is cleared before starting the coroutine, so each assassin hit starts
                // it only once.
                isassasin = false;
                StartCoroutine(Assasin());
            }

            UpdateTarget();
            Move();

            AttackAction();
        }
    }

    /// <summary>
    /// Deals two hits one second apart, each equal to item 2's percentage of the model's base hp
    /// rather than the current Hp, e.g. 10% of 500 = 50 raw; TakeDamage then applies defense.
    /// </summary>
    IEnumerator Assasin()
    {
        yield return new WaitForSeconds(1.0f);
        TakeDamage(((NetWorkManager.Instance.list_model_item[2].stat + NetWorkManager.Instance.list_model_item[2].stat_level * NetWorkManager.Instance.list_model_state[2].level_skill_1) * NetWorkManager.Instance.list_model_enemy[(int)info.id].hp / 100));
        yield return new WaitForSeconds(1.0f);
        TakeDamage(((NetWorkManager.Instance.list_model_item[2].stat + NetWorkManager.Instance.list_model_item[2].stat_level * NetWorkManager.Instance.list_model_state[2].level_skill_1) * NetWorkManager.Instance.list_model_enemy[(int)info.id].hp / 100));
        isassasin = false;
    }

    /// <summary>
    /// Checks speed only once, on start; if it is zero, the model speed is restored after one
    /// second.
    /// </summary>
    IEnumerator SetSpeedEnemy()
    {
        if (info.speed == 0)
        {
            yield return new WaitForSeconds(1.0f);
            info.speed = NetWorkManager.Instance.list_model_enemy[(int)info.id].speed;
        }
    }

    /// <summary>
    /// Stun freezes the animation only for non-bosses; at most one of the three bools is true, and
    /// idle clears all of them.
    /// </summary>
    void UpdateAction()
    {
        if(isStun && !info.isboss)
        {
            anim.speed = 0;
        }
        else
        {
            anim.speed = 1;
        }
        anim.SetBool("attack", isAction == ActionEnemy.Attack ? true : false);
        anim.SetBool("dead", isAction == ActionEnemy.Dead ? true : false);
        anim.SetBool("run", isAction == ActionEnemy.Run ? true : false);
    }
    #endregion

    #region ACTION

    /// <summary>
    /// Destroys this enemy's pooled projectiles, lowers the wave's remaining count, parks the
    /// object at the right screen edge at mid-height and disables it, so the next OnEnable reloads
    /// it.
    /// </summary>
    public void DesGameObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            Destroy(pooledObjects[i]);
        }
        GameManager.Instance.wavecurrent.sum--;
        
        Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f));
        gameObject.transform.position = pos;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Walks left only while not stopped; copying y into z makes depth follow vertical position.
    /// </summary>
    public void Move()
    {
        if(!iscanmove)
        {
            isAction = ActionEnemy.Run;
            transform.Translate(Vector2.left * (float)info.speed * Time.deltaTime);
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        }
    }

    

    /// <summary>
    /// A target that has been deactivated is dropped and walking resumes. Far attackers stop within
    /// rangeAttack of the tower's x without taking a target; near attackers stop within rangeAttack
    /// + 1 and target the tower, e.g. a tower at x = -5 with range 3 stops them at x ≤ -1.
    /// </summary>
    public void UpdateTarget()
    {
        if (targetAttack != null && !targetAttack.activeSelf) {
            targetAttack = null;
            iscanmove = false;
        }

        if (iscanmove)
            return;

        if (info.typeAttack == TypeAttackEnemy.farAttack)
        {
            Vector3 pos = transform.position;
            if (Mathf.Abs(pos.x - tower.transform.position.x) <= info.rangeAttack)
            {
                iscanmove = true;
            }
        }
        else
        {
            Vector3 pos = transform.position;
            if (Mathf.Abs(pos.x - tower.transform.position.x) <= info.rangeAttack + 1)
            {
                targetAttack = tower;
                iscanmove = true;
            }
        }
    }

    /// <summary>
    /// Only sets the Attack state once every 1/speedAttack seconds (speedAttack 2 gives 0.5 s); the
    /// damage itself comes from Attack.
    /// </summary>
    void AttackAction()
    {
        if (iscanmove) {
            timeattack += Time.deltaTime;
            if (timeattack >= 1 / (float)info.speedAttack) {
                isAction = ActionEnemy.Attack;
                timeattack = 0;
            }
        }
    }

    public void Attack(int midpoint)
    {
        // Checked again, so a target lost during the attack animation is not hit.
        if (iscanmove)
        {
            SoundManager.Instance.PlaySound(info.name, "SoundEnemy/" + info.sound[1]);

            if (info.typeAttack == TypeAttackEnemy.farAttack)
            {
                AttackFar(midpoint);
            }
            else
            {
                AttackNear();
            }
        }
    }

    /// <summary>
    /// Shows the hit effect at child 2 for 0.45 s, only if a prefab is assigned.
    /// </summary>
    public void EffectAttackTower()
    {
        if(effect != null)
        {
            GameObject go = Instantiate(effect, checkpoint.position, Quaternion.identity);
            Destroy(go, 0.45f);
        }
    }

    /// <summary>
    /// A target tagged Hero is hit through Solider if it has one; any other target is treated as
    /// the tower and must carry TowerMain.
    /// </summary>
    public void AttackNear()
    {
        if(targetAttack != null)
        {
            if (targetAttack.gameObject.tag == "Hero")
            {
                if (targetAttack.GetComponent<Solider>() != null)
                {
                    targetAttack.GetComponent<Solider>().TakeDamage((float)info.damage);
                }
            }
            else
            {
                targetAttack.GetComponent<TowerMain>().TakeDamage((float)info.damage);
                EffectAttackTower();
            }
        }
    }

    /// <summary>
    /// Fires only if the tower is still within rangeAttack. The projectile gets this enemy's
    /// damage, starts at checkshoot and is rotated 180 - AngleFire degrees.
    /// </summary>
    public void AttackFar(int midpoint)
    {
        Vector3 pos = transform.position;
        if (Mathf.Abs(pos.x - tower.transform.position.x) <= info.rangeAttack)
        {
            Vector3 offset = checkshoot.position - tower.transform.position;
            Vector2 launchDir = Vector2.zero;
            float launchSpeed = 0;
            
            // midpoint 0 lobs the shot up and to the left along AngleFire (50 degrees gives (-1,
            // about 1.19) normalized) at speed 18; any other value fires flat left at 15.
            if (midpoint == 0)
            {
                launchDir = new Vector2(-1, Mathf.Tan(AngleFire * Mathf.Deg2Rad)).normalized;

                Vector2 gravity = Physics2D.gravity;

                launchSpeed = Mathf.Sqrt(Mathf.Abs((-gravity.y * offset.x * offset.x) / ((offset.x * Mathf.Tan(AngleFire * Mathf.Deg2Rad) - offset.y) * 2 * Mathf.Cos(AngleFire * Mathf.Deg2Rad) * Mathf.Cos(AngleFire * Mathf.Deg2Rad))));
            }

            GameObject go = GetPooledObject();
            // When GetPooledObject returns null, no shot is fired.
            if (go != null)
            {
                go.GetComponent<rotateArrow>().damage = info.damage;
                go.transform.position = checkshoot.position;
                go.transform.eulerAngles = new Vector3(0, 0, 180 - AngleFire);
                go.SetActive(true);
                go.GetComponent<BoxCollider2D>().enabled = true;
                go.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                if (midpoint == 0)
                {
                    go.GetComponent<Rigidbody2D>().velocity = (launchDir) * 18;
                }
                else
                {
                    go.GetComponent<Rigidbody2D>().velocity = Vector3.left * 15;
                }

                // Without a target, the projectile is given the tower's position to aim at.
                if (targetAttack == null)
                {
                    go.GetComponent<rotateArrow>().posparent = tower.transform.position;
                }
            }
        }
    }

    /// <summary>
    /// Ignored outside PLAYING and once Hp is already zero. Damage is scaled by 500 / (500 + 3 ×
    /// defense), e.g. defense 100 gives 0.625, so 40 raw removes 25 Hp.
    /// </summary>
    public void TakeDamage(float amount)
    {
        if(GameState.Instance.gamestate != STATE.PLAYING)
        {
            return;
        }

        if ((float)info.Hp > 0)
        {
            frameHp.SetActive(true);
            float tempHp = (float)info.Hp;
            //ham dame khi da tinh thu
            tempHp = tempHp - amount * (500 / (500 + 3 * (float)info.defense));

            // Runs only on the hit that crosses zero, because later calls fail the Hp > 0 guard,
            // so rewards are paid once.
            if (tempHp <= 0)
            {
                isAction = ActionEnemy.Dead;

                tempHp = 0;

                SoundManager.Instance.PlaySound(info.name, "SoundEnemy/" + info.sound[2]);

                HPSprite.parent.gameObject.SetActive(false);
                animGold.SetActive(true);

                if (info.type == TypeEnemy.Fly)
                {
                    rig.gravityScale = 1;
                }
                else
                {
                    rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                }

                // Exp is granted only below level 181; gold always goes into three counters, with
                // check_gold getting gold + 1.
                if ((int)NetWorkManager.Instance.level < 181)
                {
                    NetWorkManager.Instance.exp += (float)info.exp;
                    TowerMain.Instance.SetExpLevel();
                    TowerMain.Instance.exp_temp += (long)(float)info.exp;
                }
                TowerMain.Instance.money_temp += (long)(float)info.gold;
                TowerMain.Instance.check_gold += (long)((float)info.gold + 1);
                TowerMain.Instance.money_fake += (long)(float)info.gold;
                TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)TowerMain.Instance.money_fake);

                GameManager.Instance.kill_enemy++;
            }
            info.Hp = tempHp;
            // Stores the clamped Hp and sets the bar to Hp/hpbegin.
            HPSprite.GetComponent<Image>().fillAmount = (float)info.Hp / hpbegin;
        }
    }
    #endregion

    /// <summary>
    /// Handles each tag on its own. A Hero only becomes the target of a non-boss near attacker,
    /// without stopping it; the tower both becomes the target and stops the enemy.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Hero") && !info.isboss && info.typeAttack != TypeAttackEnemy.farAttack)
        {
            targetAttack = other.gameObject;
        }

        if (other.gameObject.CompareTag("Player"))
        {
            isphysictower = true;
            targetAttack = other.gameObject;
            iscanmove = true;
        }

        // Ice sets speed to zero and stuns non-bosses, then disables the ice collider so it fires
        // no further triggers; SetSpeedSkillIce runs after item 4's duration.
        if (other.gameObject.CompareTag("skill_ice") && !info.isboss)
        {
            info.speed = 0;
            other.GetComponent<BoxCollider2D>().enabled = false;
            isStun = true;
            this.Invoke("SetSpeedSkillIce", NetWorkManager.Instance.list_model_item[4].stat + NetWorkManager.Instance.list_model_item[4].stat_level * NetWorkManager.Instance.list_model_state[4].level_skill_1);
        }

        if (other.gameObject.CompareTag("skill_venomancer") && !info.isboss)
        {
            hpOnVenom = (float)info.Hp;
            // Scales speed by 1 - pct/100 using item 8's percentage, e.g. 30 gives 0.7;
            // InvokeVenomancerSkill divides by the same factor after 5 s.
            info.speed *= (1 - ((NetWorkManager.Instance.list_model_item[8].stat + NetWorkManager.Instance.list_model_item[8].stat_level * NetWorkManager.Instance.list_model_state[8].level_skill_1) / 100));
            StartCoroutine(DoDamageSkillVenomancer());
            this.Invoke("InvokeVenomancerSkill", 5);
        }

        if (other.gameObject.CompareTag("skill_firewizard"))
        {
            // The fire effect is parented here; the coroutine destroys it after its last hit.
            GameObject go = Instantiate(Resources.Load("SpawnEffect/Effect_Fire") as GameObject, transform);
            other.GetComponent<BoxCollider2D>().enabled = false;
            StartCoroutine(DoDamageSkillFireWizard(go));
        }

        if (other.gameObject.CompareTag("skill_witchdoctor"))
        {
            GameObject go = Instantiate(Resources.Load("SpawnEffect/Effect_WitchDoctor_Enemy") as GameObject, transform);
            Destroy(go, 1);
            // Lowers defense by item 19's percentage, e.g. 20 turns 100 into 80; it is restored
            // after one second.
            info.defense -= info.defense * ((NetWorkManager.Instance.list_model_item[19].stat + NetWorkManager.Instance.list_model_item[19].stat_level * NetWorkManager.Instance.list_model_state[19].level_skill_1) / 100);
            this.Invoke("InvokeWitchDoctor", 1);
        }

        // Flying enemies ignore the flamethrower. Entering it deals one tick at once and restarts
        // the tick timer.
        if(info.type != TypeEnemy.Fly)
        {
            if (other.gameObject.CompareTag("skill_flamethrower"))
            {
                isflamethrower = true;
                goEffectFlame = Instantiate(Resources.Load("SpawnEffect/Effect_Fire") as GameObject, transform);
                TakeDamage((float)NetWorkManager.Instance.list_model_item[30].damage / 2);
                timeflame = 0;
            }
        }
    }

    /// <summary>
    /// Dividing by the same factor restores the old value, e.g. 80 / 0.8 = 100, as long as item
    /// 19's stat and level have not changed in between.
    /// </summary>
    void InvokeWitchDoctor()
    {
        info.defense = info.defense / (1 - ((NetWorkManager.Instance.list_model_item[19].stat + NetWorkManager.Instance.list_model_item[19].stat_level * NetWorkManager.Instance.list_model_state[19].level_skill_1) / 100));
    }

    /// <summary>
    /// Five ticks over four seconds, 25% of the snapshot Hp in total before defense.
    /// </summary>
    IEnumerator DoDamageSkillVenomancer()
    {
        TakeDamage(hpOnVenom * 0.05f);
        yield return new WaitForSeconds(1);
        TakeDamage(hpOnVenom * 0.05f);
        yield return new WaitForSeconds(1);
        TakeDamage(hpOnVenom * 0.05f);
        yield return new WaitForSeconds(1);
        TakeDamage(hpOnVenom * 0.05f);
        yield return new WaitForSeconds(1);
        TakeDamage(hpOnVenom * 0.05f);
    }

    /// <summary>
    /// Three flat hits one second apart, each item 18's stat plus stat_level times level_skill_1.
    /// </summary>
    IEnumerator DoDamageSkillFireWizard(GameObject go)
    {
        TakeDamage(NetWorkManager.Instance.list_model_item[18].stat + NetWorkManager.Instance.list_model_item[18].stat_level * NetWorkManager.Instance.list_model_state[18].level_skill_1);
        yield return new WaitForSeconds(1);
        TakeDamage(NetWorkManager.Instance.list_model_item[18].stat + NetWorkManager.Instance.list_model_item[18].stat_level * NetWorkManager.Instance.list_model_state[18].level_skill_1);
        yield return new WaitForSeconds(1);
        TakeDamage(NetWorkManager.Instance.list_model_item[18].stat + NetWorkManager.Instance.list_model_item[18].stat_level * NetWorkManager.Instance.list_model_state[18].level_skill_1);
        Destroy(go);
    }

    void InvokeVenomancerSkill()
    {
        hpOnVenom = 0;
        info.speed /= (1 - ((NetWorkManager.Instance.list_model_item[8].stat + NetWorkManager.Instance.list_model_item[8].stat_level * NetWorkManager.Instance.list_model_state[8].level_skill_1) / 100));
    }

    /// <summary>
    /// Holds the flame effect so that OnTriggerExit2D can destroy it.
    /// </summary>
    GameObject goEffectFlame;

    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving a Hero makes a near attacker walk again, unless it has already reached the
        // tower.
        if (!isphysictower && other.gameObject.CompareTag("Hero") && !info.isboss && info.typeAttack != TypeAttackEnemy.farAttack)
        {
            targetAttack = null;
            iscanmove = false;
        }

        if (info.type != TypeEnemy.Fly)
        {
            if (other.gameObject.CompareTag("skill_flamethrower"))
            {
                Destroy(goEffectFlame);
                isflamethrower = false;
                timeflame = 0;
            }
        }
    }

    /// <summary>
    /// Restores the model's base speed rather than the speed before the ice.
    /// </summary>
    void SetSpeedSkillIce()
    {
        info.speed = NetWorkManager.Instance.list_model_enemy[(int)info.id].speed;
        isStun = false;
    }

    /// <summary>
    /// Returns to idle so AttackAction can trigger the next attack once the cooldown passes.
    /// </summary>
    public void EndAttack()
    {
        isAction = ActionEnemy.idle;
    }
}

/// <summary>
/// Stats for one enemy type parsed from JSON; Enemy.GetDataEnemy copies them by index.
/// </summary>
[System.Serializable]
public class ModelEnemy
{
    public ObscuredInt id;
    public ObscuredString name_enemy;
    public ObscuredFloat hp;
    public ObscuredFloat damage;
    public ObscuredFloat attack_speed;
    public ObscuredFloat defense;
    public ObscuredFloat speed;
    public ObscuredFloat rangeattack;
    /// <summary>
    /// Three entries: spawn, attack and death sounds.
    /// </summary>
    public ObscuredString[] sound_enemy = new ObscuredString[3];
    public ObscuredFloat exp;
    public ObscuredFloat gold;

    public ModelEnemy()
    {
    }

    /// <summary>
    /// hp is read as an integer field, the other numbers as floats, and the three sounds from the
    /// nested sound_enemy object.
    /// </summary>
    public void ParseData(JSONObject json)
    {
        id = (int)json.GetField("id").i;
        name_enemy = json.GetField("name_enemy").str;
        hp = (int)json.GetField("hp_enemy").i;
        damage = json.GetField("damage_enemy").f;
        attack_speed = json.GetField("speed_attack_enemy").f;
        defense = json.GetField("defense_enemy").f;
        speed = json.GetField("speed_enemy").f;
        rangeattack = json.GetField("atkrange").f;
        sound_enemy[0] = json.GetField("sound_enemy").GetField("sound_unit").str;
        sound_enemy[1] = json.GetField("sound_enemy").GetField("sound_attack").str;
        sound_enemy[2] = json.GetField("sound_enemy").GetField("sound_dead").str;
        exp = json.GetField("exp").f;
        gold = json.GetField("gold").f;
    }
}
