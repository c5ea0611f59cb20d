/*
 * A car bought with diamonds. CheckUnlock is always false, and the progress text shows the diamond
 * balance against price.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "CarCfgPrice", menuName = "Car/CarCfgPrice", order = 0)]
public class CarCfgPrice : CarCfg
{
    public override bool CheckUnlock()
    {
        return false;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", DataStore.Instance.diamond.Value, price);
    }

}
