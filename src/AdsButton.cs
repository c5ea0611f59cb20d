using UniRx;

/// <summary>
/// An ads button that hands its result to an IAdsReward.
/// </summary>
public class AdsButton : AdsButtonObservable
{
    public IAdsReward adsReward;

    private CompositeDisposable rewardDisposable = new CompositeDisposable();

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Calling it again rebinds the reward rather than adding a second one.
    /// </summary>
    public void Init()
    {
        rewardDisposable.Clear();
        OnAdsClickRewardObservable().Subscribe(rewarded =>
        {
            if (rewarded)
                adsReward.OnAdsReward();
            else
                adsReward.OnNoReward();
        }).AddTo(rewardDisposable).AddTo(this);
    }
}
