// Stand-in for UnityEngine.Time (Unity engine, not available here): scaled and unscaled time advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)s_time;
        public static float unscaledTime => (float)s_unscaledTime;
        internal static int frameCount;

        /// <summary>
        /// Time moves only when this is called, and deltaTime is never clamped the way Unity clamps
        /// it to maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_time += deltaTime;
            s_unscaledTime += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
