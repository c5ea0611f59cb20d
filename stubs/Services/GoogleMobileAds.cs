// Stand-in for the Google Mobile Ads SDK: banners load at once and show nothing.
using System;
using UnityEngine;

#pragma warning disable CS0067 // no taps or load failures here

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("MobileAds initialized " + appId);
    }

    public class AdRequest { public class Builder { public AdRequest Build() => new(); } }

    public class AdSize { public static readonly AdSize Banner = new AdSize(); }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

    public class BannerView
    {
        /// <summary>The last banner loaded; it shows until Destroyed.</summary>
        public static BannerView LastLoaded { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public bool Destroyed { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            // Loading always succeeds and OnAdLoaded is raised before LoadAd returns, while the
            // Google Mobile Ads SDK loads over the network and may raise OnAdFailedToLoad instead.
            LastLoaded = this;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { Destroyed = true; }
    }
}
