/*
 * Shows the best score once on start and keeps the diamond and level texts bound to the store
 * until this object is destroyed.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace VELLETO
{
    public class MenuStart : MonoBehaviour
    {
        public Text bestScore;
        public Text goldNum;
        public Text lvNum;

        void Start()
        {
            bestScore.text = "Best " + Utils.bestScore;
            DataStore.Instance.diamond.SubscribeToText(goldNum).AddTo(this);
            DataStore.Instance.level.SubscribeToText(lvNum).AddTo(this);
        }
    }
}
