/*
 * Covers the end of a run: the relive prompt, the game-over screen's rewards, level and unlock
 * bookkeeping, the rate prompt and the lucky wheel. Lose ends a run by setting the game state to
 * EndLosePause, while other tests open the game-over screen directly by pushing animFailStart on
 * gameEvent. PlayGameOver runs up to 15 s of frames with TapPrompts as the callback, so the
 * screen's prompts get answered without the test spelling out their order.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using VELLETO;
using Xunit;

public class GameOverTests : GameTest
{
    const string Board = "com.bravinex.tunnelroll.score";

    static void Lose(Scene scene) => scene.Asset<GameStatus>().gameState.Value = GameState.EndLosePause;

    static void PlayGameOver(MenuGameOver over) => Scene.Frames(15f, () => Scene.TapPrompts(over));

    [Fact]
    public void RelivePromptRelivesStartsOverOrTimesOut()
    {
        Scene scene = Load();
        var events = new List<GameEvent>();
        scene.Asset<GameStatus>().gameEvent.Subscribe(events.Add);
        scene.main.InitStart();
        Lose(scene);
        Assert.True(scene.relive.reliveUI.activeSelf);
        // Watching the ad on the prompt relives: reliveValue becomes 1, play resumes at InLevel
        // and the prompt closes.
        Scene.Tap(scene.relive.adsBtn);
        Assert.Equal((1, GameState.InLevel, false), (scene.Int("reliveValue").prop.Value, scene.Asset<GameStatus>().gameState.Value, scene.relive.reliveUI.activeSelf));

        scene.main.InitStart();
        Lose(scene);
        Scene.Frames(0.5f);
        // Start over closes the prompt; the third run is left alone, and after 3.1 s the prompt
        // times out by itself.
        Scene.Tap(scene.relive.startOverBtn);
        Assert.False(scene.relive.reliveUI.activeSelf);

        scene.main.InitStart();
        Lose(scene);
        Scene.Frames(3.1f);
        // Each InitStart emits playerStart; a relive emits relive, and both start over and the
        // timeout emit animFailStart.
        Assert.Equal(new[] { GameEvent.playerStart, GameEvent.relive, GameEvent.playerStart, GameEvent.animFailStart, GameEvent.playerStart, GameEvent.animFailStart }, events);
        Assert.False(scene.relive.reliveUI.activeSelf);
    }

    [Fact]
    public void WithoutAnAdOrAfterAReliveTheRunFailsAtOnce()
    {
        Scene scene = Load();
        var events = new List<GameEvent>();
        scene.Asset<GameStatus>().gameEvent.Subscribe(events.Add);
        // With one relive already used, the first loss fails at once; after TGSDK.Reset no ad is
        // ready, so the second loss also fails without the prompt.
        scene.Int("reliveValue").prop.Value = 1;
        Lose(scene);
        Together.TGSDK.Reset();
        scene.main.InitStart();
        Lose(scene);
        Assert.Equal(new[] { GameEvent.animFailStart, GameEvent.playerStart, GameEvent.animFailStart }, events);
        Assert.False(scene.relive.reliveUI.activeSelf);
    }

    [Fact]
    public void GameOverCountsTheRunLevelsUpAndUnlocks()
    {
        Scene scene = Load();
        // The assertions below still expect car 2 to be unlocked by this run.
        DataStore.Instance.carDatas[3].id = 4; // a save kept from a config whose fourth car had another id
        scene.main.InitStart();
        scene.Int("scoreValue").prop.Value = 50;
        scene.Int("blockHitNumValue").prop.Value = 2;
        Lose(scene);
        Scene.Tap(scene.relive.startOverBtn);
        MenuGameOver over = scene.GameOver;
        PlayGameOver(over);

        // The prize is read from the wheel's text because it depends on the sector the spin landed
        // on; diamonds are the score of 50 plus that prize.
        int prize = int.Parse(over.luckyWheel.prizeText.text);
        DataStore data = DataStore.Instance;
        UnlockDataStore unlock = UnlockDataStore.Instance;
        // Total exp of 50 is 30 to reach level 1 plus 20 into it, shown as 20 of the 60 that level
        // 1 spans.
        Assert.Equal((50 + prize, 1, 20), (data.diamond.Value, data.level.Value, data.exp.Value));
        Assert.Equal(("50", "LV 1", 20 / 60f), (over.goldNumText.text, over.lvText.text, over.lvProgress.fillAmount));
        Assert.Equal((1, 2, 50), (unlock.gameNum.Value, unlock.blockNum.Value, unlock.totalHistoryScore.Value));
        Assert.True(data.GetCarData(2).own);
        Assert.Equal(scene.Asset<CarCfgDic>("carCfgDic").cars[2].icon, over.ballUnlock.icon.sprite);
        Assert.Equal(50, Utils.bestScore);
        Assert.Equal(new long[] { 50 }, Social.Scores(Board));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
    }

    [Fact]
    public void EarnAndUpgradeAdsReward()
    {
        Scene scene = Load();
        scene.Int("scoreValue").prop.Value = 20;
        scene.Asset<GameStatus>().gameEvent.OnNext(GameEvent.animFailStart);
        MenuGameOver over = scene.GameOver;
        Scene.Frames(2f);
        // The earn ad doubles the payout: a score of 20 becomes 40 diamonds with earnValue 20, and
        // the label shows 40 after 1.2 s.
        Scene.Tap(over.adsEarnBtn.btn);
        Assert.Equal((40, 20), (DataStore.Instance.diamond.Value, scene.Int("earnValue").prop.Value));
        Scene.Frames(1.2f);
        Assert.Equal("40", over.goldNumText.text);

        Scene.Tap(over.adsUpgradeBtn.btn);
        PlayGameOver(over);
        Assert.Equal((1, 20), (DataStore.Instance.level.Value, DataStore.Instance.exp.Value));
    }

    [Fact]
    public void RatePromptComesAfterThreeGamesThenAfterFifteenUnlocksThenNever()
    {
        Scene scene = Load();
        // Starting gameNum at 1 puts the prompt on run 1. The 15 owned cars set before run 3 bring
        // the second prompt, and run 4 shows none.
        UnlockDataStore.Instance.gameNum.Value = 1;
        var rates = new List<bool>();
        for (int run = 0; run < 5; run++)
        {
            if (run == 3) DataStore.Instance.carDatas = Enumerable.Range(0, 15).Select(i => new CarData { id = i, own = true }).ToArray();
            scene.main.InitStart();
            scene.Asset<GameStatus>().gameEvent.OnNext(GameEvent.animFailStart);
            MenuGameOver over = scene.GameOver;
            Scene.Frames(1.5f);
            rates.Add(over.rateUs.gameObject.activeSelf);
            // The prompt is tapped only when shown; 0.3 s later the canvas is fully opaque again,
            // and the store page is the last opened URL.
            if (!rates[run]) continue;
            Scene.Tap(over.rateUs.rateButton);
            Scene.Frames(0.3f);
            Assert.Equal(1f, over.gameOverCanvasGrp.alpha);
        }
        Assert.Equal(new[] { false, true, false, true, false }, rates);
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.app", Application.lastOpenedURL);
    }

    static void FramesUntil(System.Func<bool> done)
    {
        // The cap of 1000 frames ends the loop if the condition never holds, so the test fails on
        // its assertions instead of hanging.
        for (int i = 0; i < 1000 && !done(); i++) PlayerLoop.RunFrame(Scene.FrameTime);
    }

    [Fact]
    public void WheelPaysThePrizeOfItsSectorAndSpinsOnceMoreThroughAnAd()
    {
        Scene scene = Load();
        scene.Int("scoreValue").prop.Value = 30;
        scene.Asset<GameStatus>().gameEvent.OnNext(GameEvent.animFailStart);
        MenuLuckyWheel wheel = scene.GameOver.luckyWheel;
        var prizes = new List<int>();
        for (int spin = 0; spin < 2; spin++)
        {
            FramesUntil(() => wheel.gameObject.activeInHierarchy);
            Scene.Frames(0.3f);
            // The again button shows only on the first spin; tapping its ad grants the second
            // spin.
            Assert.Equal(spin == 0, wheel.againBtnObj.activeSelf);
            Scene.Tap(wheel.startRotateBtn);
            FramesUntil(() => wheel.PrizeCanvas.activeSelf);
            // The z angle is divided by 45 and rounded to the nearest sector, wrapping modulo 8:
            // for example, 100° gives 2.72 and sector 2, and 350° gives 8.28, so 8 wraps to 0.
            int sector = Mathf.FloorToInt(wheel.wheel.transform.rotation.eulerAngles.z / 45f + 0.5f) % 8;
            prizes.Add(wheel.cfg.prizes[sector]);
            Assert.Equal(prizes[spin].ToString(), wheel.prizeText.text);
            if (spin == 0) Scene.Tap(wheel.againBtnObj.GetComponent<AdsButton>().btn);
        }
        // Both prizes add to the score of 30; tapping the get-prize button then hides the wheel.
        Assert.Equal(30 + prizes.Sum(), DataStore.Instance.diamond.Value);
        Scene.Tap(wheel.getPrizeBtn);
        Scene.Frames(0.3f);
        Assert.False(wheel.gameObject.activeSelf);
    }

    [Fact]
    public void SectorsWrapAtZeroAndClampToThePrizesThereAre()
    {
        Scene scene = Load();
        var wheel = scene.Make<MenuLuckyWheel>("Wheel");
        wheel.cfg = ScriptableObject.CreateInstance<LuckyWheelCfg>();
        wheel.cfg.prizes = new[] { 5, 6, 7, 8 };
        wheel.gameObject.SetActive(true);
        // With four prizes, 350° wraps to sector 0 (prize 5). 300° gives 7.17, so sector 7, beyond
        // the four prizes, and the text shows the last prize, 8; the total is 5 + 8 = 13.
        foreach (float angle in new[] { 350f, 300f })
        {
            wheel.wheel.transform.rotation = Quaternion.Euler(0, 0, angle);
            wheel.SendMessage("CheckPrize");
            Scene.Frames(0.5f);
            Assert.Equal(angle == 350f ? "5" : "8", wheel.prizeText.text);
        }
        Assert.Equal(13, DataStore.Instance.diamond.Value);
    }
}
