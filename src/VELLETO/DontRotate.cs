/*
 * Keeps the object unrotated in world space by resetting its rotation every frame.
 */
using UnityEngine;

namespace VELLETO
{
    public class DontRotate : MonoBehaviour
    {
        void Update()
        {
            transform.rotation = Quaternion.identity;
        }
    }
}
