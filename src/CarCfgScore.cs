/*
 * Unlocks once VELLETO.Utils.bestScore reaches price, and reports progress as text and as a 0 to 1
 * fraction.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "CarCfgScore", menuName = "Car/CarCfgScore", order = 0)]
public class CarCfgScore : CarCfg
{
    public IntValue scoreValue;

    public override bool CheckUnlock()
    {
        return price <= VELLETO.Utils.bestScore;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", VELLETO.Utils.bestScore, price);
    }

    public override float GetUnlockPrgress()
    {
        // A zero price counts as done and avoids dividing by zero; for example, a best score of 50
        // against 200 gives 0.25.
        if (price == 0)
            return 1;

        float prgress = Mathf.Clamp01(VELLETO.Utils.bestScore / (float)price);
        return prgress;
    }

}
