using UnityEngine;
using UniRx.Toolkit;

/// <summary>
/// Pool of copies of one prefab kept under a parent; effects Return themselves when they end.
/// </summary>
public class ObjectPooler<T> : ObjectPool<T> where T : Component
{
	private readonly T prefab;
	private readonly Transform hierarchyParent;

	public ObjectPooler(T prefab, Transform hierarchyParent)
	{
		this.prefab = prefab;
		this.hierarchyParent = hierarchyParent;
	}

	protected override T CreateInstance()
	{
		var clone = GameObject.Instantiate(prefab);
		clone.transform.SetParent(hierarchyParent);
		return clone;
	}
}
