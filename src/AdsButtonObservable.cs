using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tap shows a rewarded ad of adsType through AdsYomob.
/// </summary>
public class AdsButtonObservable : MonoBehaviour
{
    public Button btn;
    public AdsType adsType;

    private Subject<bool> rewardSubject = new Subject<bool>();

    protected void Awake()
    {
        btn.OnClickAsObservable().Subscribe(_ => ShowAd()).AddTo(this);
    }

    /// <summary>
    /// Emits true after each tap whose ad rewarded, false when it was skipped, failed or not ready.
    /// </summary>
    public IObservable<bool> OnAdsClickRewardObservable()
    {
        return rewardSubject.AsObservable();
    }

    void ShowAd()
    {
        var ads = AdsYomob.Instance;
        if (ads == null || !ads.IsReady(adsType))
        {
            rewardSubject.OnNext(false);
            return;
        }
        ads.resultSubject
            .Where(r => r != AdsResult.newRound && ads.IsCurrent(adsType))
            .First()
            .Subscribe(r => rewardSubject.OnNext(r == AdsResult.Rewarded))
            .AddTo(this);
        ads.ShowAd(adsType);
    }
}
