/*
 * Deactivates its object once no camera renders it; the empty Start and Update do nothing.
 */
using UnityEngine;

public class DesObj : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }
}
