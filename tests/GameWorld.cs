using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine stand-in holds one game world per process, as a device runs one app: each test starts it afresh, with
/// its own saved-data folder.
/// </summary>
public static class GameWorld
{
    public static string NewStart()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        EngineLoop.Reset();
        return dir;
    }

    /// <summary>Quits the app as a player would and starts it again on the same saved data.</summary>
    public static void Restart()
    {
        Application.Quit();
        EngineLoop.Reset();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Tick(1f / 30f);
        }
    }

    public static T Add<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
