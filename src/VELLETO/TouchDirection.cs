/*
 * Holds the current touch direction, inactive, left or right, as an observable value in a shared
 * asset.
 */
using UniRx;
using UnityEngine;

namespace VELLETO
{
    public enum TouchDirection
    {
        inactive, left, right
    }

    [CreateAssetMenu(fileName = "TouchDirectionValue", menuName = "Data/TouchDirectionValue", order = 0)]
    public class TouchDirectionValue : ScriptableObject
    {
        public ReactiveProperty<TouchDirection> prop = new ReactiveProperty<TouchDirection>();
    }
}
