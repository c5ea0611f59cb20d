/*
 * Turns rises in the point value into floating combo numbers. It also shows a "+10" popup for each
 * positive block-hit value, and a rotating perfect image once a combo of two or more ends. Points
 * are compared against a baseline that only updates after ComboTime seconds without change, and
 * the difference is the combo. Popups are rented from two pools and returned when their animation
 * observable completes. hasCombo counts live combo popups and drives the fade of the plus label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;


public class ComboControl : MonoBehaviour {
  public IntValue pointValue;
  public IntValue blockHitNumValue;

  public float ComboTime;

  private ComboTextPool pool;
  public ComboText textPrefab;
  public Text comboPlus;


  private ComboTextPool perfectPool;
  public ComboText perfectPrefab;
  public Sprite[] perfectSprites;
  public Transform PosOf10;
  public Transform PosOfComb;
  private int index = 0;

  private IntReactiveProperty hasCombo = new IntReactiveProperty(0);

  private void Awake() {
    if(pool == null) {
      pool = new ComboTextPool(textPrefab, transform);
      pool.PreloadAsync(3, 1);
    }
    if(perfectPool == null) {
      perfectPool = new ComboTextPool(perfectPrefab, transform);
      perfectPool.PreloadAsync(3, 1);
    }
    ComboInit();
  }


  private void ComboInit()
  {
    // Baseline is the point value once it has stayed unchanged for ComboTime seconds; StartWith(0)
    // gives WithLatestFrom a value before the first quiet period ends.
    var throttled = pointValue.prop.Throttle(System.TimeSpan.FromSeconds(ComboTime)).StartWith(0);
    // E.g. with baseline 10, points going 11 then 12 quickly make combo emit 1 and 2; after a
    // quiet spell the baseline becomes 12.
    var combo = pointValue.prop.WithLatestFrom(throttled, (k, t) => k - t);
    combo.Where(c => c > 0).Subscribe(c => ShowCombo(c)).AddTo(this);
    // When combos stop for ComboTime and the last one was above 1, one perfect image shows at this
    // object's position.
    combo.Throttle(System.TimeSpan.FromSeconds(ComboTime)).Where(c => c>1).Subscribe(_ => FlowPerfectTxt(transform.position)).AddTo(this);

    // Reset before subscribing so a leftover value from an earlier run does not show a popup.
    blockHitNumValue.prop.Value = 0;
    blockHitNumValue.prop.Where(c => c > 0).Subscribe(n => ShowHitBlock()).AddTo(this);

    hasCombo.Subscribe(n => HandlePlusText(n)).AddTo(this);
    hasCombo.Value = 0;
  }

  private void HandlePlusText(int n) {
    if(n == 1)
      comboPlus.DOFade(1f, 0.1f);
    else if(n == 0)
      comboPlus.DOFade(0f, 0.1f);
  }

  private void ShowCombo(int c) {
    ++hasCombo.Value;
    comboPlus.DOFade(1f, 0.1f);
    var txt = pool.Rent();
    txt.FlowText(c.ToString(), PosOfComb.position).Subscribe(_ => {
      pool.Return(txt);
      --hasCombo.Value;
    }).AddTo(this);
  }

  private void ShowHitBlock() {
    var txt = pool.Rent();
    txt.FlowText("+10", PosOf10.position).Subscribe(_ => {
      pool.Return(txt);
     }).AddTo(this);
  }

  private void FlowPerfectTxt(Vector3 position) {
    // Pre-increment means the first image uses sprite 1; with 3 sprites the order is 1, 2, 0, 1.
    index = (++index)%perfectSprites.Length;
    var ptxt = perfectPool.Rent();
    ptxt.FlowImage(perfectSprites[index], position).Subscribe(_ => {
      perfectPool.Return(ptxt);
    }).AddTo(this);
  }

}
