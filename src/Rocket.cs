/*
 * Moves a projectile straight along dir at 10 units a second, then after timedir seconds steers it
 * toward posparent, picking a new enemy when that target is gone. OnEnable resets the flight clock
 * and the turn rate so each reuse starts fresh. Touching an object tagged Enemy plays the hero's
 * attack sound, deals damage and disables the rocket, either at once or after its explosion
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Rocket : MonoBehaviour
{
    public TYPE_ARROW type_arrow;
    public Vector2 dir;
    public Transform posparent;

    Rigidbody2D rb;
    Transform lookAt;

    public ObscuredFloat damage;
    public Animator anim;
    public float timeExplosion;
    public string nameHero;

    /// <summary>
    /// Seconds since the last enable; homing starts once this passes timedir.
    /// </summary>
    ObscuredFloat flightTime;
    /// <summary>
    /// Share of the remaining angle closed each frame. It grows by 0.05 a second, so after 2
    /// seconds it is 0.15 and turns get sharper.
    /// </summary>
    ObscuredFloat turnRate = 0.05f;
    /// <summary>
    /// World x at 95% of the viewport width; new targets must lie left of it.
    /// </summary>
    ObscuredFloat maxx;
    Vector3 posback;
    public float timedir;
    // Start is called before the first frame update
    void Start()
    {
        flightTime = 0;
        rb = GetComponent<Rigidbody2D>();
        maxx = Camera.main.ViewportToWorldPoint(new Vector3(0.95f, 0)).x;
        posback = Camera.main.ViewportToWorldPoint(new Vector3(1, 0)) + new Vector3(1, 0, 0);
        lookAt = transform.GetChild(0).transform;
        // OnEnable runs before Start, while rb is still null, so the first launch velocity is set
        // here.
        rb.velocity = dir.normalized * 10;


    }
    private void OnEnable()
    {
        flightTime = 0;
        turnRate = 0.05f;
        if (rb != null)
        {
            rb.velocity = dir.normalized * 10;
        }
    }
    // Update is called once per frame
    void Update()
    {
        turnRate += Time.deltaTime * 0.05f;

        flightTime += Time.deltaTime;
        if (flightTime > timedir)
        {
            // With a live target, the child lookAt is pointed at it and the body rotation is eased
            // toward lookAt's rotation by turnRate.
            if (posparent != null && posparent.gameObject.activeInHierarchy)
            {
                rb.velocity = Vector3.zero;
                lookAt.right = posparent.position - lookAt.position;
                transform.rotation = Quaternion.Lerp(transform.rotation, lookAt.rotation, turnRate);
                // Target and rocket may differ in z, which can tilt lookAt out of the plane, so
                // only the z angle is kept.
                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
                rb.velocity = transform.right * 10;
            }
            else
            {

                GameObject gtarget = null;
                // Scans every collider on mask 1024 at any distance for active enemies with Hp
                // above 0 left of maxx. Non-VIPER rockets accept only flying enemies.
                Collider2D[] coll = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1024);
                List<GameObject> list_enemy = new List<GameObject>();
                if (type_arrow != TYPE_ARROW.VIPER)
                {
                    for (int i = 0; i < coll.Length; i++)
                    {
                        if (coll[i].gameObject.activeInHierarchy && (float)coll[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        {
                            Vector3 pos = coll[i].transform.position;
                            if (pos.x < maxx && coll[i].gameObject.GetComponent<Enemy>().info.type == Enemy.TypeEnemy.Fly)
                            {
                                list_enemy.Add(coll[i].gameObject);
                            }
                        }

                    }
                }
                else
                {
                    for (int i = 0; i < coll.Length; i++)
                    {
                        if (coll[i].gameObject.activeInHierarchy && (float)coll[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        {
                            Vector3 pos = coll[i].transform.position;
                            if (pos.x < maxx)
                            {
                                list_enemy.Add(coll[i].gameObject);
                            }
                        }
                    }
                }
                // The first match in collider order is used, not the nearest.
                if (list_enemy.Count > 0)
                {
                    gtarget = list_enemy[0].gameObject;
                }


                if (gtarget != null)
                {
                    posparent = gtarget.transform;
                }
                else
                {
                    // If the first search finds nothing, a second query runs and its first match,
                    // if any, becomes posparent.
                    GameObject target = null;
                    Collider2D[] coll1 = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1024);
                    List<GameObject> list_enemy1 = new List<GameObject>();
                    if (type_arrow != TYPE_ARROW.VIPER)
                    {
                        for (int i = 0; i < coll.Length; i++)
                        {
                            if (coll1[i].gameObject.activeInHierarchy && (float)coll1[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                            {
                                Vector3 pos = coll1[i].transform.position;
                                if (pos.x <= maxx && coll1[i].gameObject.GetComponent<Enemy>().info.type == Enemy.TypeEnemy.Fly)
                                {
                                    list_enemy1.Add(coll[i].gameObject);
                                }
                            }

                        }
                    }
                    else
                    {
                        for (int i = 0; i < coll.Length; i++)
                        {
                            if (coll[i].gameObject.activeInHierarchy && (float)coll[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                            {
                                if (coll[i].transform.position.x < maxx)
                                {
                                    list_enemy.Add(coll[i].gameObject);
                                }
                            }
                        }
                    }
                    if (list_enemy1.Count > 0)
                    {
                        target = list_enemy1[0].gameObject;
                    }


                    if (target != null)
                    {
                        posparent = target.transform;
                    }
                }
                rb.velocity = transform.right * 10;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Explosion runs before TakeDamage, so the sound and freeze happen even when this hit
        // kills the enemy.
        if (collision.tag == "Enemy")
        {
            Explosion();
            collision.GetComponent<Enemy>().TakeDamage(damage);
        }
    }
    /// <summary>
    /// Plays SoundHero/&lt;lowercased name&gt;_atk and freezes the body where it hit. With an
    /// animator it starts isExplosion and leaves disabling to Miss.
    /// </summary>
    void Explosion()
    {
        SoundManager.Instance.PlaySound(nameHero, "SoundHero/" + nameHero.ToLower() + "_atk");
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        if (anim != null)
        {
            anim.SetBool("isExplosion", true);
            StartCoroutine(Miss());
        }
        else
        {
            gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Turning the collider off stops further triggers during the explosion. After timeExplosion
    /// seconds it clears the rotation and disables the object.
    /// </summary>
    IEnumerator Miss()
    {
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(timeExplosion);
        transform.eulerAngles = Vector3.zero;
        gameObject.SetActive(false);
    }
}
