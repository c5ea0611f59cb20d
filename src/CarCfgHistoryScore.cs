/*
 * Unlocks once the stored total of historical scores reaches price, and reports progress as text
 * and as a 0 to 1 fraction.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "CarCfgHistoryScore", menuName = "Car/CarCfgHistoryScore", order = 0)]
public class CarCfgHistoryScore : CarCfg
{
    public override bool CheckUnlock()
    {
        return price <= UnlockDataStore.Instance.totalHistoryScore.Value;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", UnlockDataStore.Instance.totalHistoryScore.Value, price);
    }

    public override float GetUnlockPrgress()
    {
        // A zero price counts as done and avoids dividing by zero; for example, 500 of 2000 gives
        // 0.25, and 2500 of 2000 clamps to 1.
        if (price == 0)
            return 1;

        float prgress = Mathf.Clamp01(UnlockDataStore.Instance.totalHistoryScore.Value / (float)price);
        return prgress;
    }

}
