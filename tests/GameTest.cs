using System;
using System.IO;
using TapticPlugin;
using Together;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new engine world with its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected GameTest()
    {
        PlayerLoop.Reset();
        TGSDK.Reset();
        Tenjin.Instance.Transactions.Clear();
        TapticManager.Impacts.Clear();
        Application.persistentDataPath = folder;
    }

    public void Dispose()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    /// <summary>The main scene, loaded and run until its ads are ready.</summary>
    protected static Scene Load()
    {
        Scene scene = Scene.Load();
        Scene.Frames(0.5f);
        return scene;
    }

    /// <summary>Loads the scene again, as the next start of the game does.</summary>
    protected static Scene Reload()
    {
        PlayerLoop.Reset();
        return Load();
    }
}
