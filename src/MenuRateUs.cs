/*
 * Fades a rate-us prompt in on start; the rate button opens the Android store page, and the return
 * button fades the prompt out before deactivating it.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MenuRateUs : MonoBehaviour
{
    public Button rateButton;
    public Button returnButton;
    public CanvasGroup canvasGrp;
    public string ANDROID_RATE_URL = "https://play.google.com/store/apps/details?id=com.example.app";
    public string IOS_RATE_URL = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";

    private void Start()
    {
        canvasGrp.DOFade(1, 0.2f);

        rateButton.OnClickAsObservable()
            .Subscribe(_ => 
            {
                Application.OpenURL(ANDROID_RATE_URL);
            })
            .AddTo(this);

        returnButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                canvasGrp.DOFade(0, 0.2f).OnComplete(() => { gameObject.SetActive(false); });
            })
            .AddTo(this);
    }

    /// <summary>
    /// Emits when either the rate or the return button is clicked, until the menu is disabled
    /// </summary>
    public IObservable<Unit> FinishObservable()
    {
        // Disabling the menu, as the return button's fade does, ends the merged stream, so each
        // subscriber sees clicks from one showing only.
        return Observable.Merge(rateButton.OnClickAsObservable(), returnButton.OnClickAsObservable())
            .TakeUntilDisable(this);
    }

}
