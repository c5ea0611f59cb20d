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
}
