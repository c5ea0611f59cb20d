/*
 * Covers the screen during loads. On a PreLoading message from the global broker the cover fades
 * to opaque in 0.1 s, and on PostLoading it fades clear in 0.3 s; other states are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class LoadingUI : MonoBehaviour {
  /// <summary>
  /// 变白图层
  /// </summary>
  public Image coverBg;

  private void Start() {
    MessageBroker.Default.Receive<GameState>().Subscribe((GameState s) => OnGameStateChange(s));
  }

  private void OnGameStateChange(GameState state) {
    if(state == GameState.PreLoading) {
      this.FadeIn();
    } else if(state == GameState.PostLoading) {
      this.FadeOut();
    }
  }

  private void FadeIn() {
    this.coverBg.DOFade(1, 0.1f);
  }

  private void FadeOut() {
    this.coverBg.DOFade(0, 0.3f);
  }
}
