/*
 * Sizes a bar's width at 128 units per point of an integer value, e.g. 3 gives 384.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
/// <summary>
/// Class <c>IntBarUI</c>.
/// 一条整数变量的Bar
/// </summary>
public class IntBarUI : MonoBehaviour {
  public IntValue barValue;
  public RectTransform hpBar;

  public void Init(CompositeDisposable disposable) {
    // Waits one frame with no change, so several changes in a frame redraw once with the last
    // value.
    var s = this.barValue.prop.ThrottleFrame(1);
    s.Subscribe(h => OnHPChange(h)).AddTo(disposable).AddTo(this);
  }

  private void OnHPChange(int hp) {
    Vector2 s = this.hpBar.sizeDelta;
    s.x = 128 * hp;
    this.hpBar.sizeDelta = s;
  }
}
