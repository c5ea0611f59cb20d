using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// Class <c>MenuLevel</c>.
/// 章节级别菜单界面逻辑
/// </summary>
public class MenuLevel : MonoBehaviour {
  #region Configureation
  /// <summary>
  /// 主菜单界面对象
  /// </summary>
  public GameObject menuObj;

  /// <summary>
  /// 章节菜单界面对象
  /// </summary>
  public GameObject chapterObj;

  /// <summary>
  /// 关卡选择界面对象
  /// </summary>
  public GameObject levelObj;

  /// <summary>
  /// 启动游戏按钮
  /// </summary>
  public Button startBtn;

  /// <summary>
  /// 返回按钮
  /// </summary>
  public Button backBtn;

  /// <summary>
  /// 当前值
  /// </summary>
  public LevelModel levelModel;

  #endregion


  protected void Awake() {
    // Clicks within one second of the last handled one are ignored.
    startBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ => OnLevelClick()).AddTo(this);
    backBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ => OnBackClick()).AddTo(this);
  }

  private void OnLevelClick() {
    // levelNum is always set to 0 before InitStart is called.
    this.levelModel.levelNum.Value = 0;
    MainManager.Instance.InitStart();
  }

  /// <summary>
  /// Back goes straight to the main menu, not to the chapter list.
  /// </summary>
  private void OnBackClick() {
    menuObj.SetActive(true);
    chapterObj.SetActive(false);
    levelObj.SetActive(false);
  }
}
