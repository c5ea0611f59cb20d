/*
 * Destroys the parent object of any collider that enters this trigger.
 */
using UnityEngine;

namespace VELLETO
{
    public class Destroyer : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            Destroy(other.transform.parent.gameObject);
        }
    }
}
