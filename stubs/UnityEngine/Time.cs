// Stand-in for Unity's Time: frame clock advanced by Host.Frame().
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static float s_delta, s_unscaled, s_time, s_unscaledTime;
        internal static float s_fixedTime;
        internal static bool s_inFixed;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float deltaTime => s_inFixed ? fixedDeltaTime : s_delta;
        public static float unscaledDeltaTime => s_unscaled;
        /// <summary>
        /// Returns the raw scaled frame delta with no smoothing, unlike Unity, whose
        /// smoothDeltaTime is a smoothed average over recent frames.
        /// </summary>
        public static float smoothDeltaTime => s_delta;
        public static float time => s_inFixed ? s_fixedTime : s_time;
        public static float unscaledTime => s_unscaledTime;
        public static float fixedTime => s_fixedTime;
        public static float timeSinceLevelLoad => s_time;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)s_clock.Elapsed.TotalSeconds;

        internal static void BeginFrame(float dt)
        {
            if (frameCount > 0)
            {
                s_unscaled = dt;
                // maximumDeltaTime is never applied here, while Unity caps deltaTime at that
                // value.
                s_delta = dt * timeScale;
                s_time += s_delta;
                s_unscaledTime += dt;
            }
            else s_delta = s_unscaled = dt;
            frameCount++;
        }

        internal static void Reset()
        {
            s_delta = s_unscaled = s_time = s_unscaledTime = s_fixedTime = 0f;
            s_inFixed = false;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
