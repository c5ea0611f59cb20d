/*
 * Unlocks once the stored continuous-login count in countinueLoginNum reaches price, and reports
 * progress as text and as a 0 to 1 fraction.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "CarCfgCLogin", menuName = "Car/CarCfgCLogin", order = 0)]
public class CarCfgCLogin : CarCfg
{
    public override bool CheckUnlock()
    {
        return price <= UnlockDataStore.Instance.countinueLoginNum.Value;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", UnlockDataStore.Instance.countinueLoginNum.Value, price);
    }

    public override float GetUnlockPrgress()
    {
        // A zero price counts as done and avoids dividing by zero; for example, 2 of 7 days gives
        // about 0.29, and 9 of 7 clamps to 1.
        if (price == 0)
            return 1;

        float prgress = Mathf.Clamp01(UnlockDataStore.Instance.countinueLoginNum.Value / (float)price);
        return prgress;
    }

}
