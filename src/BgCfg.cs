/*
 * CarCfg is the shared base for unlockable item configs, with id, price type, price, icon, prefab
 * and description. BgCfg is a background that never unlocks by condition; its progress text
 * compares the diamond balance with price.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

[CreateAssetMenu(fileName = "BgCfg", menuName = "Car/BgCfg", order = 0)]
public class BgCfg : CarCfg
{
    public Sprite bg;

    public override bool CheckUnlock()
    {
        return false;
    }

    public override string GetUnlockProgressText()
    {
        return string.Format("{0} / {1}", DataStore.Instance.diamond.Value, price);
    }
}

public abstract class CarCfg: ScriptableObject
{
    //scriptableObject id
    public int id;
    public PriceType priceType;
    public int price;
    public Sprite icon;
    public Ballid prefab;
    public string des;

    public abstract bool CheckUnlock();

    public virtual float GetUnlockPrgress()
    { return 0; }

    public virtual string GetUnlockText()
    {
        // des is used as a format string whose {0} receives price.
        return string.Format(des, price);
    }

    public abstract string GetUnlockProgressText();

}
