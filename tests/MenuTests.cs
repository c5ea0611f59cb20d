/*
 * Tests the menus and HUD: main menu labels, the chapter-to-level start flow behind the loading
 * cover, returning home from the maker list, floating combo texts, and score bars and progress
 * widgets. Each test loads the scene and changes the observable values the widgets watch. It then
 * advances frames so their subscriptions and timed changes run before it asserts on texts, sizes
 * and fills.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using VELLETO;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuShowsBestScoreDiamondsAndLevel()
    {
        // bestScore is set before Load so the menu shows 70; diamonds and exp set afterwards still
        // show, and 30 exp reads as level 1.
        Utils.bestScore = 70;
        Scene scene = Load();
        DataStore.Instance.SaveDiamond(12);
        DataStore.Instance.SaveExp(30);
        Assert.Equal(("Best 70", "12", "1"), (scene.menu.bestScore.text, scene.menu.goldNum.text, scene.menu.lvNum.text));
    }

    [Fact]
    public void ChaptersAndLevelsStartOneRunBehindTheLoadingCover()
    {
        Scene scene = Load();
        var states = new List<GameState>();
        MessageBroker.Default.Receive<GameState>().Subscribe(states.Add);
        var events = new List<GameEvent>();
        scene.Asset<GameStatus>().gameEvent.Subscribe(events.Add);
        scene.Int("scoreValue").prop.Value = 30;
        scene.chapters.gameObject.SetActive(true);
        Scene.Frames(0.1f);

        // Chapter start hides the menu and chapters and opens the level view. The level start is
        // tapped twice, yet it posts PreLoading and PostLoading only once, emits one playerStart
        // and resets the score to 0.
        Scene.Tap(scene.chapters.startBtn);
        Assert.Equal((false, false, true), (scene.menu.gameObject.activeSelf, scene.chapters.gameObject.activeSelf, scene.level.gameObject.activeSelf));
        Scene.Tap(scene.level.startBtn);
        Scene.Tap(scene.level.startBtn);
        Assert.Equal(new[] { GameState.PreLoading, GameState.PostLoading }, states);
        Assert.Equal(new[] { GameEvent.playerStart }, events);
        Assert.Equal((GameState.InLevel, 0), (scene.Asset<GameStatus>().gameState.Value, scene.Int("scoreValue").prop.Value));
        Assert.False(scene.level.gameObject.activeSelf);
        // The cover is partly visible after 0.05 s and fully faded after a further 0.5 s.
        Scene.Frames(0.05f);
        Assert.True(scene.loading.coverBg.color.a > 0f);
        Scene.Frames(0.5f);
        Assert.Equal(0f, scene.loading.coverBg.color.a);
    }

    [Fact]
    public void MakerListGoesBackToTheMainMenu()
    {
        Scene scene = Load();
        // animFailStart creates the game-over screen; going home from the maker list removes it
        // and shows the menu.
        scene.Asset<GameStatus>().gameEvent.OnNext(GameEvent.animFailStart);
        Assert.NotNull(scene.GameOver);
        scene.menu.gameObject.SetActive(false);
        scene.makerList.gameObject.SetActive(true);
        Scene.Frames(0.1f);
        Scene.Tap(scene.makerList.homeBtn);
        Assert.Equal((true, false), (scene.menu.gameObject.activeSelf, scene.makerList.gameObject.activeSelf));
        Assert.Null(scene.GameOver);
    }

    static ComboText[] Shown() => Object.FindObjectsOfType(typeof(ComboText)).Cast<ComboText>().ToArray();

    [Fact]
    public void CombosAndBlockHitsShowFloatingTexts()
    {
        Scene scene = Load();
        IntValue score = scene.Int("scoreValue");
        // Two score gains 0.1 s apart plus a block hit produce "+10", "10" and "20"; sorting makes
        // the comparison independent of creation order.
        score.prop.Value += 10;
        Scene.Frames(0.1f);
        score.prop.Value += 10;
        scene.Int("blockHitNumValue").prop.Value++;
        Scene.Frames(0.05f);
        Assert.Equal(new[] { "+10", "10", "20" }, Shown().Select(t => t.text.text).OrderBy(s => s));
        Scene.Frames(0.6f);
        // After 0.6 s one text remains, showing the second perfect sprite; a second later none
        // remain and the combo-plus label is fully transparent.
        Assert.Equal(scene.combo.perfectSprites[1], Shown().Single().img.sprite);
        Scene.Frames(1f);
        Assert.Empty(Shown());
        Assert.Equal(0f, scene.combo.comboPlus.color.a);
    }

    [Fact]
    public void HudFollowsScoreBarsAndProgress()
    {
        Scene scene = Load();
        scene.Int("scoreValue").prop.Value = 40;
        Scene.Frames(0.1f);
        Assert.Equal("40", scene.hud.scoreText.text);

        var intBar = scene.Make<IntBarUI>("IntBar");
        var floatBar = scene.Make<FloatBarUI>("FloatBar");
        floatBar.barValue = scene.Asset<FloatValue>("playerAddSpeedValue");
        var glass = scene.Make<GlassProgress>("Glass");
        var crystal = scene.Make<CrystalProgress>("Crystal");
        crystal.fullColor = new Color(1, 0, 0);
        foreach (MonoBehaviour hud in new MonoBehaviour[] { intBar, floatBar, glass, crystal }) hud.gameObject.SetActive(true);
        var disposable = new CompositeDisposable();
        intBar.Init(disposable);
        floatBar.Init(4f, disposable);
        floatBar.barValue.prop.Value = 3f;
        scene.Int("platformNumValue").prop.Value = 10;
        crystal.OnFull();
        Scene.Frames(0.6f);
        // At a score of 40, the width is 128 × 40. The float bar at 3 of a maximum of 4 fills
        // 0.75, and 10 platforms fill the glass to 0.5.
        Assert.Equal((128f * 40, 0.75f, 0.5f), (intBar.hpBar.sizeDelta.x, floatBar.hpBar.fillAmount, glass.progress.fillAmount));
        // OnFull lights the crystal and tints it red; OnNormal undoes both.
        Assert.Equal((true, 1f), (crystal.fulllight.gameObject.activeSelf, crystal.progressImg.color.r));
        crystal.OnNormal();
        Scene.Frames(0.6f);
        Assert.Equal((false, 0f), (crystal.fulllight.gameObject.activeSelf, crystal.progressImg.color.r));
        // Disposing the composite ends the bar subscriptions, so a later score of 2 leaves the
        // width at 40 points.
        disposable.Dispose();
        scene.Int("scoreValue").prop.Value = 2;
        Scene.Frames(0.1f);
        Assert.Equal(128f * 40, intBar.hpBar.sizeDelta.x);
    }
}
