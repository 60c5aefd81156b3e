/*
 * Flies a pooled projectile. It turns the sprite along its velocity, ends the flight once it falls
 * below a height set by the aim point, and on its first qualifying trigger contact damages an
 * enemy, the tower or a hero. Ending a flight freezes the body and disables the collider, and the
 * launcher must undo both before the arrow is reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class rotateArrow : MonoBehaviour
{
    public TYPE_ARROW type_arrow;
    public ObscuredInt countShoot;
    private Rigidbody2D rb;
    public ObscuredFloat damage;
    /// <summary>
    /// Aim point set at launch; its height chooses the rule that ends a falling flight.
    /// </summary>
    public Vector3 posparent;
    public float timemax = 5;
    public float timedamage;
    public int countDamage;
    public Animator anim;
    public bool istrigger;
    public float timeExplosion;
    public bool isbulletghost;
    void OnEnable()
    {
        // Re-arms the single hit for each pooled flight.
        istrigger = false;
    }
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (rb.velocity != Vector2.zero)
        {
            if (isbulletghost) { } else
            {
                Vector2 velocity = rb.velocity;
                float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                // Atan2 gives the travel angle, so velocity (1, 1) yields 45°.
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, angle);
            }          
        }
        if(isbulletghost)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        // Only a falling arrow can end. If the target is above 40% of screen height, the arrow
        // ends below 35%; for lower targets it ends below the target's own y.
        if(rb.velocity.y <= 0)
        {
            if(posparent.y > Camera.main.ViewportToWorldPoint(new Vector3(0, 0.4f)).y)
            {
                if(transform.position.y < Camera.main.ViewportToWorldPoint(new Vector3(0, 0.35f)).y)
                {
                   // Nonzero arrow types play an explosion first; every type then waits
                   // timeExplosion in Miss.
                   if(type_arrow != 0 )
                    {
                        anim.SetBool("isExplosion", true);
                    }
                    StartCoroutine(Miss());
                }               
            }else if(transform.position.y < posparent.y)
            {
                if (type_arrow != 0)
                {
                    anim.SetBool("isExplosion", true);
                }
                StartCoroutine(Miss());
            }
        }
    }

    private IEnumerator Miss()
    {        
        // Freezing the body and disabling the collider keep the spent arrow from moving or hitting
        // during the wait.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(timeExplosion);
        gameObject.SetActive(false);
    }

    IEnumerator StunEnemy(Collider2D other)
    {
        other.GetComponent<Enemy>().info.speed = 0;
        yield return new WaitForSeconds(1f);
        // Restores the speed from the enemy model list indexed by the enemy's id.
        other.GetComponent<Enemy>().info.speed = NetWorkManager.Instance.list_model_enemy[(int)other.GetComponent<Enemy>().info.id].speed;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // istrigger limits each flight to one hit even when it overlaps several colliders.
        if (!istrigger)
        {
            // Arrow-tagged projectiles hurt only Enemy-tagged colliders; type 0 vanishes at once,
            // and other types explode first.
            if (gameObject.tag == "Arrow" && other.tag == "Enemy")
            {
                countShoot = countShoot + 1;
                other.GetComponent<Enemy>().TakeDamage(damage);
                if (type_arrow != 0)
                {
                    anim.SetBool("isExplosion", true);
                    StartCoroutine(Miss());
                }
                else
                {
                    gameObject.SetActive(false);
                }
                istrigger = true;
            }

            // Enemy bullets hurt the tower (Player tag) or a hero, and a hero takes damage only if
            // it has a Solider component.
            if(gameObject.tag == "BulletEnemy")
            {
                if(other.tag == "Player")
                {
                    other.GetComponent<TowerMain>().TakeDamage(damage);
                    if (type_arrow != 0)
                    {
                        anim.SetBool("isExplosion", true);
                        StartCoroutine(Miss());
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                    istrigger = true;
                }

                if (other.tag == "Hero")
                {
                    if(other.GetComponent<Solider>() != null)
                        other.GetComponent<Solider>().TakeDamage(damage);
                    if (type_arrow != 0)
                    {
                        anim.SetBool("isExplosion", true);
                        StartCoroutine(Miss());
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                    istrigger = true;
                }
            }
        }        
    }
}
