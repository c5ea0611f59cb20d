/*
 * Unlocks once the stored slowNum count reaches price, and reports progress as text and as a 0 to
 * 1 fraction.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "CarCfgSlowNum", menuName = "Car/CarCfgSlowNum", order = 0)]
public class CarCfgSlowNum : CarCfg
{
    public override bool CheckUnlock()
    {
        return price <= UnlockDataStore.Instance.slowNum.Value;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", UnlockDataStore.Instance.slowNum.Value, price);
    }

    public override float GetUnlockPrgress()
    {
        // A zero price counts as done and avoids dividing by zero; for example, 3 of 12 gives
        // 0.25, and 20 of 12 clamps to 1.
        if (price == 0)
            return 1;

        float prgress = Mathf.Clamp01(UnlockDataStore.Instance.slowNum.Value / (float)price);
        return prgress;
    }

}
