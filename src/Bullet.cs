/*
 * Drives one projectile aimed at a single target GameObject, posparent, and picks its flight and
 * hit rules each frame from type_arrow. Most types steer toward an aim point, the first child of
 * the target's second child, and hit when they get within 0.5 units of it or, for the default
 * type, when they cross a line set by the target's position. On a hit, the bullet's tag and the
 * target's tag decide whether an Enemy, the TowerMain or a Solider takes the damage. Miss then
 * plays the explosion animation, waits timeExplosion seconds and deactivates the object rather
 * than destroying it. Slows and fire damage over time run as coroutines on the enemy, and
 * FROSTBREATH_TOWER and VINE_WHIP also deal damage through trigger contacts.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Enemy;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Picks the branch of Update, Miss and OnTriggerEnter2D that applies. Any type not tested by
    /// name falls into the default branch of Update.
    /// </summary>
    public TYPE_ARROW type_arrow;
    private Rigidbody2D rb;
    /// <summary>
    /// Damage dealt per hit. It is an ObscuredFloat from the anti-cheat library, so the value is
    /// not held plainly in memory.
    /// </summary>
    public ObscuredFloat damage;
    /// <summary>
    /// The target. If it is null on any frame, the bullet turns itself off. Most types aim at
    /// posparent.transform.GetChild(1).GetChild(0), so the target must have that grandchild.
    /// </summary>
    public GameObject posparent;
    public Animator anim;
    /// <summary>
    /// Set on the first hit. It stops later frames, and the later hit checks in the same frame,
    /// from dealing damage again.
    /// </summary>
    public bool isattacked;
    /// <summary>
    /// Seconds that Miss keeps the exploding bullet alive before deactivating it.
    /// </summary>
    public float timeExplosion;
    /// <summary>
    /// Seconds added up by the ICE, PARABALL and FROSTBREATH branches. Up to 0.4 the bullet flies
    /// on its own velocity, and after that it homes on the target.
    /// </summary>
    public float timerate;
    /// <summary>
    /// Switches the default branch from the screen-height crossing rules to the x-position crossing
    /// rules used for soldier shots.
    /// </summary>
    public bool isSolider;
    /// <summary>
    /// Factor FROSTBREATH applies to every scale axis on arrival; for example, 1.5 turns a scale of
    /// (1,1,1) into (1.5,1.5,1.5).
    /// </summary>
    public float rangeAttack;
    public string nameHero;
    /// <summary>
    /// One-shot flag. The attack sound plays on the first hit that finds it true, and the flag is
    /// then cleared.
    /// </summary>
    public bool isonsound;
    /// <summary>
    /// PARABALL uses it as the damage of each of its two fire ticks. FROSTBREATH triggers use it as
    /// the slow percentage.
    /// </summary>
    public ObscuredFloat stat;
    /// <summary>
    /// Starts at 1 and only grows, in the FROSTBREATH homing phase.
    /// </summary>
    private ObscuredFloat turnRate = 1f;
    /// <summary>
    /// Helper transform for FROSTBREATH. It is aimed at the target first so the bullet can copy its
    /// rotation.
    /// </summary>
    private Transform lookAt;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Only FROSTBREATH reads lookAt, so only that type needs a child at index 0.
        if (type_arrow == TYPE_ARROW.FROSTBREATH_TOWER)
        {
            lookAt = transform.GetChild(0).transform;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Update does not move a VINE_WHIP. Damage comes from OnTriggerEnter2D and the end from
        // the public ExplosionVineWhip.
        if(type_arrow == TYPE_ARROW.VINE_WHIP)
        {
            return;
        }
        if (posparent != null)
        {
            // Default branch, for every type except the three handled below.
            if(type_arrow != TYPE_ARROW.ICE_TOWER && type_arrow != TYPE_ARROW.PARABALL_TOWER && type_arrow != TYPE_ARROW.FROSTBREATH_TOWER)
            {
                // Points the local x axis at the aim point. Keeping only the z angle holds the
                // sprite flat in the 2D plane.
                transform.right = (posparent.transform.GetChild(1).transform.GetChild(0).transform.position - transform.position).normalized;
                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
                if (!isSolider)
                {
                    // ViewportToWorldPoint(0, 0.45) gives the world y 45% of the way up the
                    // screen. A target above that line is hit once the bullet is above its pivot
                    // and at or right of its aim point. A lower target is hit once the bullet
                    // drops below its pivot.
                    if (posparent.transform.position.y > Camera.main.ViewportToWorldPoint(new Vector3(0, 0.45f)).y)
                    {
                        if (transform.position.y > posparent.transform.position.y)
                        {
                            if (!isattacked && transform.position.x >= posparent.transform.GetChild(1).transform.GetChild(0).transform.position.x)
                            {
                                Explosion();
                            }
                        }
                    }
                    else
                    {
                        if (!isattacked && transform.position.y < posparent.transform.position.y)
                        {
                            isattacked = true;
                            posparent.GetComponent<Enemy>().TakeDamage(damage);
                            if (anim != null)
                            {
                                transform.eulerAngles = Vector3.zero;
                                anim.SetBool("isExplosion", true);
                                StartCoroutine(Miss());
                            }
                            else
                            {
                                this.gameObject.SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    // For a soldier's shot, a hit counts once its x falls below the main tower's x
                    // plus 1.5. For example, with the tower at x = 2, that happens at any x under
                    // 3.5.
                    if (!isattacked && transform.position.x < TowerMain.Instance.transform.position.x + 1.5f)
                    {
                        isattacked = true;
                        posparent.GetComponent<Enemy>().TakeDamage(damage);
                        if (anim != null)
                        {
                            transform.eulerAngles = Vector3.zero;
                            anim.SetBool("isExplosion", true);
                            StartCoroutine(Miss());
                        }
                        else
                        {
                            this.gameObject.SetActive(false);
                        }
                    }
                    // The second soldier rule is a hit once the bullet passes right of the
                    // target's pivot. Because isattacked is already set, a bullet that met the
                    // first rule in this frame is not counted twice.
                    if (!isattacked && transform.position.x > posparent.transform.position.x)
                    {
                        isattacked = true;
                        posparent.GetComponent<Enemy>().TakeDamage(damage);
                        if (anim != null)
                        {
                            transform.eulerAngles = Vector3.zero;
                            anim.SetBool("isExplosion", true);
                            StartCoroutine(Miss());
                        }
                        else
                        {
                            this.gameObject.SetActive(false);
                        }
                    }
                }
                // Proximity hit for every default-branch bullet. It runs after the crossing
                // checks, so it only fires if they have not. The bullet is pulled up to
                // 25*deltaTime toward the aim point, stopped and frozen, and isattacked is set
                // whatever the tags turn out to be.
                if (!isattacked && Vector2.Distance(transform.position, posparent.transform.GetChild(1).transform.GetChild(0).transform.position) <= 0.5f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, posparent.transform.GetChild(1).transform.GetChild(0).transform.position, 25 * Time.deltaTime);
                    rb.velocity = Vector2.zero;
                    isattacked = true;
                    rb.constraints = RigidbodyConstraints2D.FreezeAll;
                    // Tag dispatch. Arrow and Arrow_Assasin bullets only hurt targets tagged
                    // Enemy. BulletEnemy hurts the main tower (tag Player) or a hero.
                    if (this.gameObject.tag == "Arrow" && posparent.tag == "Enemy")
                    {
                        posparent.GetComponent<Enemy>().TakeDamage(damage);
                        if (anim != null)
                        {
                            transform.eulerAngles = Vector3.zero;
                            anim.SetBool("isExplosion", true);
                            StartCoroutine(Miss());
                        }
                        else
                        {
                            this.gameObject.SetActive(false);
                        }
                    }
                    // Arrow_Assasin differs from Arrow only in also setting the enemy's isassasin
                    // flag after the damage.
                    if (this.gameObject.tag == "Arrow_Assasin" && posparent.tag == "Enemy")
                    {
                        posparent.GetComponent<Enemy>().TakeDamage(damage);
                        posparent.GetComponent<Enemy>().isassasin = true;
                        if (anim != null)
                        {
                            transform.eulerAngles = Vector3.zero;
                            anim.SetBool("isExplosion", true);
                            StartCoroutine(Miss());
                        }
                        else
                        {
                            this.gameObject.SetActive(false);
                        }
                    }
                    if (this.gameObject.tag == "BulletEnemy")
                    {
                        if (posparent.tag == "Player")
                        {
                            posparent.GetComponent<TowerMain>().TakeDamage(damage);
                            if (anim != null)
                            {
                                transform.eulerAngles = Vector3.zero;
                                anim.SetBool("isExplosion", true);
                                StartCoroutine(Miss());
                            }
                            else
                            {
                                this.gameObject.SetActive(false);
                            }
                        }
                        if (posparent.tag == "Hero")
                        {
                            // A Hero-tagged target without a Solider component takes no damage,
                            // but the bullet still explodes or deactivates.
                            if (posparent.GetComponent<Solider>() != null)
                            {
                                posparent.GetComponent<Solider>().TakeDamage(damage);
                            }
                            if (anim != null)
                            {
                                transform.eulerAngles = Vector3.zero;
                                anim.SetBool("isExplosion", true);
                                StartCoroutine(Miss());
                            }
                            else
                            {
                                this.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            else if(type_arrow == TYPE_ARROW.ICE_TOWER)
            {
                // ICE_TOWER, PARABALL_TOWER and FROSTBREATH_TOWER share a two-phase flight: 0.4
                // seconds of physics arc, then homing.
                timerate += Time.deltaTime;
                if (timerate <= 0.4f)
                {
                    if(rb.velocity != Vector2.zero)
                    {
                        Vector2 direction = rb.velocity;
                        // Atan2 of the velocity gives the flight angle. For example, a velocity of
                        // (1, 1) gives 45 degrees, so the sprite follows its arc.
                        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, angle);
                    }
                }
                else
                {
                    // In the homing phase the bullet moves up to 15*deltaTime toward the aim point
                    // each frame and keeps facing it.
                    transform.position = Vector3.MoveTowards(transform.position, posparent.transform.GetChild(1).transform.GetChild(0).transform.position, 15 * Time.deltaTime);
                    transform.right = (posparent.transform.GetChild(1).transform.GetChild(0).transform.position - transform.position).normalized;
                }
               
                if (!isattacked && Vector2.Distance(transform.position, posparent.transform.GetChild(1).transform.GetChild(0).transform.position) <= 0.5f )
                {
                    isattacked = true;
                    if (this.gameObject.tag == "Arrow" && posparent.tag == "Enemy")
                    {
                        // StartCoroutine runs SlowIceTower at once up to its first yield. For a
                        // non-boss it never yields, so the slow is worked out from the enemy's
                        // speed before this hit's damage and is handed to the enemy right away.
                        StartCoroutine(SlowIceTower());
                        posparent.GetComponent<Enemy>().TakeDamage(damage);
                        transform.eulerAngles = Vector3.zero;
                        if (anim != null)
                        {
                            // The sound path is built from the hero name in lower case plus
                            // "_atk", under "SoundHero/".
                            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                            transform.eulerAngles = Vector3.zero;
                            anim.SetBool("isExplosion", true);
                            StartCoroutine(Miss());
                        }
                        else
                        {
                            this.gameObject.SetActive(false);
                        }
                    }
                    if (this.gameObject.tag == "Arrow_Assasin" && posparent.tag == "Enemy")
                    {
                        posparent.GetComponent<Enemy>().TakeDamage(damage);
                        posparent.GetComponent<Enemy>().isassasin = true;
                        if (anim != null)
                        {
                            anim.SetBool("isExplosion", true);
                            StartCoroutine(Miss());
                        } else
                        {
                            this.gameObject.SetActive(false);
                        }
                    }
                    // Unlike the default branch, ICE BulletEnemy hits keep the bullet's rotation
                    // instead of zeroing it before exploding.
                    if(this.gameObject.tag == "BulletEnemy")
                    {
                        if(posparent.tag == "Player")
                        {
                            posparent.GetComponent<TowerMain>().TakeDamage(damage);
                            if (anim != null)
                            {
                                anim.SetBool("isExplosion", true);
                                StartCoroutine(Miss());
                            }
                            else
                            {
                                this.gameObject.SetActive(false);
                            }
                        }
                        if(posparent.tag == "Hero")
                        {
                            if (posparent.GetComponent<Solider>() != null)
                            {
                                posparent.GetComponent<Solider>().TakeDamage(damage);
                            }
                            if (anim != null)
                            {
                                anim.SetBool("isExplosion", true);
                                StartCoroutine(Miss());
                            }
                            else
                            {
                                this.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            else if (type_arrow == TYPE_ARROW.PARABALL_TOWER)
            {
                timerate += Time.deltaTime;
                if (timerate <= 0.4f)
                {
                    if(rb.velocity != Vector2.zero)
                    {
                        Vector2 direction = rb.velocity;
                        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, angle);
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, posparent.transform.GetChild(1).transform.GetChild(0).transform.position, 15 * Time.deltaTime);
                    transform.right = (posparent.transform.GetChild(1).transform.GetChild(0).transform.position - transform.position).normalized;
                   
                }
               
                if (!isattacked && Vector2.Distance(transform.position, posparent.transform.GetChild(1).transform.GetChild(0).transform.position) <= 0.5f )
                {
                    isattacked = true;
                    // PARABALL only acts on Arrow-tagged bullets hitting an Enemy. Other tag pairs
                    // just set isattacked.
                    if (this.gameObject.tag == "Arrow" && posparent.tag == "Enemy")
                    {
                        if (isonsound)
                        {
                            SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                            isonsound = false;
                        }
                        posparent.GetComponent<Enemy>().TakeDamage(damage);
                        // The iterator is built on this bullet but run by the enemy. That way, the
                        // two fire ticks still land after Miss deactivates the bullet.
                        posparent.GetComponent<Enemy>().StartCoroutine(SkillFireTower());
                        transform.eulerAngles = Vector3.zero;
                        if (anim != null)
                        {
                           transform.eulerAngles = Vector3.zero;
                           anim.SetBool("isExplosion", true);
                           StartCoroutine(Miss());
                        }
                        else
                        {
                           this.gameObject.SetActive(false);
                        }
                    }
                }
            }
            else if (type_arrow == TYPE_ARROW.FROSTBREATH_TOWER)
            {
                // The bullet turns itself off when its target is inactive. The rest of this
                // frame's code still runs.
                if (!posparent.activeInHierarchy)
                {
                    this.gameObject.SetActive(false);
                }
                timerate += Time.deltaTime;
                
                if (timerate <= 0.4f)
                {
                    if (rb.velocity != Vector2.zero)
                    {
                        Vector2 direction = rb.velocity;
                        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, angle);
                    }
                }
                else
                {
                    // turnRate is 1 or more, and Quaternion.Lerp clamps t to 0..1, so each frame
                    // the bullet takes lookAt's rotation in full.
                    turnRate += Time.deltaTime * 0.05f;
                    rb.velocity = Vector3.zero;
                    // FROSTBREATH aims at and moves to the target's pivot, not at the child aim
                    // point the other types use.
                    lookAt.right = posparent.transform.position - lookAt.position;
                    transform.rotation = Quaternion.Lerp(transform.rotation, lookAt.rotation, turnRate);
                    transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
                    transform.position = Vector3.MoveTowards(transform.position, posparent.transform.position, 15 * Time.deltaTime);
                }

                // Arrival is also measured against the pivot, within 0.5 units.
                if (!isattacked && Vector2.Distance(transform.position, posparent.transform.position) <= 0.5f)
                {
                    isattacked = true;
                    if (this.gameObject.tag == "Arrow" && posparent.tag == "Enemy")
                    {
                        transform.eulerAngles = Vector3.zero;
                        if (anim != null)
                        {
                            if (isonsound)
                            {
                                SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
                                isonsound = false;
                            }
                            // Enlarges the blast by rangeAttack on all three axes before it is
                            // shown.
                            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * rangeAttack, gameObject.transform.localScale.y * rangeAttack, gameObject.transform.localScale.z * rangeAttack);
                            // The animator's "index" picks the blast variant: 0 for ground
                            // enemies, 1 for flying ones.
                            if (posparent.GetComponent<Enemy>().info.type != TypeEnemy.Fly)
                            {
                                anim.SetFloat("index", 0);
                            }
                            else
                            {
                                anim.SetFloat("index", 1);
                            }
                            anim.SetBool("isExplosion", true);
                            // Turning on the capsule lets OnTriggerEnter2D damage and slow every
                            // enemy it overlaps, until Miss turns it off after timeExplosion.
                            gameObject.GetComponent<CapsuleCollider2D>().enabled = true;
                            StartCoroutine(Miss());
                        }
                    }
                }
            }
        }
        else
        {
            // With no target left, the bullet is simply deactivated.
            this.gameObject.SetActive(false);
        }
        
    }
    /// <summary>
    /// Hit path for the high-target crossing rule. It marks the bullet as spent, damages posparent
    /// as an Enemy, then explodes or vanishes.
    /// </summary>
    void Explosion()
    {
        isattacked = true;
        posparent.GetComponent<Enemy>().TakeDamage(damage);
        if (anim != null)
        {
            transform.eulerAngles = Vector3.zero;
            anim.SetBool("isExplosion", true);
            StartCoroutine(Miss());
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Ends a VINE_WHIP without dealing damage. With an animator, Miss keeps it for timeExplosion,
    /// leaves its rigidbody unfrozen and turns off its capsule at the end.
    /// </summary>
    public void ExplosionVineWhip()
    {
        if (anim != null)
        {
            transform.eulerAngles = Vector3.zero;
            StartCoroutine(Miss());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    IEnumerator SlowIceTower()
    {
        // Bosses are exempt from the ice slow.
        if (posparent.GetComponent<Enemy>().info.isboss) yield return null;
        else
        {
            // The slow is a percentage of current speed: entry 15's stat plus stat_level times the
            // skill level. For example, speed 2, stat 20, stat_level 5 and level 2 give 30%, a
            // slow of 0.6.
            ObscuredFloat slowAmount = posparent.GetComponent<Enemy>().info.speed * ((NetWorkManager.Instance.list_model_item[15].stat + NetWorkManager.Instance.list_model_item[15].stat_level * (int)NetWorkManager.Instance.list_model_state[15].level_skill_1) / 100f);
            posparent.GetComponent<Enemy>().StartCoroutine(Slow(posparent, slowAmount));
        }
    }
    // Runs on the enemy, so that it outlasts the bullet.
    IEnumerator Slow(GameObject enemy, ObscuredFloat slowAmount)
    {
        // Tints child 1 blue, subtracts the slow for 2 seconds, then adds back that same amount.
        // For example, a speed of 2 slowed twice by 30% drops to 1.4 and then 0.98, and goes back
        // to 2 once both end. The first slow to finish turns the tint white again.
        enemy.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = Color.blue;
        enemy.GetComponent<Enemy>().info.speed -= slowAmount;
        yield return new WaitForSeconds(2f);
        enemy.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = Color.white;
        enemy.GetComponent<Enemy>().info.speed += slowAmount;
    }
    /// <summary>
    /// The enemy is captured at the start, so both ticks hit the same target even if posparent
    /// changes. Bosses are skipped. With stat 10, a non-boss takes 10 damage after 1 second and 10
    /// more after 2.
    /// </summary>
    IEnumerator SkillFireTower()
    {
        GameObject enemy = posparent;
        if (posparent.GetComponent<Enemy>().info.isboss) yield return null;
        else
        {
            yield return new WaitForSeconds(1f);
            enemy.GetComponent<Enemy>().TakeDamage(stat);
            yield return new WaitForSeconds(1f);
            enemy.GetComponent<Enemy>().TakeDamage(stat);
        }

    }
    IEnumerator Miss()
    {
        // Zeroes the rotation so the explosion animation plays upright.
        transform.eulerAngles = Vector3.zero;
        if (type_arrow != TYPE_ARROW.VINE_WHIP)
        {
            // Freezing stops the rigidbody from carrying the explosion away. VINE_WHIP is left
            // free.
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
        }
        if(type_arrow != TYPE_ARROW.FROSTBREATH_TOWER && type_arrow != TYPE_ARROW.VINE_WHIP)
        {
            // Turning off the box collider stops further contacts. FROSTBREATH and VINE_WHIP keep
            // theirs, because their capsule trigger does the damage.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        // The explosion stays up for timeExplosion seconds.
        yield return new WaitForSeconds(timeExplosion);
        transform.eulerAngles = Vector3.zero;
        if (type_arrow == TYPE_ARROW.FROSTBREATH_TOWER || type_arrow == TYPE_ARROW.VINE_WHIP)
        {
            gameObject.GetComponent<CapsuleCollider2D>().enabled = false;
        }
        // Deactivation also stops every coroutine running on this bullet. This is why the
        // damage-over-time effects are started on the enemy.
        this.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Unity lets OnTriggerEnter2D be a coroutine. Each enemy entering the trigger is handled once
    /// on entry.
    /// </summary>
    IEnumerator OnTriggerEnter2D(Collider2D collision)
    {
        if (type_arrow == TYPE_ARROW.FROSTBREATH_TOWER)
        {
            if (collision.tag == "Enemy")
            {
                // A boss caught in a frost breath takes damage but is not slowed.
                if (collision.GetComponent<Enemy>().info.isboss)
                {
                    collision.GetComponent<Enemy>().TakeDamage(damage);
                    yield return null;
                }
                else
                {
                    // The slow is stat percent of the enemy's current speed. For example, speed 3
                    // with stat 20 gives 0.6.
                    ObscuredFloat slowAmount = collision.GetComponent<Enemy>().info.speed * (stat / 100f);
                    collision.GetComponent<Enemy>().TakeDamage(damage);
                    collision.GetComponent<Enemy>().StartCoroutine(Slow(collision.gameObject, slowAmount));
                }
            }
        }
        if(type_arrow == TYPE_ARROW.VINE_WHIP)
        {
            if(collision.tag == "Enemy")
            {
                // VINE_WHIP damages each enemy that enters its trigger and applies no slow.
                collision.GetComponent<Enemy>().TakeDamage(damage);
                yield return null;
            }
        }
    }
}
