/*
 * Pools copies of the prefabs in list_prefab by prefab name, under this object. GetObjectForType
 * returns an inactive copy placed at the given position, reusing one that is inactive or adding a
 * new one; the caller activates it, and deactivating it returns it to the pool. ResetAllPool
 * returns every copy at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsPooling : MonoBehaviour
{
    public static ObjectsPooling Instance;
    public List<GameObject> list_prefab = new List<GameObject>();
    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        if (Instance != null)
        {
            return;
        }
        Instance = this;
    }

    public GameObject GetObjectForType(string prefabName, Vector3 position)
    {
        if (!pools.ContainsKey(prefabName))
        {
            pools.Add(prefabName, new List<GameObject>());
        }
        List<GameObject> pool = pools[prefabName];
        for (int i = 0; i < pool.Count; i++)
        {
            if (pool[i] != null && !pool[i].activeSelf)
            {
                pool[i].transform.position = position;
                return pool[i];
            }
        }
        GameObject prefab = GetPrefab(prefabName);
        if (prefab == null)
        {
            Debug.Log("ObjectsPooling: no prefab " + prefabName);
            return null;
        }
        GameObject obj = Instantiate(prefab, position, prefab.transform.rotation, transform);
        obj.SetActive(false);
        pool.Add(obj);
        return obj;
    }

    GameObject GetPrefab(string prefabName)
    {
        for (int i = 0; i < list_prefab.Count; i++)
        {
            if (list_prefab[i] != null && list_prefab[i].name == prefabName)
            {
                return list_prefab[i];
            }
        }
        return null;
    }

    public void ResetAllPool()
    {
        foreach (List<GameObject> pool in pools.Values)
        {
            for (int i = 0; i < pool.Count; i++)
            {
                if (pool[i] != null && pool[i].activeSelf)
                {
                    pool[i].SetActive(false);
                }
            }
        }
    }
}
