using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UniRx;

/// <summary>
/// Shows one bottom banner unless the no-ads flag is set, and removes it once that flag turns true.
/// </summary>
public class AdsAdmob : MonoBehaviour
{
    private const string IosAppId = "ADMOB_IOS_APP_ID";
    private const string AndroidAppId = "ADMOB_ANDROID_APP_ID";
    public static string bannerId;
    private const string bannerId_android = "ADMOB_ANDROID_BANNER_ID";
    private const string bannerId_ios = "ADMOB_IOS_BANNER_ID";

    private BannerView bannerView;
    #region properties  and variables
    public BoolValue noAdsValue;
    public static AdsAdmob Instance;


    #endregion

    #region unity lifecycle functions
    void Awake()
    {
        // The last instance to wake replaces any earlier one in the static field.
        Instance = this;
    }


    IEnumerator Start()
    {
        // After a 0.1 second delay the flag is checked once; if no-ads is already true, no banner
        // loads and nothing listens for later changes.
        yield return new WaitForSeconds(0.1f);
        // load bannser
        if (!noAdsValue.prop.Value)
        {
            PreloadAd();

            // Only true values pass; AddTo ends the subscription when this component is destroyed.
            this.noAdsValue.prop.Where(b => b == true).Subscribe(_ =>
            {
                RemoveBanner();
            }).AddTo(this);
        }
    }

    private void RemoveBanner()
    {
        if (this.bannerView != null)
        {
           this.bannerView.Destroy();
        }
    }
    private void OnDestroy()
    {
        // Releases the native banner together with this object.
        RemoveBanner();
    }

    public bool IsReady()
    {
        return true;
    }

    string GetSceneId()
    {
        return bannerId_android;
    }

    #endregion

    #region public methods

    public void PreloadAd() {
        // Initialize the Google Mobile Ads SDK.
        string appId = AndroidAppId;
        // SDK initialization always runs before the first banner request.
        MobileAds.Initialize(appId);
        this.RequestBanner();
    }


    #endregion

    #region private block
    private void RequestBanner()
    {
        string adUnitId = bannerId_android;
        // Destroying the previous banner first keeps at most one native banner alive when this is
        // called again.
        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }

        // Create a 320x50 banner at the bottom of the screen.
        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        this.bannerView.OnAdOpening += this.HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        this.bannerView.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;

        // Load a banner ad.
        this.bannerView.LoadAd(this.CreateAdRequest());
    }



    private AdRequest CreateAdRequest()
    {
        // No targeting options are set on the request.
        return new AdRequest.Builder()
         .Build();
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        // These handlers only log.
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args) {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeavingApplication event received");
    }

    #endregion
}
