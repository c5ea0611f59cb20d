/*
 * Keeps reusable copies of one prefab: the constructor pre-creates inactive copies, and GetObject
 * activates and hands out an inactive one, creating a new copy only while the pool is below its
 * maximum size. Deactivating an object returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VELLETO
{
    public class ObjectPool
    {
        public List<GameObject> pooledObjects;
        GameObject pooledObj;
        int maxPoolSize;

        public ObjectPool(GameObject obj, int initialPoolSize, int maxPoolSize)
        {
            pooledObjects = new List<GameObject>();
            for (int i = 0; i < initialPoolSize; i++) {
                GameObject newObj = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity);
                newObj.SetActive(false);
                pooledObjects.Add(newObj);
                // Pooled objects survive scene loads, these and the ones GetObject adds later.
                GameObject.DontDestroyOnLoad(newObj);
            }
            this.maxPoolSize = maxPoolSize;
            this.pooledObj = obj;
        }

        public GameObject GetObject()
        {
            for (int i = 0; i < pooledObjects.Count; i++)
            {
                if (!pooledObjects[i].activeSelf)
                {
                    pooledObjects[i].SetActive(true);
                    return pooledObjects[i];
                }
            }
            // With every copy active, the pool grows by one up to maxPoolSize; at maxPoolSize 3
            // with three active copies, null is returned.
            if (maxPoolSize > pooledObjects.Count)
            {
                GameObject newObj = GameObject.Instantiate(pooledObj, Vector3.zero, Quaternion.identity);
                newObj.SetActive(true);
                pooledObjects.Add(newObj);
                GameObject.DontDestroyOnLoad(newObj);
                return newObj;
            }

            return null;
        }
    }
}
