/*
 * Helpers shared by the race and prototype tests. Start unloads the previous scene and builds a
 * new one. With a new save, it first points persistent data at a fresh temporary folder and writes
 * the saved stage. Race uses the same menu commands a player would to put a chosen male runner
 * into a race under a fixed random seed. Until advances frames until a condition holds, and Near
 * and Win are assertion shortcuts built on it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Starts the example's scene as the program does, and plays it.</summary>
public static class Play
{
    public const int WinSeed = 1, LoseSeed = 3;

    public static GameScene Start(int savedStage = 0, bool newSave = true)
    {
        Engine.UnloadScene();
        if (newSave)
        {
            // A new Guid folder for each start keeps one test's saved files away from the next
            // test. Passing newSave false keeps the last path and prefs, so that start reads what
            // was saved before.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString());
            PlayerPrefs.SetInt("Stage", savedStage);
        }

        return GameScene.Build();
    }

    /// <summary>Male runner number `runner`, selected and tapped to race.</summary>
    public static GameScene Race(int seed = WinSeed, int savedStage = 0, int runner = 0)
    {
        var scene = Start(savedStage);
        UnityEngine.Random.InitState(seed);
        scene.Run("male");
        // Each "right" press moves the selection one runner along, so runner 2 takes two presses
        // before the wait lets the preview settle.
        for (int i = 0; i < runner; i++) scene.Run("right");
        scene.Run("wait 1");
        scene.Run("select");
        scene.Run("race");
        return scene;
    }

    public static void Until(Func<bool> done, Action eachFrame = null, float seconds = 40)
    {
        for (int frames = 0; !done(); frames++)
        {
            // Elapsed time is the frame count times GameScene.FrameTime, so with the default 40
            // seconds the test fails if done is still false when frames*FrameTime reaches 40.
            Assert.True(frames * GameScene.FrameTime < seconds, "timed out");
            GameScene.Frames(1);
            eachFrame?.Invoke();
        }
    }

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) < within, $"expected {expected}, got {actual}");
    }

    public static void Win()
    {
        Until(() => UIManager.Instance.GameWinPanel.gameObject.activeSelf);
    }
}
