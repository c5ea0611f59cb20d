/*
 * Deactivates its own GameObject on the first frame after the public flag is set.
 */
using UnityEngine;

namespace VELLETO
{
    public class DesactivateIf : MonoBehaviour
    {
        public bool activate;

        void Update()
        {
            if (!activate) return;
            gameObject.SetActive(false);
        }
    }
}
