/*
 * Holds the leader's attack speed, default 100, behind a static instance.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
    public static Config instance = new Config();
    void Awake()
    {
        if(instance != null)
        {
            return;
        }
        instance = this;
    }

    public int speedAttackLeader = 100;
}
