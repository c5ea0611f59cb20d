using DG.Tweening;
using UnityEngine;

/// <summary>
/// The player's ball, the prefab each CarCfg names.
/// </summary>
public class Ballid : MonoBehaviour
{
    /// <summary>
    /// The ball's own reaction to a block hit: a short punch of its scale.
    /// </summary>
    public void DoHitBlock()
    {
        transform.DOPunchScale(Vector3.one * 0.1f, 0.2f, 10, 1f).SetEase(Ease.InOutBounce);
    }
}
