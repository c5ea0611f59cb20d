/*
 * xUnit tests for the car and background shops. Each test calls Load for a scene, seeds counters
 * in the UnlockDataStore and DataStore singletons, then steps frames with Scene.Frames and presses
 * buttons with Scene.Tap. It then checks unlock results, store values and shop UI. The singleton
 * stores carry state between the shop, its dialog and the background view.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using VELLETO;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Pairs each CarCfg subtype with a setter for the counter it is checked against; CarCfgScore
    /// reads Utils.bestScore rather than a store field.
    /// </summary>
    public static TheoryData<Type, Action<int>> Counters => new TheoryData<Type, Action<int>>
    {
        { typeof(CarCfgBlock), n => UnlockDataStore.Instance.blockNum.Value = n },
        { typeof(CarCfgGameNum), n => UnlockDataStore.Instance.gameNum.Value = n },
        { typeof(CarCfgCLogin), n => UnlockDataStore.Instance.countinueLoginNum.Value = n },
        { typeof(CarCfgRevive), n => UnlockDataStore.Instance.reviveNum.Value = n },
        { typeof(CarCfgSlowNum), n => UnlockDataStore.Instance.slowNum.Value = n },
        { typeof(CarCfgHistoryScore), n => UnlockDataStore.Instance.totalHistoryScore.Value = n },
        { typeof(CarCfgScore), n => Utils.bestScore = n },
    };

    [Theory]
    [MemberData(nameof(Counters))]
    public void EachKindUnlocksAtItsPrice(Type kind, Action<int> setCounter)
    {
        Load();
        var car = (CarCfg)ScriptableObject.CreateInstance(kind);
        car.price = 10;
        car.des = "Reach {0}";
        setCounter(4);
        // With the counter at 4 and price 10, progress is 4 / 10 = 0.4, the text shows both
        // numbers, and des is formatted with the price, giving "Reach 10".
        Assert.Equal((false, 0.4f, "4 / 10", "Reach 10"), (car.CheckUnlock(), car.GetUnlockPrgress(), car.GetUnlockProgressText(), car.GetUnlockText()));
        setCounter(10);
        // A counter equal to the price already counts as unlocked with full progress.
        Assert.Equal((true, 1f), (car.CheckUnlock(), car.GetUnlockPrgress()));
        // A zero price is expected to report progress 1.
        car.price = 0;
        Assert.Equal(1f, car.GetUnlockPrgress());
    }

    [Fact]
    public void PricedCarsAndBackgroundsNeverUnlockByThemselves()
    {
        Scene scene = Load();
        DataStore.Instance.diamond.Value = 1000;
        CarCfg car = scene.Asset<CarCfgDic>("carCfgDic").cars[1], bg = scene.Asset<CarCfgDic>("bgCfgDic").cars[1];
        // 1000 diamonds exceed the price of 50, yet neither item unlocks on its own; the progress
        // text still shows diamonds over price.
        Assert.Equal((false, false, "1000 / 50"), (car.CheckUnlock(), bg.CheckUnlock(), car.GetUnlockProgressText()));
    }

    [Fact]
    public void CarShopSelectsOwnedCarsAndBuysWithEnoughDiamonds()
    {
        Scene scene = Load();
        DataStore.Instance.diamond.Value = 60;
        scene.shop.gameObject.SetActive(true);
        Scene.Frames(0.1f);
        Assert.Equal("60", scene.shop.moneyText.text);
        Assert.True(scene.shop.items[0].SelectItem.activeSelf);

        // Tapping an unowned item opens the dialog with the diamond count over the price.
        Scene.Tap(scene.shop.items[1].itemButton);
        Assert.True(scene.shopMsg.gameObject.activeSelf);
        Assert.Equal(("60 / 50", "Buy for 50 diamonds"), (scene.shopMsg.priceText.text, scene.shopMsg.unlockConditionText.text));
        Scene.Frames(0.1f);
        Scene.Tap(scene.shopMsg.yesButton);
        // 60 - 50 leaves 10 diamonds, the bought car becomes current, and the shop's money text
        // updates.
        Assert.Equal((1, 10, "10"), (DataStore.Instance.currentCarId.Value, DataStore.Instance.diamond.Value, scene.shop.moneyText.text));
        Assert.True(scene.shop.items[1].SelectItem.activeSelf);
        Assert.False(scene.shopMsg.gameObject.activeSelf);

        Scene.Frames(0.3f);
        // An already owned car is selected by a tap alone.
        Scene.Tap(scene.shop.items[0].itemButton);
        Assert.Equal(0, DataStore.Instance.currentCarId.Value);
    }

    [Fact]
    public void TooFewDiamondsShakeThePriceAndBuyNothing()
    {
        Scene scene = Load();
        // A fresh clip is assigned so playedClips can be compared with it.
        scene.shopMsg.clickErrorClip = new AudioClip();
        scene.shop.gameObject.SetActive(true);
        Scene.Frames(0.1f);
        // Diamonds are not seeded here, so the purchase attempt is expected to fail.
        Scene.Tap(scene.shop.items[1].itemButton);
        Scene.Frames(0.1f);
        Scene.Tap(scene.shopMsg.yesButton);
        Scene.Frames(0.1f);
        RectTransform price = scene.shopMsg.priceText.rectTransform;
        // The price text is offset while shaking and back at zero after another half second.
        Assert.NotEqual(Vector2.zero, price.anchoredPosition);
        Scene.Frames(0.5f);
        Assert.Equal(Vector2.zero, price.anchoredPosition);
        Assert.Equal(scene.shopMsg.clickErrorClip, scene.shopMsg.asource.playedClips.Single());
        Assert.False(DataStore.Instance.GetCarData(1).own);
        Assert.True(scene.shopMsg.gameObject.activeSelf);
    }

    [Fact]
    public void BackgroundShopBuysAndTheBackgroundImageFollows()
    {
        Scene scene = Load();
        // The background shop is assembled by hand: two items sharing the scene's dialog.
        var bgShop = scene.Make<MenuBgShop>("BgShop");
        bgShop.shopMsg = scene.shopMsg;
        bgShop.items = new[] { scene.Make<MenuBgShopItem>("Bg 0", bgShop.transform), scene.Make<MenuBgShopItem>("Bg 1", bgShop.transform) };
        var background = scene.Make<MenuBground>("Background");
        bgShop.gameObject.SetActive(true);
        background.gameObject.SetActive(true);
        DataStore.Instance.diamond.Value = 30;
        Scene.Frames(0.1f);

        Scene.Tap(bgShop.items[1].itemButton);
        Scene.Frames(0.1f);
        Scene.Tap(scene.shopMsg.yesButton);
        var bg = (BgCfg)scene.Asset<CarCfgDic>("bgCfgDic").cars[1];
        // 30 diamonds drop to 0 on this purchase, and the bought background becomes current.
        Assert.Equal((1, 0), (UnlockDataStore.Instance.currentBgId.Value, DataStore.Instance.diamond.Value));
        Assert.Equal(bg.bg, background.bgImage.sprite);
        Assert.True(bgShop.items[1].SelectItem.activeSelf);
        Assert.False(bgShop.items[1].noItem.activeSelf);
    }
}
