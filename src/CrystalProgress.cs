/*
 * Switches the crystal progress bar between two looks. OnFull tweens the bar to fullColor and
 * shows a pulsing light; OnNormal hides the light and tweens back to originColor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Class <c>CrystalProgress</c>.
/// 处理水晶进度条
/// </summary>
public class CrystalProgress : MonoBehaviour {
  public Image fulllight;
  public Color originColor;
  public Color fullColor;
  public Image progressImg;

  public void OnFull() {
    this.progressImg.DOColor(this.fullColor, 0.5f);
    this.fulllight.gameObject.SetActive(true);
    // 50 yoyo loops of 0.2 s give about 10 s of pulsing on unscaled time.
    this.fulllight.DOFade(1, 0.2f).SetLoops(50, LoopType.Yoyo).SetUpdate(true);
  }

  public void OnNormal() {
    this.fulllight.gameObject.SetActive(false);
    this.progressImg.DOColor(this.originColor, 0.5f);
  }
}
