/*
 * Fills the glass progress image as platforms are passed, tweening each change over 0.2 s.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GlassProgress : MonoBehaviour {
  public GameCfg cfg;
  public IntValue platformNumValue;
  public IntValue blockNumValue;
  public Image progress;

  private void Start() {
    this.platformNumValue.prop.Subscribe(n => OnPassPlatform(n)).AddTo(this);
  }

  private void OnPassPlatform(int n) {
    var need = this.cfg.NeedBlockNumber(this.blockNumValue.prop.Value);
    // The first 5 platforms do not count; with need 20 and n of 15 the fill is 10/20 = 0.5, capped
    // at 1.
    var percent = (float)Mathf.Clamp(n - 5, 0, need) / need;
    this.progress.DOFillAmount(percent, 0.2f);
  }
}
