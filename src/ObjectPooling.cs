/*
 * Keeps a growing list of reusable copies of objectToPool, all parented under
 * TowerMain.Instance.parentArrow. StartObjectPooling must run first because it creates the list.
 * After that, GetPooledObject returns an inactive copy or adds one new copy to the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooling : MonoBehaviour
{
    public List<GameObject> pooledObjects;
    public GameObject objectToPool;
    private int amountToPool;
    public void StartObjectPooling() {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < amountToPool; i++) {
            GameObject obj = Instantiate(objectToPool, TowerMain.Instance.parentArrow);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }
 
    public GameObject GetPooledObject() {
        GameObject obj = FindAvailableObject(pooledObjects);
        if (obj != null) { return obj; }
 
        // This is reached only when every copy is active. The new copy is returned inactive like a
        // reused one, so the caller always activates what it takes.
        GameObject newObj = Instantiate(objectToPool, TowerMain.Instance.parentArrow);
        pooledObjects.Add(newObj);
        newObj.SetActive(false);
        return newObj;
    }

    GameObject FindAvailableObject (List<GameObject> pooledObjects) {
        for (int i = 0; i < pooledObjects.Count; i++) {
            // A copy counts as free only while it is inactive in the hierarchy, so deactivating an
            // object is how it returns to the pool.
            if (!pooledObjects[i].activeInHierarchy) {
                return pooledObjects[i];
            }
        }
        return null;
    }
}
