// Stand-in for UnityEngine.Time (engine stand-in): frame time advanced by the host one fixed step at a time.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get { return EngineHost.FixedStep; } set { EngineHost.FixedStep = value; } }
        static float levelLoadTime;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
            // Advances with the fixed step, not by the wall clock Unity measures, so it always
            // equals unscaled time here.
            realtimeSinceStartup += step;
            frameCount++;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }
    }
}
