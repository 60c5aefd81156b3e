/*
 * Controls a summoned unit that, while the game is PLAYING, loses Hp over its lifetime, picks an
 * enemy, walks toward it within screen bounds and starts attacks on a cooldown. Update runs Dead
 * first, then timeUpdate, UpdateAction, UpdateTarget, Move and UpdateAttack, so a unit at 0 Hp is
 * marked Dead before it moves. BodySolider on the body child forwards Attack, EndAttack and
 * EndDead back here. Far attackers fire projectiles from the inherited pool. OnEnable restores
 * full Hp and starts MoveBarrack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class Solider : ObjectPooling
{
    /// <summary>
    /// Hp runs from 0 to 100 to match the HP bar fill, and speedAttack is the cooldown in seconds
    /// between attacks.
    /// </summary>
    [System.Serializable]
    public struct SoliderInfo
    {
        public string name;
        public TypeAttackSolider typeAttack;
        public ObscuredFloat damage;
        public ObscuredFloat speedAttack;
        public ObscuredFloat rangeAttack;
        public ObscuredFloat Hp;
        /// <summary>
        /// Lifetime in seconds. Each second Hp drops by 100 / timelife, so a timelife of 20 takes 5
        /// Hp a second and empties a full unit in 20 seconds.
        /// </summary>
        public ObscuredFloat timelife;


    }
    [System.Serializable]
    public enum TypeAttackSolider
    {
        nearAttack, farAttack
    }
    public SoliderInfo info;
    public bool isReadedData;
    public GameObject targetAttack;
    [System.Serializable]
    public enum ActionSolider
    {
        idle, Run, Attack, Dead
    }
    public ActionSolider isAction;

    Transform checkDamage;
    Transform HPSprite;
    Animator anim;
    /// <summary>
    /// Set while the target is within attack reach; Move holds still while this is true.
    /// </summary>
    bool iscanmove;
    ObscuredFloat speed = 2;
    public float AngleFire = 45;
    Vector3 posback;
    GameObject tower;
    [Header("Time")]
    float[] timeRate;
    /// <summary>
    /// Keeps the death sound to one play per enable.
    /// </summary>
    bool isdead;

    /// <summary>
    /// Bounds set in Start from the viewport: x runs from 37.5% to 85% of the width. Far attackers
    /// may use the full height, near attackers 21.875% to 50%.
    /// </summary>
    public ObscuredFloat minx;
    public ObscuredFloat maxx;
    public ObscuredFloat miny;
    public ObscuredFloat maxy;
    public bool isSwordman;
    public bool isGolem;
    /// <summary>
    /// Child 0 holds the HP bar, whose child 0 is the fill Image. Child 1 is the animated body, and
    /// its child 0 is checkDamage, where projectiles spawn.
    /// </summary>
    private void Awake()
    {
        anim = transform.GetChild(1).GetComponent<Animator>();
        HPSprite = transform.GetChild(0).transform.GetChild(0).transform;
        checkDamage = transform.GetChild(1).transform.GetChild(0).transform;
    }
    // Start is called before the first frame update
    void Start()
    {
        timeRate = new float[6];
        // Starting the cooldown at 1.5 lets the first attack begin at once if speedAttack is 1.5
        // or less.
        timeRate[0] = 1.5f;
        isAction = ActionSolider.idle;
        if (info.typeAttack == TypeAttackSolider.farAttack)
        {
            StartObjectPooling();
            minx = Camera.main.ViewportToWorldPoint(new Vector3(0.375f, 0)).x;
            maxx = Camera.main.ViewportToWorldPoint(new Vector3(0.85f, 0)).x;
            miny = Camera.main.ViewportToWorldPoint(new Vector3(0, 0)).y;
            maxy = Camera.main.ViewportToWorldPoint(new Vector3(0, 1)).y;
        }
        else
        {
            minx = Camera.main.ViewportToWorldPoint(new Vector3(0.375f, 0)).x;
            maxx = Camera.main.ViewportToWorldPoint(new Vector3(0.85f, 0)).x;
            miny = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.21875f)).y;
            maxy = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.5f)).y;
        }

        posback = Camera.main.ViewportToWorldPoint(new Vector3(0.45f, 0.3f));
        posback.z = 0;

        tower = GameObject.FindGameObjectWithTag("Player").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Outside PLAYING nothing runs, and the lifetime drain pauses too.
        if (GameState.Instance.gamestate == STATE.PLAYING)
        {
            // Copies y into z so depth follows height; Move does the same after clamping.
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
            Dead();
            timeUpdate();
            UpdateAction();
            UpdateTarget();
            Move();
            UpdateAttack();
        }
    }
    void timeUpdate()
    {
        timeRate[4] += Time.deltaTime;
        if (timeRate[4] >= 1)
        {
            // Subtracts from a plain float copy, then writes the result back clamped at 0.
            float hp = info.Hp;
            
            hp -= 1 / info.timelife * 100;
            
            if (hp >= 0)
            {
                info.Hp = hp;
            }
            else
            {
                info.Hp = 0;
            }
            HPSprite.GetComponent<Image>().fillAmount = (float)info.Hp / 100;
            timeRate[4] = 0;
        }
    }
    void UpdateAction()
    {
        // At most one of run, attack and dead is true; idle leaves all three false.
        anim.SetBool("run", isAction == ActionSolider.Run ? true : false);
        anim.SetBool("attack", isAction == ActionSolider.Attack ? true : false);
        anim.SetBool("dead", isAction == ActionSolider.Dead ? true : false);
    }
    /// <summary>
    /// At 0 Hp this hides the HP bar and enters Dead once.
    /// </summary>
    void Dead()
    {
        if (info.Hp <= 0)
        {
            HPSprite.parent.gameObject.SetActive(false);
            if (isAction != ActionSolider.Dead)
            {
                isAction = ActionSolider.Dead;
                if (!isdead)
                {
                    SoundManager.Instance.PlaySound(info.name, "SoundHero/" + info.name.ToLower() + "_die");
                    isdead = true;
                }

            }
        }
    }
    void DesGameObject()
    {
        gameObject.SetActive(false);
    }
    void Move()
    {
        // UpdateTarget runs just before, so a null target means no enemy qualified this frame.
        if (targetAttack == null)
        { 
            isAction = ActionSolider.idle;
            return;
        }
        if (iscanmove || isAction == ActionSolider.Dead || isAction == ActionSolider.Attack)
        {
            return;
        }

        Vector3 pos = transform.position;


        // The body keeps its default facing for targets to the left and turns 180 degrees about y
        // for targets to the right.
        if (pos.x > targetAttack.transform.position.x)
        {
            transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
        }


        isAction = ActionSolider.Run;
        // Each step covers speed times deltaTime, about 0.033 units at 60 fps, and is then clamped
        // to the bounds.
        Vector3 nextPos = Vector3.MoveTowards(transform.position, targetAttack.transform.position, speed * Time.deltaTime);
        nextPos = new Vector3(Mathf.Clamp(nextPos.x, minx, maxx), Mathf.Clamp(nextPos.y, miny, maxy), 0);
        transform.position = nextPos;
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }

    /// <summary>
    /// True if any unit in arrsummon already targets obj, which spreads units across enemies. Every
    /// entry must carry a Solider.
    /// </summary>
    public bool CheckSumon(List<GameObject> arrsummon, GameObject obj)
    {
        for (int i = 0; i < arrsummon.Count; i++)
        {
            if (obj == (arrsummon[i].GetComponent<Solider>().targetAttack))
            {
                return true;
            }
        }
        return false;
    }
    void UpdateTarget()
    {

        // A target that became inactive is dropped, and a new one is chosen next frame. For a
        // non-boss enemy above 45% of screen height, the enemy's iscanmove is set within 1.5 units
        // and cleared when farther away.
        if (targetAttack != null)
        {
            if (targetAttack == null || !targetAttack.activeInHierarchy)
            {
                targetAttack = null;
                return;
            }
            if (Vector2.Distance(transform.position, targetAttack.transform.position) <= 1.5f)
            {
                if (targetAttack.GetComponent<Enemy>().info.isboss == false)
                {
                    if (targetAttack.transform.position.y > Camera.main.ViewportToWorldPoint(new Vector3(1, 0.45f)).y)
                    {
                        targetAttack.GetComponent<Enemy>().iscanmove = true;
                    }
                }

            }
            else
            {
                if (targetAttack.GetComponent<Enemy>().info.isboss == false)
                {
                    if (targetAttack.transform.position.y > Camera.main.ViewportToWorldPoint(new Vector3(1, 0.45f)).y)
                    {
                        targetAttack.GetComponent<Enemy>().iscanmove = false;
                    }

                }
            }
        }


        if (targetAttack != null)
        {
            return;
        }
        // Gathers active enemies on mask 1024, with Hp above 0, at or left of maxx, that no unit
        // in TowerMain's list is already targeting.
        Collider2D[] coll = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1024);
        List<GameObject> list_enemy = new List<GameObject>();
        foreach (Collider2D cll in coll)
        {
            if (cll.gameObject.activeInHierarchy)
            {
                if (cll.gameObject.transform.position.x <= maxx)
                {
                    if ((float)cll.gameObject.GetComponent<Enemy>().info.Hp > 0 && !CheckSumon(TowerMain.Instance.list_solider, cll.gameObject))
                    {
                        list_enemy.Add(cll.gameObject);
                    }
                }
            }

        }
        // If every candidate is already taken, any live enemy at or left of maxx is allowed, so
        // units double up.
        if (list_enemy.Count <= 0)
        {
            foreach (Collider2D cll in coll)
            {
                Vector3 pos = cll.gameObject.transform.position;
                if (pos.x <= maxx)
                {
                    if ((float)cll.gameObject.GetComponent<Enemy>().info.Hp > 0)
                    {
                        list_enemy.Add(cll.gameObject);
                    }
                }
            }
        }
        float dis = Mathf.Infinity;

        GameObject target = null;
        foreach (GameObject enemy in list_enemy)
        {
            // The nearest candidate at or below maxy wins.
            if (enemy.transform.position.y <= maxy)
            {
                float distance = Vector3.Distance(transform.position, enemy.transform.position);
                if (distance < dis)
                {
                    dis = distance;
                    target = enemy;
                }
            }

        }

        if (target != null)
        {
            targetAttack = target;
        }
        else
        {
            targetAttack = null;
        }
    }
    void UpdateAttack()
    {
        // In reach means a distance of at most rangeAttack and a vertical gap of at most half of
        // it. With range 3, an enemy at offset (2, 1.2) qualifies, but one at (1, 2) does not.
        if (targetAttack != null &&targetAttack.activeInHierarchy)
        {
            if (Vector3.Distance(transform.position, targetAttack.transform.position) <= info.rangeAttack)
            {
                Vector3 pos = transform.position;
                if (Mathf.Abs(pos.y - targetAttack.transform.position.y) <= (float)info.rangeAttack / 2)
                {
                    Vector3 atkpos = targetAttack.transform.position;
                    if (atkpos.x > transform.position.x)
                        transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
                    else
                        transform.GetChild(1).transform.eulerAngles = Vector3.zero;
                    // Counts the cooldown, and once it reaches speedAttack the Attack state starts
                    // and the timer restarts.
                    iscanmove = true;
                    timeRate[0] += Time.deltaTime;
                    if (timeRate[0] >= info.speedAttack)
                    {
                        isAction = ActionSolider.Attack;
                        timeRate[0] = 0;
                    }

                    return;
                }

            }
            // Out of reach, a non-boss enemy is freed to move and this unit may walk again.
            if (targetAttack.GetComponent<Enemy>().info.isboss == false)
            {
                targetAttack.GetComponent<Enemy>().iscanmove = false;
            }
            iscanmove = false;
        }
    }
    /// <summary>
    /// Plays SoundHero/&lt;lowercased name&gt;_atk, then hits directly or fires, depending on
    /// typeAttack.
    /// </summary>
    public void Attack(int type)
    {
        SoundManager.Instance.PlaySound(info.name, "SoundHero/" + info.name.ToLower() + "_atk");

        if (info.typeAttack == TypeAttackSolider.nearAttack)
        {
            AttackNear();
        }
        else
        {
            AttackFar(type);
        }
    }
    void AttackNear()
    {
        if (targetAttack != null)
        {
            Enemy enemy = targetAttack.GetComponent<Enemy>();
            enemy.TakeDamage(info.damage);
            // A killed target is released so that a new one is picked next frame.
            if (enemy.info.Hp <= 0)
            {
                targetAttack = null;
            }
        }
        timeRate[0] = 0;

    }
    void AttackFar(int type)
    {
        if (targetAttack == null)
        {
            return;
        }
        // Type 0 fires an arcing rotateArrow, and any other type fires a straight Bullet.
        if (type == 0)
        {
            Vector3 targetPos = Vector3.zero;
            Vector2 launchDir = Vector3.zero;

            float launchSpeed = 0;
            // A stopped enemy is aimed at half a unit further along negative x.
            Vector3 offset = targetAttack.GetComponent<Enemy>().iscanmove == false ? new Vector3(0.5f, 0, 0) : Vector3.zero;



            // A target exactly level with or exactly above checkDamage gets a zero direction, so
            // the arrow spawns without velocity.
            if (targetAttack.transform.position.y == checkDamage.position.y || targetAttack.transform.position.x == checkDamage.position.x)
            {
                targetPos = targetAttack.transform.position - checkDamage.position - offset;
                launchDir = Vector3.zero;
            }
            else
            {
                targetPos = targetAttack.transform.position - checkDamage.position - offset;
                // Fires at AngleFire above positive x; 45 degrees gives about (0.707, 0.707).
                launchDir = new Vector2(1, Mathf.Tan(AngleFire * Mathf.Deg2Rad)).normalized;
                // Ballistic speed to reach (x, y) at angle t: sqrt(g*x*x / (2*cos(t)^2*(x*tan(t) -
                // y))). For t 45, gravity -9.81 and target (4, 0), that is 156.96 / 4 = 39.24, so
                // v is about 6.26.
                launchSpeed = Mathf.Sqrt(Mathf.Abs(Physics2D.gravity.y * targetPos.x * targetPos.x / ((targetPos.x * Mathf.Tan(AngleFire * Mathf.Deg2Rad) - targetPos.y) * 2 * Mathf.Cos(AngleFire * Mathf.Deg2Rad) * Mathf.Cos(AngleFire * Mathf.Deg2Rad)))); ;

            }
            // If the pool returns null nothing fires, but the cooldown still resets.
            GameObject arrow = GetPooledObject();
            if (arrow != null)
            {
                arrow.GetComponent<rotateArrow>().damage = info.damage;
                arrow.transform.position = checkDamage.position;
                arrow.transform.eulerAngles = new Vector3(0, 0, 60);
                // Each reuse starts with its collider on, no constraints and a fresh velocity; the
                // arrow keeps the target's position from the moment it was fired.
                arrow.SetActive(true);
                arrow.GetComponent<BoxCollider2D>().enabled = true;
                arrow.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                arrow.GetComponent<Rigidbody2D>().velocity = launchDir * launchSpeed;
                arrow.GetComponent<rotateArrow>().posparent = targetAttack.transform.position;
            }
        }
        else
        {
            // Aims at the enemy body's first child and flies straight at 25 units a second.
            Vector3 pos = targetAttack.transform.GetChild(1).GetChild(0).position - checkDamage.position;
            GameObject bullet = GetPooledObject();
            if (bullet != null)
            {
                bullet.GetComponent<Bullet>().damage = info.damage;
                bullet.transform.position = checkDamage.position;
                bullet.transform.eulerAngles = new Vector3(0, 0, 30);
                bullet.SetActive(true);
                bullet.GetComponent<BoxCollider2D>().enabled = true;
                bullet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                bullet.GetComponent<Bullet>().isattacked = false;
                bullet.GetComponent<Rigidbody2D>().velocity = (Vector2)(pos.normalized * 25);
                if (targetAttack != null)
                    bullet.GetComponent<Bullet>().posparent = targetAttack;
            }
        }

        timeRate[0] = 0;
    }
    /// <summary>
    /// Golems take no damage. Hp is clamped at 0, so 30 Hp taking 45 leaves 0.
    /// </summary>
    public void TakeDamage(float amount)
    {
        if (!isGolem)
        {
            float hp = info.Hp;
            hp -= amount;
            if (hp >= 0)
            {
                info.Hp = hp;
            }
            else
            {
                info.Hp = 0;
            }
            HPSprite.GetComponent<Image>().fillAmount = (float)info.Hp / 100;
        }
    }
    /// <summary>
    /// Resets a reused unit to full Hp and bar in the idle state, with the body turned 180 degrees.
    /// </summary>
    private void OnEnable()
    {
        isdead = false;
        info.Hp = 100;
        isAction = ActionSolider.idle;
        HPSprite.GetComponent<Image>().fillAmount = 1;
        if (!isGolem)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
        transform.GetChild(1).transform.eulerAngles = new Vector3(0, 180, 0);
        StartCoroutine(MoveBarrack());
    }
    /// <summary>
    /// Waits until isReadedData is true, then scales to 1 over 0.25 s. A non-swordsman then slides
    /// 1.2 units down if its local y is above the world y at 40% height, and 1 unit up otherwise.
    /// </summary>
    IEnumerator MoveBarrack()
    {
        yield return new WaitUntil(() => isReadedData == true);
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f);
        if (!isSwordman)
        {
            Vector3 pos = transform.localPosition;
            if (pos.y > Camera.main.ViewportToWorldPoint(new Vector3(0, 0.4f)).y)
            {
                transform.DOMove(transform.position + new Vector3(0, -1.2f, 0), 0.5f);
            }
            else
            {
                transform.DOMove(transform.position + new Vector3(0, 1, 0), 0.5f);
            }
        }




    }
    /// <summary>
    /// Shrinks non-swordsmen to half scale for the next spawn tween and clears isReadedData so
    /// MoveBarrack waits again.
    /// </summary>
    private void OnDisable()
    {
        if (!isSwordman)
        {
            transform.localScale = new Vector3(.5f, .5f, 1);
        }
        isReadedData = false;

    }
    public void EndAttack()
    {
        isAction = ActionSolider.idle;
    }
    /// <summary>
    /// Frees a non-boss target to move and disables this unit; BodySolider.EndDead calls it.
    /// </summary>
    public void EneDead()
    {
        if (targetAttack != null)
            if (targetAttack.GetComponent<Enemy>().info.isboss == false)
            {
                targetAttack.GetComponent<Enemy>().iscanmove = false;
            }

        gameObject.SetActive(false);
        isReadedData = false;
    }
}
