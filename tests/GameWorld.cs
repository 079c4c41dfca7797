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

    /// <summary>Starts the game to the menu, with the menu screen's own children that its click handler looks at.</summary>
    public static MainMenu ReachTheMenu()
    {
        Program.Run(300);
        MainMenu mainMenu = UnityEngine.Object.FindObjectOfType<MainMenu>();
        if (GlobalHelper.FindChildGameObject(mainMenu.transform, "MyTeamInfoPopup") == null) Stadium.Child(mainMenu.gameObject, "MyTeamInfoPopup").SetActive(false);
        if (GlobalHelper.FindChildGameObject(mainMenu.transform, "StoreInfoPopup") == null) Stadium.Child(mainMenu.gameObject, "StoreInfoPopup").SetActive(false);
        if (mainMenu.GetComponent<ScrollCheck>() == null) mainMenu.gameObject.AddComponent<ScrollCheck>();
        return mainMenu;
    }

    /// <summary>A screen of the manager, hidden as a scene holds the screens it does not show yet.</summary>
    public static T Screen<T>(GameObject manager, string name, Privador.UI.UIEnums.UIScreenID id) where T : Privador.UI.UIScreen
    {
        GameObject go = Stadium.Child(manager, name);
        go.SetActive(false);
        T screen = go.AddComponent<T>();
        screen.screenID = id;
        return screen;
    }

    public static T Add<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
