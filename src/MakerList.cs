/*
 * Returns to the menu through MainManager when the home button is clicked, doing nothing if no
 * MainManager instance exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class MakerList : MonoBehaviour {
  /// <summary>
  /// 主菜单按钮
  /// </summary>
  public Button homeBtn;

  private void Start() {
    this.homeBtn.OnClickAsObservable().Subscribe(_ => {
      if(MainManager.Instance != null) {
        MainManager.Instance.SwitchMenu();
      }
    }).AddTo(this);
  }
}
