/*
 * Popup that shows an unlocked item's icon and hides itself on OK. CloseObservable lets a caller
 * wait for that click while the popup stays enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class MenuBallUnlock : MonoBehaviour {

	public Image icon;
	public Button okBtn;


	// Use this for initialization
	void Start () {
		okBtn.OnClickAsObservable()
			.ThrottleFirstFrame(10)
			.Subscribe(_ =>
				{
					gameObject.SetActive(false);
				}).AddTo(this);
	}


	public void Show(CarCfg carCfg)
	{
		if(carCfg!=null)
			icon.sprite = carCfg.icon;
	}

	public IObservable<Unit> CloseObservable()
	{
		return okBtn.OnClickAsObservable().TakeUntilDisable(this);
	}
}
