using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorValue", menuName = "Data/ColorValue", order = 0)]
public class ColorValue : ScriptableObject
{
    /// <summary>
    /// Stored in a shared asset, so every user of it sees the same value.
    /// </summary>
    public ReactiveProperty<Color> prop = new ReactiveProperty<Color>();
}
