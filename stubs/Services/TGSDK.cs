// Stand-in for the Together (Yomob) TGSDK: rewarded video ads that load at once and play through at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
    public enum TGPayingUser { TGNonPayingUser, TGSmallPaymentUser }

    public static class TGSDK
    {
        public static Action<string> SDKInitFinishedCallback, PreloadAdSuccessCallback, PreloadAdFailedCallback,
            CPAdLoadedCallback, VideoAdLoadedCallback, AdShowSuccessCallback, AdShowFailedCallback, AdCompleteCallback,
            AdCloseCallback, AdClickCallback, AdRewardSuccessCallback, AdRewardFailedCallback;

        public static readonly List<(TGPayingUser user, string currency, float current, float total)> PayingUserTags = new();

        static bool loaded;

        /// <summary>For a host: no ad loaded, no tags.</summary>
        public static void Reset() { loaded = false; PayingUserTags.Clear(); }

        public static void Initialize(string appId) => SDKInitFinishedCallback?.Invoke(appId);

        public static void PreloadAd()
        {
            loaded = true;
            PreloadAdSuccessCallback?.Invoke("all");
            VideoAdLoadedCallback?.Invoke("all");
        }

        public static bool CouldShowAd(string sceneId) => loaded && !string.IsNullOrEmpty(sceneId);

        public static void ShowAd(string sceneId)
        {
            if (!CouldShowAd(sceneId)) { AdShowFailedCallback?.Invoke(sceneId); return; }
            // No video plays: show, complete, reward and close fire in that order before ShowAd
            // returns, while the TGSDK raises them as the ad plays and closes.
            AdShowSuccessCallback?.Invoke(sceneId);
            AdCompleteCallback?.Invoke(sceneId);
            AdRewardSuccessCallback?.Invoke(sceneId);
            AdCloseCallback?.Invoke(sceneId);
        }

        public static void ShowTestView(string sceneId) => Debug.Log("TGSDK test view " + sceneId);

        public static void TagPayingUser(TGPayingUser user, string currency, float current, float total)
        {
            PayingUserTags.Add((user, currency, current, total));
            Debug.Log("TGSDK paying user " + user + " " + current + " " + currency);
        }
    }
}
