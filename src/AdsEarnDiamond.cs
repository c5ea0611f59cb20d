/*
 * Reward for a rewarded ad: copies the value in scoreVale into earnValue and adds that same amount
 * to the stored diamond balance, which saves it. A missed reward changes nothing.
 */
using UnityEngine;
using UniRx.Triggers;

[CreateAssetMenu(fileName = "AdsEarnDiamond", menuName = "Ads/AdsEarnDiamond", order = 0)]
public class AdsEarnDiamond : IAdsReward {

    public IntValue earnValue;
    public IntValue scoreVale;

    public override void OnAdsReward()
    {
        earnValue.prop.Value = scoreVale.prop.Value;
        DataStore.Instance.SaveDiamond(scoreVale.prop.Value);
    }

    public override void OnNoReward()
    {
    }
}
