using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "FloatValue", menuName = "Data/FloatValue", order = 0)]
public class FloatValue : ScriptableObject
{
    /// <summary>
    /// Stored in a shared asset, so every user of it sees the same value.
    /// </summary>
    public ReactiveProperty<float> prop = new ReactiveProperty<float>();
}
