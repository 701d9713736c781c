// Stand-in for UnityEngine's Time (Unity engine): game time advanced by Engine's fixed frame step, so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime, s_FixedTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        public static float time => s_InFixedStep ? s_FixedTime : s_Time;
        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => s_UnscaledTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_FrameCount;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = s_FixedTime = 0f;
            s_FrameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        /// <summary>
        /// Time.deltaTime here is step times timeScale with no cap, unlike Unity, which clamps it
        /// to Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float step)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = step;
            s_UnscaledTime += step;
            s_DeltaTime = step * timeScale;
            s_Time += s_DeltaTime;
        }
    }
}
