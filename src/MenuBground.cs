/*
 * Keeps the background image in step with the current background id. Ids whose config is missing
 * or is not a BgCfg are skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class MenuBground : MonoBehaviour {


	public CarCfgDic bgCfgDic;
	public Image bgImage;

	void Start()
	{
		UnlockDataStore.Instance.currentBgId.Subscribe(id=>{
			OnSelect(id);
		}).AddTo(this);
	}

	void OnSelect(int id)
	{
		var bgCfg = bgCfgDic.GetCarCfg(id) as BgCfg;
		if(bgCfg!=null)
			bgImage.sprite = bgCfg.bg;
	}
}
