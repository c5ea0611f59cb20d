/*
 * Shows the score text, with a short punch-scale bounce on each update.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ScoreUI : MonoBehaviour {
  public IntValue scoreValue;
  private ReactiveProperty<int> scoreDelayed;
  public Text scoreText;

  private void Start() {
    // Changes within one frame collapse into one update carrying the last value.
    scoreDelayed = scoreValue.prop.ThrottleFrame(1).ToReactiveProperty();

    // StartWith shows the current score immediately instead of waiting for a change.
    scoreDelayed.StartWith(scoreValue.prop.Value).Subscribe(delayedScore => {
      this.scoreText.text = delayedScore.ToString();
      this.AnimateObj(this.scoreText.gameObject);
    }).AddTo(this);
  }


  private void AnimateObj(GameObject gameObject) {
    gameObject.transform.DOPunchScale(Vector3.one*0.1f, 0.2f, 10, 1f).SetEase(Ease.InOutBounce);
  }
}
