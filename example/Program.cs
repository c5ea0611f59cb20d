/*
 * Drives the built scene through a fixed script: it sets objects and shared assets directly, taps
 * buttons by running their click events, and runs frames between steps so the game's components
 * can react before the next step reads or taps anything.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the main scene and taps through one session: a level, a lost run, the game-over screen
/// with its wheel, then the shop. The save carries over to the next run of this program.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.Load();
        Scene.Frames(1f);

        Debug.Log("== Start a level");
        scene.chapters.gameObject.SetActive(true);
        Scene.Frames(0.1f);
        Scene.Tap(scene.chapters.startBtn);
        Scene.Tap(scene.level.startBtn);
        Scene.Frames(0.5f);

        Debug.Log("== Score and hit a block");
        for (int platform = 0; platform < 4; platform++)
        {
            // Four steps of 10 leave the shared score at 40, with 0.2 s of frames after each step.
            scene.Int("scoreValue").prop.Value += 10;
            Scene.Frames(0.2f);
        }
        scene.Asset<FloatValue>("playerSpeedValue").prop.Value = 30f;
        // Puts the block where the ball is, so the next second of frames runs with the two
        // overlapping.
        scene.block.transform.position = scene.ball.transform.position;
        Scene.Frames(1f);

        Debug.Log("== Lose and decline the relive");
        scene.Asset<GameStatus>().gameState.Value = GameState.EndLosePause;
        Scene.Frames(0.5f);
        Scene.Tap(scene.relive.startOverBtn);

        Debug.Log("== Game over and the wheel");
        MenuGameOver over = scene.GameOver;
        // The prefab stays inactive, so this finds the copy that MainManager.EndRun makes.
        // TapPrompts then runs after each of the 1000 frames in 20 s (20 / 0.02).
        Scene.Frames(20f, () => Scene.TapPrompts(over));

        Debug.Log("== Shop: buy a car, then select the first one again");
        scene.makerList.gameObject.SetActive(true);
        Scene.Frames(0.1f);
        Scene.Tap(scene.makerList.homeBtn);
        scene.shop.gameObject.SetActive(true);
        Scene.Frames(0.5f);
        // Shop items are built in the order of the carCfgDic cars, so index 1 is car 1, the one
        // sold for 50 diamonds.
        Scene.Tap(scene.shop.items[1].itemButton);
        Scene.Frames(0.5f);
        Scene.Tap(scene.shopMsg.yesButton);
        Scene.Frames(0.5f);
        // Index 0 is the free car 0, which the default save already owns.
        Scene.Tap(scene.shop.items[0].itemButton);
        Scene.Frames(0.5f);

        DataStore data = DataStore.Instance;
        Debug.Log("Diamonds: " + data.diamond.Value);
        Debug.Log("Level: " + data.level.Value);
        Debug.Log("Owned cars: " + string.Join(", ", data.carDatas.Where(c => c.own).Select(c => c.id)));
        Debug.Log("Save file: " + Utility.SavedDataPath("Tunnel_DataStore_0"));
    }
}
