/*
 * Keeps a reusable pool of copies of one prefab under this object. Start creates pooledAmount
 * inactive copies. GetPooledObject returns the first inactive copy, a new copy when none is free
 * and willGrow is set, or null otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewObjectPoolerScript : MonoBehaviour 
{
    public int id;
    public GameObject pooledObject;
    public int pooledAmount = 20;
    public bool willGrow = true;

    List<GameObject> pooledObjects;

	void Start () 
    {
        pooledObjects = new List<GameObject>();

        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject go = Instantiate(pooledObject);
            go.SetActive(false);
            go.transform.parent = transform;
            pooledObjects.Add(go);
        }
	}

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Returned objects are not marked, so an object counts as taken only once the caller
            // activates it.
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        if (willGrow)
        {
            GameObject go = Instantiate(pooledObject);
            go.transform.parent = transform;
            pooledObjects.Add(go);
            return go;
        }

        return null;
    }
}
