/*
 * Unlocks once the stored block count reaches price, and reports progress as text and as a 0 to 1
 * fraction.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "CarCfgBlock", menuName = "Car/CarCfgBlock", order = 0)]
public class CarCfgBlock : CarCfg
{
    public override bool CheckUnlock()
    {
        return price <= UnlockDataStore.Instance.blockNum.Value;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", UnlockDataStore.Instance.blockNum.Value, price);
    }

    public override float GetUnlockPrgress()
    {
        // A zero price counts as done and avoids dividing by zero; for example, 3 of 10 gives 0.3,
        // and 15 of 10 clamps to 1.
        if (price == 0)
            return 1;

        float prgress = Mathf.Clamp01(UnlockDataStore.Instance.blockNum.Value / (float)price);
        return prgress;
    }


}
