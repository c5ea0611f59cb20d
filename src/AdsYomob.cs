/*
 * Wraps the TGSDK ad SDK for scene-based ads and turns its callbacks into UniRx streams. Awake
 * stores the singleton and registers the init callback, and Start initializes the SDK after a
 * short delay. Once init finishes, PreloadAd registers every show and reward callback and starts
 * preloading. ShowAd records the requested AdsType and opens the scene if the SDK says it can be
 * shown. The SDK's later callbacks then push AdsState values into stateSubject and AdsResult
 * values into resultSubject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Together;
using System;
using UniRx;

public class AdsYomob : MonoBehaviour
{

    private const string IosAppId = "YOMOB_IOS_APP_ID";
    private const string AndroidAppId = "YOMOB_ANDROID_APP_ID";
    private const string AndroidCnAppId = "YOMOB_ANDROID_CN_APP_ID";



    public static string reliveAdId;
    public static string endAdId;
    public static string earnDiamondId;


    private const string reliveAdId_android = "YOMOB_RELIVE_SCENE_ID_ANDROID";
    private const string earnDiamondId_android = "YOMOB_EARN_DIAMOND_SCENE_ID_ANDROID";
    private const string endAdId_android = "YOMOB_END_SCENE_ID_ANDROID";
    private const string rotateAgain_android = "YOMOB_ROTATE_AGAIN_SCENE_ID_ANDROID";
    private const string upgrade_android = "YOMOB_UPGRADE_SCENE_ID_ANDROID";
    private const string reliveAdId_ios = "YOMOB_RELIVE_SCENE_ID_IOS";
    private const string earnDiamondId_ios = "YOMOB_EARN_DIAMOND_SCENE_ID_IOS";
    private const string endAdId_ios = "YOMOB_END_SCENE_ID_IOS";
    private const string rotateAgain_ios = "YOMOB_ROTATE_AGAIN_SCENE_ID_IOS";
    private const string upgrade_ios = "YOMOB_UPGRADE_SCENE_ID_IOS";

    private const string reliveAdId_cn = "YOMOB_RELIVE_SCENE_ID_CN";
    private const string earnDiamondId_cn = "YOMOB_EARN_DIAMOND_SCENE_ID_CN";
    private const string endAdId_cn = "YOMOB_END_SCENE_ID_CN";
    private const string rotateAgain_cn = "YOMOB_ROTATE_AGAIN_SCENE_ID_CN";
    private const string upgrade_cn = "YOMOB_UPGRADE_SCENE_ID_CN";


    /// <summary>
    /// Filled by the callbacks set in PreloadAd: newRound on show success, Error on show failure,
    /// and Rewarded or Skip from the reward callbacks.
    /// </summary>
    public Subject<AdsResult> resultSubject = new Subject<AdsResult>();
    /// <summary>
    /// In a normal show this sees Opened from ShowAd, then Started from the show-success callback,
    /// then Closed from the close callback.
    /// </summary>
    public Subject<AdsState> stateSubject = new Subject<AdsState>();

    #region properties  and variables
    private AdsType _currentAdsType;
    /// <summary>
    /// Set by ShowAd before showing, so a subscriber can use IsCurrent to tell which ad type a
    /// result belongs to.
    /// </summary>
    public AdsType currentAdsType { set{ _currentAdsType = value; } get{ return _currentAdsType;} } 
    public static AdsYomob Instance;

    #endregion


    #region unity lifecycle functions
    void Awake()
    {
        Instance = this;
        // The handler is registered here, before Start calls Initialize, so the init result cannot
        // arrive without one; preloading is then deferred by 0.1 seconds.
        TGSDK.SDKInitFinishedCallback = (msg) =>
        {
            Debug.Log("TGSDK Init finished : " + msg);
            Observable
               .Timer(TimeSpan.FromSeconds(0.1f))
               .Subscribe(_ => {
                   PreloadAd();
               });
        };
    }


    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);

        // Initialization uses the Android CN app id, matching the _cn scene ids that GetSceneId
        // returns.
        TGSDK.Initialize(AndroidCnAppId);
    }


    #endregion

    #region public methods

    public bool IsReady(AdsType adsType)
    {
        // The type is mapped to its scene id, and the SDK is asked whether that scene has an ad
        // ready.
        string adId = GetSceneId(adsType);
        Debug.Log("isReady " + adsType + " " + TGSDK.CouldShowAd(adId));
        return TGSDK.CouldShowAd(adId);
    }

    public bool IsCurrent(AdsType adsType)
    {
        return currentAdsType == adsType;
    }

    string GetSceneId(AdsType adsType)
    {
        // Each listed type maps to its _cn scene id; any other AdsType falls to the default
        // branch.
        switch (adsType)
        {
            case AdsType.earnDiamond: return earnDiamondId_cn;
            case AdsType.end: return endAdId_cn;
            case AdsType.relive: return reliveAdId_cn;
            case AdsType.rotateAgain: return rotateAgain_cn;
            case AdsType.upgrade: return upgrade_cn;
            default: return string.Empty;
        }
    }

    public void ShowAd(AdsType adsType)
    {
        this.currentAdsType = adsType;
        string adId = GetSceneId(adsType);
        // When the scene is not ready, nothing is emitted on either subject, so subscribers get no
        // result for this call.
        if (TGSDK.CouldShowAd(adId))
        {
            // Opened is pushed before TGSDK.ShowAd, so it precedes any state the SDK callbacks
            // emit.
            stateSubject.OnNext(AdsState.Opened);
            TGSDK.ShowAd(adId);
        }
        else
        {
            Debug.Log("Scene " + adId + " could not to show");
        }
    }

    public void ShowTestView(AdsType adsType)
    {

        string adId = GetSceneId(adsType);
        TGSDK.ShowTestView(adId);
    }

    public void PreloadAd()
    {
        // TGSDK PRELOADAD CALLBACK
        TGSDK.PreloadAdSuccessCallback = (msg) =>
        {
            Debug.Log("PreloadAdSuccessCallback : " + msg);
            // The success message is split on commas into scene entries, and each entry is logged
            // on its own line.
            string[] scenes = System.Text.RegularExpressions.Regex.Split(msg, ",",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach(string scene in scenes)
                Debug.Log(string.Format("TGSDK Scene [{0}]",scene));
        };
        TGSDK.PreloadAdFailedCallback = (msg) =>
        {
            Debug.Log("PreloadAdFailedCallback : " + msg);
        };
        TGSDK.CPAdLoadedCallback = (msg) =>
        {
            Debug.Log("CPAdLoadedCallback : " + msg);
        };
        TGSDK.VideoAdLoadedCallback = (msg) =>
        {
            Debug.Log("VideoAdLoadedCallback : " + msg);
        };

        // These callbacks are assigned, not added, so calling PreloadAd again replaces the
        // handlers instead of stacking them.
        TGSDK.AdShowSuccessCallback = (msg) =>
        {
            stateSubject.OnNext(AdsState.Started);
            resultSubject.OnNext(AdsResult.newRound);
            Debug.Log("AdShowSuccessCallback : " + msg);
        };
        TGSDK.AdShowFailedCallback = (msg) =>
        {
            resultSubject.OnNext(AdsResult.Error);
            Debug.Log("AdShowFailedCallback : " + msg);
        };
        TGSDK.AdCompleteCallback = (msg) =>
        {
            Debug.Log("AdCompleteCallback : " + msg);
        };
        TGSDK.AdCloseCallback = (msg) =>
        {
            stateSubject.OnNext(AdsState.Closed);
            Debug.Log("AdCloseCallback : " + msg);
        };
        TGSDK.AdClickCallback = (msg) =>
        {
            Debug.Log("AdClickCallback : " + msg);
        };
        TGSDK.AdRewardSuccessCallback = (msg) =>
        {
            resultSubject.OnNext(AdsResult.Rewarded);
            Debug.Log("AdRewardSuccessCallback : " + msg);
        };
        TGSDK.AdRewardFailedCallback = (msg) =>
        {
            resultSubject.OnNext(AdsResult.Skip);
            Debug.Log("AdRewardFailedCallback : " + msg);
        };
        TGSDK.PreloadAd();

    }

    public void ReportRemoveAds(string isoCurrency, float price)
    {
        // The same price is passed for both amount arguments, tagging the player as a
        // small-payment user.
        TGSDK.TagPayingUser(TGPayingUser.TGSmallPaymentUser, isoCurrency, price, price);
    }
    #endregion
}
