/*
 * Unlocks once the stored revive count reaches price, and reports progress as text and as a 0 to 1
 * fraction.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "CarCfgRevive", menuName = "Car/CarCfgRevive", order = 0)]
public class CarCfgRevive : CarCfg
{
    public override bool CheckUnlock()
    {
        return price <= UnlockDataStore.Instance.reviveNum.Value;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", UnlockDataStore.Instance.reviveNum.Value, price);
    }

    public override float GetUnlockPrgress()
    {
        // A zero price counts as done and avoids dividing by zero; for example, 1 of 4 revives
        // gives 0.25, and 6 of 4 clamps to 1.
        if (price == 0)
            return 1;

        float prgress = Mathf.Clamp01(UnlockDataStore.Instance.reviveNum.Value / (float)price);
        return prgress;
    }
}
