using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "BoolValue", menuName = "Data/BoolValue", order = 0)]
public class BoolValue : ScriptableObject
{
    /// <summary>
    /// Stored in a shared asset, so every user of it sees the same value.
    /// </summary>
    public ReactiveProperty<bool> prop = new ReactiveProperty<bool>();
}
