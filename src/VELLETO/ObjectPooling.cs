using System.Collections.Generic;
using UnityEngine;

namespace VELLETO
{
    /// <summary>
    /// Inspector entry pairing a prefab with how many copies to create at start.
    /// </summary>
    [System.Serializable]
    public class ObjectPoolClass
    {
        public GameObject prefab;
        public int numberToPreSpawnAtStart;
    }

    /// <summary>
    /// Extension wrappers that forward to ObjectPooling, so calls read as obj.Despawn() or
    /// obj.PlaySound().
    /// </summary>
    public static class ObjectPoolingExtensions
    {
        //This will despawn the gameobject.
        public static void Despawn(this GameObject myobject)
        {
            ObjectPooling.Despawn(myobject);
        }

        //This will instantiate particle effect with many particlesAmount
        public static void PlayEffect(this GameObject particleEffect, int particlesAmount)
        {
            ObjectPooling.PlayEffect(particleEffect, particlesAmount);
        }

        //This will play sound.
        public static void PlaySound(this GameObject soundSource)
        {
            ObjectPooling.PlaySound(soundSource);
        }
    }

    /// <summary>
    /// One ObjectPool for each configured prefab, created on Awake with its pre-spawned copies.
    /// </summary>
    public class ObjectPooling : MonoBehaviour
    {
        public ObjectPoolClass[] objectsToPool;

        static ObjectPooling instance;
        readonly Dictionary<GameObject, ObjectPool> pools = new Dictionary<GameObject, ObjectPool>();

        void Awake()
        {
            instance = this;
            foreach (ObjectPoolClass entry in objectsToPool)
            {
                pools[entry.prefab] = new ObjectPool(entry.prefab, entry.numberToPreSpawnAtStart, int.MaxValue);
            }
        }

        /// <summary>
        /// Inactive objects count as free in their pool.
        /// </summary>
        public static void Despawn(GameObject myobject)
        {
            myobject.SetActive(false);
        }

        public static void PlayEffect(GameObject particleEffect, int particlesAmount)
        {
            instance.pools[particleEffect].GetObject().GetComponent<ParticleSystem>().Emit(particlesAmount);
        }

        public static void PlaySound(GameObject soundSource)
        {
            instance.pools[soundSource].GetObject().GetComponent<AudioSource>().Play();
        }
    }
}
