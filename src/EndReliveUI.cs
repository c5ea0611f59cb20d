/*
 * Handles the offer to continue after a loss. On entering EndLosePause it shows the relive panel
 * with a filling clock only if no relive has been used since the last playerStart and the ad
 * service reports a relive ad ready; otherwise it goes straight to failure. The first outcome
 * wins. The clock filling up or the start-over button leads to animFailStart. The relive button
 * counts a relive, emits relive and sets the state back to InLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Collections;
using DG.Tweening;

public class EndReliveUI : MonoBehaviour {
  #region Configuration
  public GameStatus gameStatus;
  public GameObject reliveUI;
  public Image timeClock;
  public float time;
  public Button adsBtn;
  public Button startOverBtn;
  public IntValue reliveValue;
  #endregion

  private CompositeDisposable reliveDisposable = new CompositeDisposable();

  private void Awake() {
    gameStatus.gameState.Subscribe(s => OnGameStateChange(s)).AddTo(this);
    gameStatus.gameEvent.Subscribe(e => OnGameEvent(e)).AddTo(this);
  }

  private void OnGameEvent(GameEvent e) {
    if(GameEvent.playerStart == e) {
      this.reliveValue.prop.Value = 0;
    }
  }

  private void OnGameStateChange(GameState s) {
    switch(s)
    {
      case GameState.EndLosePause: OnEndLosePause(); break;
      default: break;
    }
  }

  private void OnEndLosePause() {
    // reliveValue is reset to 0 on playerStart and raised on each relive, so there is only one
    // offer per run.
    if(this.reliveValue.prop.Value == 0 && AdsYomob.Instance != null && AdsYomob.Instance.IsReady(AdsType.relive)) {
      this.ShowEndReliveUI();
    } else {
      this.AfterAdsReward(false);
    }
  }

  private void ShowEndReliveUI() {
    reliveUI.SetActive(true);
    // A clock that fills with no click counts as declining.
    var cancel = this.CountObservable().Subscribe(_ => this.AfterAdsReward(false)).AddTo(this);

    this.OnReliveClick().First().Subscribe(_ => {
      // Stops the countdown so it cannot fire a second, failing outcome.
      cancel.Dispose();
      this.AfterAdsReward(true);
    }, (ex) => {
    }).AddTo(reliveDisposable).AddTo(this);

    this.OnStartOverClick().First().Subscribe(_ => {
      cancel.Dispose();
      this.AfterAdsReward(false);
    }, (ex) => {
    }).AddTo(reliveDisposable).AddTo(this);
  }

  private void AfterAdsReward(bool reward) {
    reliveUI.SetActive(false);
    // Drops the other button's pending subscription so a later click does nothing.
    this.reliveDisposable.Clear();

    if(reward) {
      ++(this.reliveValue.prop.Value);
      gameStatus.gameEvent.OnNext(GameEvent.relive);
      gameStatus.gameState.Value = GameState.InLevel;
      return;
    }
    gameStatus.gameEvent.OnNext(GameEvent.animFailStart);
  }

  public IObservable<Unit> CountObservable() {
    return Observable.FromCoroutine(this.StartCount);
  }

  public IEnumerator StartCount() {
    this.timeClock.fillAmount = 0f;
    var myTween = this.timeClock.DOFillAmount(1, this.time);

    yield return myTween.WaitForCompletion();
  }

  public IObservable<Unit> OnReliveClick() {
    // Clicks within 10 frames of an accepted one are ignored.
    return this.adsBtn.OnClickAsObservable().ThrottleFirstFrame(10);
  }

  public IObservable<Unit> OnStartOverClick() {
    return this.startOverBtn.OnClickAsObservable().ThrottleFirstFrame(10);
  }

}
