// Stand-in for UnityEngine.Time: the clock of the stand-in's frame loop (EngineHost), one fixed step per frame.
namespace UnityEngine
{
    public class Time
    {
        private static float s_TimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * s_TimeScale;
            time += deltaTime;
            // Here this is the sum of the fixed steps, not the wall-clock time that Unity reports.
            realtimeSinceStartup += step;
            frameCount++;
        }
    }
}
