/*
 * Exercises the ad and store glue of the game: rewarded and relive ads, the ad button's reward
 * stream, the banner, the remove-ads purchase and restore, and the leaderboard button. Each test
 * loads the main scene through GameTest.Load, creates the component under test with scene.Make and
 * activates it. It then drives that component by calling its methods or tapping its buttons, and
 * asserts on the observed subjects, saved prefs and recorded SDK calls. TGSDK.Reset between steps
 * returns the ad SDK to its reset state, so a later show behaves differently from the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GoogleMobileAds.Api;
using Together;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AdsTests : GameTest
{
    [Fact]
    public void RewardedAdsStartLoadShowAndReport()
    {
        Scene scene = Load();
        // Results and states are collected in arrival order, so the assertions below check both
        // content and sequence.
        var results = new List<AdsResult>();
        var states = new List<AdsState>();
        scene.ads.resultSubject.Subscribe(results.Add);
        scene.ads.stateSubject.Subscribe(states.Add);
        var testAds = scene.Make<TestAds>("TestAds");
        testAds.gameObject.SetActive(true);
        Assert.True(scene.ads.IsReady(AdsType.end));

        // One show of the end-of-round ad yields newRound then Rewarded, and the states Opened,
        // Started and Closed, in that order.
        testAds.ShowAd1();
        Assert.True(scene.ads.IsCurrent(AdsType.end));
        Assert.Equal(new[] { AdsResult.newRound, AdsResult.Rewarded }, results);
        Assert.Equal(new[] { AdsState.Opened, AdsState.Started, AdsState.Closed }, states);

        TGSDK.Reset();
        // After TGSDK.Reset, ShowAd switches the current type to relive but adds no result, so the
        // count stays at 2; LoadAds then makes relive ready.
        testAds.ShowAd();
        Assert.Equal((2, AdsType.relive), (results.Count, scene.ads.currentAdsType));
        testAds.LoadAds();
        Assert.True(scene.ads.IsReady(AdsType.relive));
    }

    [Fact]
    public void AdsButtonReportsFalseWhenSkippedOrNotReady()
    {
        Scene scene = Load();
        var button = scene.Make<AdsButtonObservable>("AdsButton");
        button.gameObject.SetActive(true);
        var rewards = new List<bool>();
        button.OnAdsClickRewardObservable().Subscribe(rewards.Add);
        Scene.Tap(button.btn);
        // Pointing the success callback at the failure callback makes the second tap report a
        // skipped ad as false; after Reset, the third tap finds no ad ready and also reports
        // false.
        TGSDK.AdRewardSuccessCallback = TGSDK.AdRewardFailedCallback;
        Scene.Tap(button.btn);
        TGSDK.Reset();
        Scene.Tap(button.btn);
        Assert.Equal(new[] { true, false, false }, rewards);
    }

    [Fact]
    public void BannerLoadsUnlessAdsAreRemovedAndGoesWhenTheyAre()
    {
        Scene scene = Load();
        // Load has already created a banner; setting noAdsValue destroys it.
        BannerView banner = BannerView.LastLoaded;
        Assert.False(banner.Destroyed);
        scene.Asset<BoolValue>("noAdsValue").prop.Value = true;
        Assert.True(banner.Destroyed);

        // In a fresh world with noAdsValue set, half a second of frames leaves the earlier banner
        // as the last loaded one, so no new banner was made.
        PlayerLoop.Reset();
        scene = Scene.Load();
        scene.Asset<BoolValue>("noAdsValue").prop.Value = true;
        Scene.Frames(0.5f);
        Assert.Same(banner, BannerView.LastLoaded);
    }

    [Fact]
    public void BoughtRemoveAdsHidesTheButtonAndIsReported()
    {
        Scene scene = Load();
        var noAds = scene.Make<NoAdsButton>("NoAds");
        noAds.gameObject.SetActive(true);
        Assert.True(noAds.gameObject.activeSelf);
        // The payload nests the order id and signature as an escaped JSON string inside the outer
        // JSON; the Transactions assertion expects "order-1" and "sig" to be read out of it.
        string receipt = "{\"Payload\":\"{\\\"json\\\":\\\"order-1\\\",\\\"signature\\\":\\\"sig\\\"}\"}";
        noAds.NoAdsComplete(new Product("remove_ads", "0.99", "USD", 0.99m, receipt));

        Assert.False(noAds.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        // A 0.99 purchase tags the user as a small-payment user, with the price given twice.
        Assert.Equal((TGPayingUser.TGSmallPaymentUser, "USD", 0.99f, 0.99f), TGSDK.PayingUserTags[0]);
        Assert.Equal(("remove_ads", "USD", 1, 0.99, null, "order-1", "sig"), Tenjin.Instance.Transactions[0]);

        // After a restart, the saved NoAds pref of 1 hides the button as soon as it is activated.
        PlayerLoop.Reset();
        scene = Load();
        noAds = scene.Make<NoAdsButton>("NoAds");
        noAds.gameObject.SetActive(true);
        Assert.False(noAds.gameObject.activeSelf);
    }

    [Fact]
    public void RestoreOnAppleLeavesAdsOnWhenTheStoreRestoresNothing()
    {
        Scene scene = Load();
        var restore = scene.Make<RestoreIAP>("Restore");
        restore.gameObject.SetActive(true);
        // Off Apple, the restore writes nothing, so the pref keeps the -1 default; on IPhonePlayer
        // with nothing restored it writes 0 and noAdsValue stays false.
        restore.RestoreTransactions();
        Assert.Equal(-1, PlayerPrefs.GetInt("NoAds", -1));
        Application.platform = RuntimePlatform.IPhonePlayer;
        restore.RestoreTransactions();
        Assert.Equal((0, false), (PlayerPrefs.GetInt("NoAds", -1), scene.Asset<BoolValue>("noAdsValue").prop.Value));
    }

    [Fact]
    public void LeaderboardShowsAfterSignInAndTakesScoresAndRanks()
    {
        Scene scene = Load();
        var button = scene.Make<LeaderBoardBtn>("Leaderboard");
        button.gameObject.SetActive(true);
        Scene.Frames(0.1f);
        Assert.True(button.btn.gameObject.activeSelf);
        scene.social.ReportScore(5);
        scene.social.ReportRank(3);
        // Console output is captured around the tap because the rank report can only be observed
        // as a printed line.
        var log = new StringWriter();
        TextWriter output = Console.Out;
        Console.SetOut(log);
        Scene.Tap(button.btn);
        Console.SetOut(output);
        Assert.Contains("com.bravinex.tunnelroll.rank: 3", log.ToString());
        Assert.Equal(new long[] { 5 }, Social.Scores("com.bravinex.tunnelroll.score"));

        // Once sign-in turns false, the button hides and a later score of 9 is not posted, so the
        // board still holds only 5.
        scene.Asset<BoolValue>("loginSuccessfulValue").prop.Value = false;
        scene.social.ReportScore(9);
        Assert.False(button.btn.gameObject.activeSelf);
        Assert.Equal(new long[] { 5 }, Social.Scores("com.bravinex.tunnelroll.score"));
    }
}
