/*
 * Unlocks once the stored number of games played reaches price, and reports progress as text and
 * as a 0 to 1 fraction.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "CarCfgGameNum", menuName = "Car/CarCfgGameNum", order = 0)]
public class CarCfgGameNum : CarCfg
{
    public override bool CheckUnlock()
    {
        return price <= UnlockDataStore.Instance.gameNum.Value;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", UnlockDataStore.Instance.gameNum.Value, price);
    }

    public override float GetUnlockPrgress()
    {
        // A zero price counts as done and avoids dividing by zero; for example, 5 of 20 games
        // gives 0.25, and 30 of 20 clamps to 1.
        if (price == 0)
            return 1;

        float prgress = Mathf.Clamp01(UnlockDataStore.Instance.gameNum.Value / (float)price);
        return prgress;
    }

}
