/*
 * Drives one archer each physics step while the game is playing. It picks a random living enemy on
 * layer 10 that is left of a screen limit, re-draws the target every 3 seconds, and at each attack
 * interval launches a pooled arrow toward it on a ballistic arc. Start must run first, since it
 * sets the spawn point, the screen limits and the pool the shot draws from. The arrow's
 * rotateArrow then handles flight, hits and cleanup.
 */
using System.Collections.Generic;
using UnityEngine;
using ArabSchoolGame;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
public class ArCher : ObjectPooling
{
    public int id;
    public ArcherInfo info;
    public GameObject targetAttack;
    private ObscuredFloat AngleFire = 45;
    public ObscuredFloat timeAttack = 0;
    private Transform checkshoot;
    private ObscuredInt shotCount = 0;
    private ObscuredFloat timecheck = 0;
    private ObscuredFloat maxx;
    private ObscuredFloat centery;
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        // The first child marks where arrows spawn and where the arc is measured from.
        checkshoot = transform.GetChild(0).transform;
        StartObjectPooling();
        // World x at 95% of the screen width; only enemies left of it are picked, and a target
        // that moves past it is dropped.
        maxx = Camera.main.ViewportToWorldPoint(new Vector3(0.95f, 0)).x;
        centery = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.45f)).y;
        anim = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        if (GameState.Instance.gamestate == STATE.PLAYING)
        {
            Attack();
        }
    }

    public bool CheckTarGet(List<GameObject> archers, GameObject obj)
    {
        foreach (var item in archers)
        {
            if (obj == item.GetComponent<ArCher>().targetAttack)
            {
                return true;
            }
        }
        return false;
    }
    void Attack()
    {
        if (GameManager.Instance.isSpeedEnemy)
            return;
        if (targetAttack == null)
        {
            // An infinite radius with mask 1 << 10 collects every collider on layer 10 anywhere in
            // the scene.
            Collider2D[] col = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < col.Length; i++)
            {
                if (col[i].gameObject.activeInHierarchy && col[i].transform.position.x < maxx && col[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                    list.Add(col[i].gameObject);
            }
            if (list.Count <= 0)
            {
                foreach (var item in col)
                {
                    if (item.gameObject.activeInHierarchy && item.gameObject.transform.position.x < maxx && item.gameObject.GetComponent<Enemy>().info.Hp > 0)
                        list.Add(item.gameObject);
                }
            }
            if (list.Count > 0)
            {
                targetAttack = list[Random.Range(0, list.Count)].gameObject;
            }
            else
            {
                targetAttack = null;
            }
        }
        else
        {
            // A stored target is dropped once it is inactive, dead or past maxx, and the next tick
            // searches again.
            if (!targetAttack.activeInHierarchy || targetAttack.GetComponent<Enemy>().info.Hp <= 0 || targetAttack.transform.position.x > maxx)
            {
                targetAttack = null;
                return;
            }
            timecheck += Time.deltaTime;
            // Every 3 seconds the target is re-drawn from all active, living enemies left of maxx, even
            // when the current one is still valid.
            if(timecheck >= 3)
            {
                Collider2D[] col = Physics2D.OverlapCircleAll(transform.position, Mathf.Infinity, 1 << 10);
                List<GameObject> list = new List<GameObject>();
                for (int i = 0; i < col.Length; i++)
                {
                    if (col[i].gameObject.activeInHierarchy && col[i].transform.position.x < maxx && col[i].gameObject.GetComponent<Enemy>().info.Hp > 0)
                        list.Add(col[i].gameObject);
                }
                if (list.Count <= 0)
                {
                    foreach (var item in col)
                    {
                        if (item.gameObject.activeInHierarchy && item.gameObject.transform.position.x < maxx && item.gameObject.GetComponent<Enemy>().info.Hp > 0)
                            list.Add(item.gameObject);
                    }
                }
                if (list.Count > 0)
                {
                    targetAttack = list[Random.Range(0, list.Count)].gameObject;
                }
                else
                {
                    targetAttack = null;
                }
                timecheck = 0;
            }        
            timeAttack += Time.deltaTime;
            // Fires once per 1 / speedAttack_archer seconds, so a speed of 2 fires every 0.5 s. A
            // speed of 0 gives an infinite interval, so the archer never fires.
            if (timeAttack >= 1f / TowerMain.Instance.speedAttack_archer)
            {
                if (targetAttack == null || !targetAttack.activeInHierarchy)
                    return;
                anim.SetBool("isAttack", true);
                if(targetAttack.transform.position.y < centery)
                {
                    AngleFire = 40;
                }
                else
                {
                    AngleFire = 50;
                }
                Vector3 pos_enemy = targetAttack.GetComponent<Enemy>().iscanmove ? Vector3.zero : new Vector3(0.5f, 0, 0);
                Vector3 v =(targetAttack.transform.position - pos_enemy) - checkshoot.position;
                Vector2 launchDir;
                Vector2 vec = new Vector2(1f, Mathf.Tan(AngleFire * Mathf.Deg2Rad));
                launchDir = vec.normalized;
                if (gameObject == TowerMain.Instance.archerFrist)
                {
                    // shotCount starts at 0, so shots go play, play, then alternate silent and play: when
                    // shotCount reaches 2 it is reset to 0 and the increment makes it 1.
                    if (shotCount < 2)
                    {
                        int soundNumber;
                        // An archer level below 8 picks sound 1, 8 to 14 picks sound 2, and 15 or
                        // more picks sound 3.
                        if(NetWorkManager.Instance.level_archer < 8)
                        {
                            soundNumber = 1;
                        }else if(NetWorkManager.Instance.level_archer >= 8 && NetWorkManager.Instance.level_archer < 15)
                        {
                            soundNumber = 2;
                        }
                        else
                        {
                            soundNumber = 3;
                        }
                        SoundManager.Instance.PlaySound("Event", "SoundEvent/archer_atk" + soundNumber);
                    }
                    else
                    {
                        shotCount = 0;
                    }
                    shotCount++;
                }


                // Launch speed for angle θ to pass through offset (x, y) is v² = g·x² /
                // (2·cos²θ·(x·tanθ − y)), with g taken from the global 2D gravity. For g 9.81, θ
                // 45°, x 10 and y 0 this gives 981 / 10 = 98.1, so v ≈ 9.9. Abs keeps the root
                // real when the target lies above the launch line.
                float mag = Mathf.Sqrt(Mathf.Abs((-Physics2D.gravity.y) * v.x * v.x / (2f * (v.x * Mathf.Tan(AngleFire * Mathf.Deg2Rad) - v.y) * Mathf.Cos(AngleFire * Mathf.Deg2Rad) * Mathf.Cos(AngleFire * Mathf.Deg2Rad))));
                GameObject obj = GetPooledObject();
                if (obj != null)
                {
                    obj.GetComponent<rotateArrow>().damage = TowerMain.Instance.damage_archer;
                    obj.transform.position = checkshoot.position;
                    obj.transform.eulerAngles = new Vector3(0, 0, AngleFire);
                    obj.SetActive(true);
                    // Re-enabling the collider and clearing the constraints undoes what
                    // rotateArrow's Miss did to this arrow in an earlier flight.
                    obj.GetComponent<BoxCollider2D>().enabled = true;
                    obj.GetComponent<Rigidbody2D>().constraints = 0;
                    obj.GetComponent<Rigidbody2D>().velocity = launchDir * mag;
                    obj.GetComponent<rotateArrow>().posparent = targetAttack.transform.position;
                }
                timeAttack = 0;
                Invoke("InVokeAnim", 0.3f);
            }
        }       
    }

    /// <summary>
    /// Clears the attack pose and drops the target if it died during the shot.
    /// </summary>
    void InVokeAnim()
    {
        anim.SetBool("isAttack", false);
        if(targetAttack != null && targetAttack.GetComponent<Enemy>().info.Hp <= 0)
        {
            targetAttack = null;
        }
    }
}
