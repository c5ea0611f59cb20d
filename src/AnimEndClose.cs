/*
 * Deactivates its object when OnEnd is called, rather than destroying it.
 */
using UnityEngine;

public class AnimEndClose : MonoBehaviour
{
	public void OnEnd()
	{
		gameObject.SetActive(false);
	}
}
