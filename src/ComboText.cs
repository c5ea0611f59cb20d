/*
 * Animates one pooled popup. FlowText and FlowImage set the content and world position, then
 * return a cold observable over a coroutine that grows the object from half to full scale, floats
 * it up and fades it out. The observable completes when the coroutine ends, which tells the caller
 * to return the object to its pool. Reset restores full alpha and half scale so a reused popup
 * starts from the same state.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ComboText : MonoBehaviour {
  public Text text;
  public Image img;
  public float duration;
  public float upAmount;
  private RectTransform rect;

  private WaitForSeconds waitDuration;

  void Awake() {
    rect = GetComponent<RectTransform>();
    // Cached once, so changing duration after Awake does not change the hold time.
    waitDuration = new WaitForSeconds(duration);
  }

  public IObservable<Unit> FlowText(string value, Vector3 position) {
    if(text != null)
      text.text = value;

    transform.position = position;

    // The coroutine runs only when the caller subscribes.
    return Observable.FromCoroutine(doAnim);
  }

  public IObservable<Unit> FlowImage(Sprite value, Vector3 position) {
    if(img!= null) {
      img.sprite = value;
      img.SetNativeSize();
    }

    transform.position = position;

    return Observable.FromCoroutine(doPerfectAnim);
  }

  private IEnumerator doAnim() {
    this.Reset();
    // SetUpdate(true) runs the tweens on unscaled time, so they play while timeScale is 0.
    var tw = this.transform.DOScale(Vector3.one, duration).SetUpdate(true);
    yield return tw.WaitForCompletion();
    var tw2 = rect.DOAnchorPosY(rect.anchoredPosition.y + upAmount, duration).SetUpdate(true);
    yield return tw2.WaitForCompletion();
    yield return waitDuration;
    if(text != null) {
      rect.DOAnchorPosY(rect.anchoredPosition.y + upAmount, duration).SetUpdate(true);
      var tw3 = text.DOFade(0.0f, duration).SetUpdate(true);
      yield return tw3.WaitForCompletion();
    }
  }

  private IEnumerator doPerfectAnim() {
    this.Reset();
    this.transform.DOScale(Vector3.one, duration).SetUpdate(true);

    // Jumps up by upAmount at once, then tweens up by another upAmount, ending twice upAmount
    // above the start position.
    var ap = rect.anchoredPosition;
    ap.y += upAmount;
    rect.anchoredPosition = ap;
    var tw2 = rect.DOAnchorPosY(rect.anchoredPosition.y + upAmount, duration).SetUpdate(true);
    yield return tw2.WaitForCompletion();

    yield return waitDuration;

    if(img != null) {
      var tw3 = img.DOFade(0.0f, duration).SetUpdate(true);
      yield return tw3.WaitForCompletion();
    }
  }

  public void Reset() {
    if(text)
    {
      var c = text.color;
      c.a = 1.0f;
      text.color = c;
    }
    if(img) {
      var c = img.color;
      c.a = 1.0f;
      img.color = c;
    }
    this.transform.localScale = Vector3.one*0.5f;
  }

}
