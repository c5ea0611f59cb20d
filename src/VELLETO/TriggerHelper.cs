using UnityEngine;

namespace VELLETO
{
    /// <summary>
    /// Base of the things the ball can hit: each frame IsTouch is checked against the ball, and
    /// OnCollisionWithPlayer runs on contact.
    /// </summary>
    public abstract class TriggerHelper : MonoBehaviour
    {
        protected Ballid player;
        protected Transform playerTransform;

        protected virtual void OnEnable()
        {
            player = FindObjectOfType(typeof(Ballid)) as Ballid;
            playerTransform = player != null ? player.transform : null;
        }

        void Update()
        {
            if (player != null && IsTouch())
            {
                OnCollisionWithPlayer();
            }
        }

        protected abstract bool IsTouch();

        public abstract void OnCollisionWithPlayer();
    }
}
