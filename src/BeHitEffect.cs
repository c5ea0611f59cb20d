/*
 * Abstract base for hit effects holding an effect config; subclasses implement Init.
 */
using UnityEngine;

public abstract class BeHitEffect : MonoBehaviour
{
	public EffectCfg effectCfg;
	public abstract void  Init();
}
