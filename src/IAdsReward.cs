/*
 * Base for ad rewards, with one hook for a granted reward and one for none.
 */
using UnityEngine;
using UniRx;

public abstract class IAdsReward : ScriptableObject
{
	abstract public void OnAdsReward ();
    abstract public void OnNoReward();



}
