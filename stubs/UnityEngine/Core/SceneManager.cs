// Stand-in for the Unity engine: UnityEngine.SceneManagement (loads run on the next EngineLoop.Tick).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal string sceneName;
        internal int index;
        internal bool loaded;

        public string name { get { return sceneName ?? ""; } }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return loaded; } }
        public bool IsValid() { return sceneName != null; }
    }

    public static class SceneManager
    {
        static readonly List<string> known = new List<string>();
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Counts only the active scene, so this is 0 or 1, whereas Unity counts every loaded
        /// scene, additive ones included.
        /// </summary>
        public static int sceneCount { get { return active.sceneName == null ? 0 : 1; } }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.RequestSceneLoad(sceneName, mode, null); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.RequestSceneLoad(sceneName, mode, op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }

        static string NameOf(int index)
        {
            return index >= 0 && index < known.Count ? known[index] : index.ToString();
        }

        internal static Scene SetLoaded(string name, LoadSceneMode mode)
        {
            if (!known.Contains(name)) known.Add(name);
            Scene s = new Scene();
            s.sceneName = name;
            // Here the build index is the order in which a name was first loaded, not its place in
            // Unity's build settings.
            s.index = known.IndexOf(name);
            s.loaded = true;
            if (mode == LoadSceneMode.Single || active.sceneName == null) active = s;
            return s;
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null) return;
            try
            {
                sceneLoaded(scene, mode);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset()
        {
            active = new Scene();
            sceneLoaded = null;
        }
    }
}
