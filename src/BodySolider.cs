using UnityEngine;

public class BodySolider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void Attack(int type)
    {
        transform.parent.GetComponent<Solider>().Attack(type);
    }
    void EndAttack()
    {
        transform.parent.GetComponent<Solider>().EndAttack();
    }
    public void EndDead()
    {
        transform.parent.GetComponent<Solider>().EneDead();
    }
}
