/*
 * Positions a pooled effect; OnEnd returns it to its pool once, and clearing the reference makes
 * later OnEnd calls do nothing.
 */
using UnityEngine;

/// <summary>
/// 效果播放完自动Return
/// </summary>
public class AnimEffect : MonoBehaviour
{
	ObjectPooler<AnimEffect> _pool;
	public virtual void Init(ObjectPooler<AnimEffect> pool, Vector3 position, Quaternion rotation)
	{
		_pool = pool;
		transform.position = position;
		transform.rotation = rotation;
	}

	protected void OnEnd()
	{
		if (_pool != null)
		{
			_pool.Return(this);
			_pool = null;
		}
	}
}
