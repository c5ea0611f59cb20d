/*
 * Shows or hides a Text's object, using the Text on the same object when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELLETO
{
    public class UIHelper : MonoBehaviour
    {
        public Text text;

        public void Awake()
        {
            if (text == null) text = GetComponent<Text>();
        }

        public void ActivateText(bool activate)
        {
            if (text) text.gameObject.SetActive(activate);
        }
    }

}
