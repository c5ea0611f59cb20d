using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// Class <c>MenuChapters</c>.
/// 章节菜单界面逻辑
/// </summary>
public class MenuChapters : MonoBehaviour {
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
  public LevelModel model;

  #endregion


  protected void Awake() {
    // ThrottleFirst ignores further clicks for one second, so one press cannot switch screens
    // twice.
    startBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ => OnChapterClick()).AddTo(this);
    backBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ => OnBackClick()).AddTo(this);
  }

  /// <summary>
  /// 处理章节界面，大关被点击次数。其中一关之后，进行关卡列表选择
  /// </summary>
  private void OnChapterClick() {
    // Only the level selection stays active. chapterNum is always set to 0 here.
    menuObj.SetActive(false);
    chapterObj.SetActive(false);
    levelObj.SetActive(true);
    model.chapterNum.Value = 0;
  }

  private void OnBackClick() {
    menuObj.SetActive(true);
    chapterObj.SetActive(false);
    levelObj.SetActive(false);
  }

}
