/*
 * Holds a leader's stats and, through UpdateTarget, picks the nearest collider within rangeAttack
 * on one physics layer as targetAttack.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Leader : MonoBehaviour
{
    public float damege = 4;
    public float rangeAttack = 2;
    public GameObject targetAttack;
    public float Hp;
    bool iscanmove;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Keeps the current target while iscanmove is set and the target is still active, and searches
    /// again otherwise. If nothing is found, targetAttack becomes null but iscanmove keeps its
    /// value.
    /// </summary>
    public void UpdateTarget()
    {
        if (iscanmove && targetAttack != null && targetAttack.activeInHierarchy)
        {

            return;
        }
        // Layer mask 256 limits the search to a single layer.
        Collider2D[] coll = Physics2D.OverlapCircleAll(transform.position, rangeAttack, 256);
        float dis = Mathf.Infinity;

        GameObject target = null;

        foreach (Collider2D enemy in coll)
        {
            float distance = Vector3.Distance(transform.position, enemy.transform.position);
            if (distance < dis)
            {
                dis = distance;
                target = enemy.gameObject;
            }
        }
        if (target != null)
        {
            targetAttack = target;
            iscanmove = true;
        }
        else
        {
            targetAttack = null;
        }
    }

}
