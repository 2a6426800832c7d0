// Stand-in for UnityEngine.Time: read from EngineLoop's simulated clock, never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeExact;
        internal static int frameNumber;
        internal static double realtime;
        private static float scale = 1f;
        private static float delta;
        private static float unscaledDelta;

        public static float time
        {
            get { return (float)timeExact; }
        }

        public static float deltaTime
        {
            get { return delta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        // Unscaled frame time plus the time spent in the background (EngineLoop.Pause): the clock a
        // server-time sync measures elapsed time with.
        public static float realtimeSinceStartup
        {
            get { return (float)realtime; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float step)
        {
            frameNumber++;
            unscaledDelta = step;
            realtime += step;
            delta = step * scale;
            timeExact += delta;
        }

        internal static void Reset()
        {
            timeExact = 0;
            realtime = 0;
            frameNumber = 0;
            scale = 1f;
            delta = 0f;
            unscaledDelta = 0f;
        }
    }
}
