/*
 * Counts rotations granted by ads. Each reward raises rotateCount by one, and Reset sets it back
 * to zero; a missed reward leaves it unchanged.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "AdsRotateAgain", menuName = "Ads/AdsRotateAgain", order = 0)]
public class AdsRotateAgain : IAdsReward {

    public IntReactiveProperty rotateCount = new IntReactiveProperty();

    public void Reset()
    {
        rotateCount.Value = 0;
    }
    public override void OnAdsReward()
    {
        rotateCount.Value++;
    }

    public override void OnNoReward()
    {
    }
}
