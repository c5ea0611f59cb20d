/*
 * Runs the end-of-round screen. Start adds the round score as diamonds and experience, updates the
 * unlock statistics, and starts AddExp to animate the level bar. The level and exp are passed to
 * AddExp before SaveExp runs, so the animation starts from the old values. Each level gained plays
 * an effect, then opens the lucky wheel and waits for it to finish. Afterwards newly unlockable
 * cars are granted and shown one at a time, and then the rate-us prompt may appear. A rewarded ad
 * on the upgrade button goes through the same experience path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using System;


public class MenuGameOver : MonoBehaviour {

	public Text goldNumText;
	public Image lvProgress;
	public Text lvText;
	public IntValue scoreValue;

	public MenuBallUnlock ballUnlock;
	public CarCfgDic carCfgDic;

	public AdsButton adsEarnBtn;
	public AdsButtonObservable adsUpgradeBtn;
	public IntValue earnValue;
	public Text AddTxt;

	public GameObject levelUpEffect;
	List<CarCfg> unlockList = new List<CarCfg>();
	[Header("Unlock conditions")]
	public IntValue blockHitNumValue;
	public IntValue slowValue;
	public IntValue reliveValue;

	public MenuLuckyWheel luckyWheel;
	public MenuRateUs rateUs;
	public CanvasGroup gameOverCanvasGrp;


	// Use this for initialization
	void Start () {
		// The tutorial flag is set once a round scores at least 3 and is never cleared here.
		if(PlayerPrefs.GetInt("Tutorial", 0) == 0)
		{
			if(scoreValue.prop.Value >= 3)
			{
				PlayerPrefs.SetInt("Tutorial", 1);
			}
		}

		goldNumText.text = scoreValue.prop.Value.ToString();
		DataStore.Instance.SaveDiamond(scoreValue.prop.Value);
		StartCoroutine(AddExp(DataStore.Instance.level.Value, DataStore.Instance.exp.Value, scoreValue.prop.Value));
		DataStore.Instance.SaveExp(scoreValue.prop.Value);

		adsEarnBtn.Init();

		// Setting this to 0 first means the value replayed on subscribe is dropped by the n>0
		// filter.
		earnValue.prop.Value = 0;
		earnValue.prop.Delay(System.TimeSpan.FromSeconds(0.5f))
				  .Where(n=>n>0)
				  .Subscribe(t=>{
					OnEarnGold(t);
				}).AddTo(this);
		adsUpgradeBtn.OnAdsClickRewardObservable()
						.Where(b=>b)
						.ThrottleFirstFrame(10)
						.Subscribe(_=>{
							Debug.Log("after AdsReward " + DataStore.Instance.level.Value);
							// The reward is the exp size of the current level. It is passed to
							// AddExp before SaveExp so the bar animates from the values before the
							// reward.
							var addExp = (int)DataStore.Instance.lvExp(DataStore.Instance.level.Value);
							StartCoroutine(AddExp(DataStore.Instance.level.Value, DataStore.Instance.exp.Value, addExp));
							DataStore.Instance.SaveExp(addExp);
						}).AddTo(this);

		StatisticUnlock();
	}

	void StatisticUnlock()
	{
		UnlockDataStore.Instance.blockNum.Value += blockHitNumValue.prop.Value;
		UnlockDataStore.Instance.gameNum.Value ++;
		UnlockDataStore.Instance.reviveNum.Value += reliveValue.prop.Value;
		UnlockDataStore.Instance.slowNum.Value += slowValue.prop.Value;
		UnlockDataStore.Instance.totalHistoryScore.Value += scoreValue.prop.Value;
		UnlockDataStore.Instance.SaveToJSON();
	}


	void OnEarnGold(int i)
	{
		AddTxt.gameObject.SetActive(true);
		AddTxt.text = i.ToString();
		var rect = AddTxt.GetComponent<RectTransform>();
		rect.DOAnchorPosY(rect.anchoredPosition.y + 100, 0.5f)
			.OnComplete(()=>
			{
				// The label shows the score plus the earned amount, but the score value itself is
				// not changed.
				goldNumText.text = (scoreValue.prop.Value + i).ToString();
				AddTxt.gameObject.SetActive(false);
			});
	}

	void CheckCarUnlock()
	{
		unlockList.Clear();
		// Null configs and missing car data are logged and skipped. Only cars that are not yet
		// owned and whose CheckUnlock passes are unlocked and queued for the popup.
		for(int i = 0; i < carCfgDic.cars.Length; i++)
		{
			var carCfg = carCfgDic.cars[i];
			var carData = carCfg == null ? null : DataStore.Instance.GetCarData(carCfg.id);
			
			if(carCfg == null || carData == null)
			{
				Debug.Log(i+" null");
				continue;
			}
			if(!carData.own)
			{
				if(carCfg.CheckUnlock())
				{
					DataStore.Instance.UnlockByLevel(carData);
					unlockList.Add(carCfg);
				}
			}
		}
	}

	IEnumerator AddExp(int oldlv, int oldexp, int add)
	{
		lvText.text = "LV " + oldlv;
		lvProgress.fillAmount = DataStore.Instance.GetLvPercent();
		int lv = oldlv;
		// endExp is an absolute total: the level floor, plus the exp inside that level, plus the
		// gain. With floors of 0, 100 and 250 for levels 1–3, being at LV 1 with exp 80 and adding
		// 50 gives 130, so the bar fills once to LV 2 and then settles at (130-100)/lvExp(2).
		int endExp = DataStore.Instance.lvMinExp(oldlv) + oldexp + add;

		// Each pass fills the bar, resets it, bumps the label, and waits for the effect and the
		// wheel before checking the next level.
		while(endExp >= DataStore.Instance.lvMinExp(lv + 1))
		{
			yield return lvProgress.DOFillAmount(1, 0.4f).WaitForCompletion();
			lvProgress.fillAmount = 0;
			lv++;
			yield return lvText.rectTransform.DOPunchScale(Vector3.one*0.1f, 0.2f, 10, 1).SetEase(Ease.InOutBounce).WaitForCompletion();
			lvText.text = "LV " + lv;
			
			yield return StartCoroutine(ShowLevelUpEffect());
		}
		// With no gain, the bar keeps the fill set from GetLvPercent.
		if(add > 0)
		{
			float finalExp = endExp - DataStore.Instance.lvMinExp(lv);
			float percent = finalExp/DataStore.Instance.lvExp(lv);
			yield return lvProgress.DOFillAmount(percent, 0.4f).WaitForCompletion();
		}
		CheckCarUnlock();
		
		if(unlockList.Count > 0)
		{
			// The coroutine waits for OK on each unlock popup before it shows the next one.
			foreach(var carCfg in unlockList)
			{
				ballUnlock.gameObject.SetActive(true);
				ballUnlock.Show(carCfg);
				Debug.Log("item. "+carCfg.id);
				yield return ballUnlock.CloseObservable().ToYieldInstruction();
			}
		}
		yield return new WaitForSeconds(1f);
		CheckRateUs();
	}

	IEnumerator ShowLevelUpEffect()
	{
		levelUpEffect.SetActive(true);
		yield return new WaitForSeconds(1f);
		levelUpEffect.SetActive(false);
		gameOverCanvasGrp.DOFade(0, 0.2f);
		luckyWheel.gameObject.SetActive(true);
		luckyWheel.Show();
		// The game-over screen stays faded out until the wheel reports that it has finished.
		yield return luckyWheel.FinishObservable().ToYieldInstruction();
		gameOverCanvasGrp.DOFade(1, 0.2f);
	}

	void CheckRateUs()
	{
		var rateIndex = PlayerPrefs.GetInt("RateCount", 0);
		// RateCount acts as a stage counter. Stage 0 prompts after 3 games and stage 1 after 15
		// unlocks, and each prompt moves to the next stage, so each stage prompts at most once.
		if(UnlockDataStore.Instance.gameNum.Value >= 3 && rateIndex == 0)
		{
			PlayerPrefs.SetInt("RateCount", rateIndex + 1);
			RateUsUI();
		}
		else if (DataStore.Instance.GetUnlockCount() >= 15 && rateIndex == 1)
		{
			PlayerPrefs.SetInt("RateCount", rateIndex + 1);
			RateUsUI();
		}
	}

	void RateUsUI()
	{
		gameOverCanvasGrp.DOFade(0, 0.2f);
		rateUs.gameObject.SetActive(true);
		// Nothing waits for this; the screen fades back in whenever the rate-us dialog finishes.
		rateUs.FinishObservable().Subscribe(_=>{
			gameOverCanvasGrp.DOFade(1, 0.2f);
		}).AddTo(this);
	}

}
