using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "IntValue", menuName = "Data/IntValue", order = 0)]
public class IntValue : ScriptableObject
{
    /// <summary>
    /// Stored in a shared asset, so every user of it sees the same value.
    /// </summary>
    public IntReactiveProperty prop = new IntReactiveProperty();
}
