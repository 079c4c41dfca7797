// Stand-in for the Unity engine: Application (an Android device; data path from GAME_DATA_PATH).
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CricketGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Fixed at Android here, like the two flags below it; Unity reports the platform the
        /// player really runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0"; } }
        public static string identifier { get { return Environment.GetEnvironmentVariable("GAME_BUNDLE_ID") ?? "com.game.cricket"; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string lastOpenedURL { get; private set; }

        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }

        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

        /// <summary>
        /// Only records and logs the URL; Unity asks the system to open it.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit() { EngineLoop.Quit(); }
    }
}
