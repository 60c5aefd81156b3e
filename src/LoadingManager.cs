/*
 * Spawns the assigned camera prefab at (0, 0, -10) on Awake.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
	public GameObject MainCamerafb;

    void Awake()
    {
        // Instantiate main camera Fb
        Instantiate(MainCamerafb, new Vector3(0,0,-10), Quaternion.identity);
    }
}
