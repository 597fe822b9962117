// Stand-in for the Unity engine's Time: read from the stand-in's virtual clock, which only EngineHost.Step moves.
namespace UnityEngine
{
    public static class Time
    {
        private static double scaledTime;
        private static double unscaledTime;

        public static float time => (float)scaledTime;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup => (float)unscaledTime;

        public static int frameCount { get; private set; }

        internal static double Exact => scaledTime;

        internal static double ExactRealtime => unscaledTime;

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            // No cap applies here, whereas the engine limits deltaTime to Time.maximumDeltaTime
            // after a long frame.
            deltaTime = frameTime * timeScale;
            unscaledTime += frameTime;
            scaledTime += deltaTime;
        }

        internal static void Reset()
        {
            scaledTime = 0;
            unscaledTime = 0;
            deltaTime = 0;
            unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
