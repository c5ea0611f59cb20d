/*
 * Shows a float value as a bar fill of value over max, e.g. 30 of 120 fills 0.25; max should be
 * nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class FloatBarUI : MonoBehaviour {
  public FloatValue barValue;
  public Image hpBar;

  public void Init(float max, CompositeDisposable disposable) {
    this.barValue.prop.Subscribe(h => OnHPChange(h, max)).AddTo(disposable).AddTo(this);
  }

  private void OnHPChange(float hp, float max) {
    var p = hp / max;
    hpBar.fillAmount = p;
  }
}
