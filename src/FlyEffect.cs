/*
 * Throws a pooled effect sideways in a one-bounce DOTween jump lasting one second; on completion
 * it spawns a water effect at the landing point and returns to its pool.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 透明特效  抛出金币特效
/// </summary>
public class FlyEffect : MonoBehaviour
{
	ObjectPooler<FlyEffect> _pool;
	Vector3 jumpTarget = new Vector3(-20, 0.5f, 0f);
	ObjectPooler<AnimEffect> _waterEffectPool;
	public virtual void Init(ObjectPooler<FlyEffect> pool, Vector3 position, Quaternion rotation, ObjectPooler<AnimEffect> waterEffectPool)
	{
		_pool = pool;
		_waterEffectPool = waterEffectPool;
		transform.position = position;
		transform.rotation = rotation;
		// Identity rotation throws left by 5 to 15 units, so from x=0 it lands between -15 and -5;
		// any other rotation throws right.
		if (rotation == Quaternion.identity)
		{
			jumpTarget.x = position.x + UnityEngine.Random.Range(-15f, -5f);
		}
		else
		{
			jumpTarget.x = position.x + UnityEngine.Random.Range(5f, 15f);
		}

		transform.DOJump(jumpTarget, 5f, 1, 1f)
		.OnComplete(OnEnd);



	}

	protected void OnEnd()
	{
	
		ShowWaterEffect(jumpTarget);

		if (_pool != null)
		{
			_pool.Return(this);
			_pool = null;
		}
	}

	public void ShowWaterEffect(Vector3 startPos)
	{
		if(_waterEffectPool!=null)
		{
			var water= _waterEffectPool.Rent();
			water.Init(_waterEffectPool,startPos,Quaternion.identity);
		}
	}
}
