/*
 * Forwards animation events from an enemy's visual object to the Enemy component on its direct
 * parent, passing midpoint through unchanged.
 */
using UnityEngine;

public class ActionEnemy : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Attack(int midpoint)
    {
        transform.parent.GetComponent<Enemy>().Attack(midpoint);
    }

    public void EndAttack()
    {
        transform.parent.GetComponent<Enemy>().EndAttack();
    }

    public void DesGameObject()
    {
        transform.parent.GetComponent<Enemy>().DesGameObject();
    }
}
