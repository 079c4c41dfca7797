// The start: does Unity's part and no more. It starts the stand-in of the game's web servers on this machine (stubs/
// WebServer, once per process), opens the first scene (EmptyScene, the permission gate), runs the
// frame loop, builds each scene that the game's own code loads, prints the game's log and the scenes reached, and
// stops by itself after a number of frames (first argument, default 600 at 30 frames a second) or when the game quits.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static readonly List<string> ScenesReached = new List<string>();

    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        Run(frames);
        Console.WriteLine("Scenes reached: " + string.Join(" -> ", ScenesReached));
        return 0;
    }

    /// <summary>Starts the game at its first scene and runs the given number of frames.</summary>
    public static void Run(int frames)
    {
        ScenesReached.Clear();
        WebServer.Start();
        Resources.PrefabBuilder = Scenes.BuildPrefab;
        EngineLoop.SceneBuilder = name =>
        {
            ScenesReached.Add(name);
            Console.WriteLine("[host] scene " + name);
            Scenes.Build(name);
        };
        SceneManager.LoadScene(Scenes.First);
        for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
        {
            EngineLoop.Tick(1f / 30f);
        }
        if (!EngineLoop.QuitRequested)
        {
            Application.Quit();
        }
    }
}
