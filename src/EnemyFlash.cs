using UnityEngine;
using UniRx;
using System;

public class EnemyFlash : MonoBehaviour
{

	SpriteRenderer spr;
	MaterialPropertyBlock mpb;
	int flashAmountId;
	public float hitflashAmout = 1.0f;
	public int hitflashFrame = 3;

	void Awake()
	{
		// populate our private references
		spr = GetComponent<SpriteRenderer>();
		mpb = new MaterialPropertyBlock();
		flashAmountId = Shader.PropertyToID("_FlashAmount");
	}

	public void HitFlash()
	{

		// Reading the block first keeps other properties already set on the renderer.
		spr.GetPropertyBlock(mpb);

		// assign the value
		mpb.SetFloat(flashAmountId, hitflashAmout);

		// now set it back to the sprite renderer
		spr.SetPropertyBlock(mpb);

		// With hitflashFrame 3, the flash clears after three Update frames; AddTo stops the timer
		// once this object is destroyed.
		Observable.TimerFrame(hitflashFrame, FrameCountType.Update)
			.Subscribe(_ =>
			{

				mpb.SetFloat(flashAmountId, 0);
				spr.SetPropertyBlock(mpb);
			})
			.AddTo(this);
	}
}
