using UnityEngine;

/// <summary>
/// 障碍物/永续道具 销毁特效
/// </summary>
public abstract class EffectCfg : ScriptableObject
{
}
