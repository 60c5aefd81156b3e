/*
 * Forwards animation events from an enemy's visual object to the Enemy component on its direct
 * parent, passing mindpoint through unchanged.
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

    public void Attack(int mindpoint)
    {
        transform.parent.GetComponent<Enemy>().Attack(mindpoint);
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
