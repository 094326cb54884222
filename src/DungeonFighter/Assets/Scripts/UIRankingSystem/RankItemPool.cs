/*
 * Keeps a reusable set of copies of one prefab: Start creates pooledAmount inactive copies, and
 * getPooledObject hands them out, creating more when willGrow is set.
 */
using UnityEngine;
using System.Collections.Generic;
public class RankItemPool : MonoBehaviour
{
    public int pooledAmount = 10;
    public GameObject pooledObject;
    public bool willGrow = true;

    private List<GameObject> pooledObjects;

    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = (GameObject)Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    /// <summary>
    /// A pooled hit comes back still inactive, so a caller that does not activate it gets the same
    /// object next call; with willGrow false and every copy active, the result is null.
    /// </summary>
    public GameObject getPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = (GameObject)Instantiate(pooledObject);
            pooledObjects.Add(obj);
            return obj;
        }

        return null;
    }
}
