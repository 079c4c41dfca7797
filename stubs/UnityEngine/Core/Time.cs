// Stand-in for the Unity engine: Time, driven by EngineLoop.Tick.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static double timeValue;
        static double unscaledValue;
        static double levelLoadTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Returns deltaTime unsmoothed, unlike Unity, which smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float time { get { return (float)timeValue; } }
        public static float unscaledTime { get { return (float)unscaledValue; } }
        /// <summary>
        /// Sums the ticked frame times rather than reading a real clock as Unity does.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledValue; } }
        public static float timeSinceLevelLoad { get { return (float)(timeValue - levelLoadTime); } }
        /// <summary>
        /// Equals time here, whereas in Unity it advances in fixedDeltaTime steps.
        /// </summary>
        public static float fixedTime { get { return (float)timeValue; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static double timeDouble { get { return timeValue; } }

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = (dt > maximumDeltaTime ? maximumDeltaTime : dt) * scale;
            timeValue += deltaTime;
            unscaledValue += dt;
        }

        internal static void SceneLoaded() { levelLoadTime = timeValue; }

        internal static void Reset()
        {
            scale = 1f;
            timeValue = 0;
            unscaledValue = 0;
            levelLoadTime = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
