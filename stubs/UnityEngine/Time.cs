// Stand-in for UnityEngine.Time (Unity engine): fixed 1/60 s frames, scaled and unscaled clocks.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;

        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static double s_LevelLoadTime;
        internal static float s_DeltaTime;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = FrameStep;
        internal static bool s_InFixedStep;

        internal static void Reset()
        {
            s_Time = 0; s_UnscaledTime = 0; s_FixedTime = 0; s_LevelLoadTime = 0;
            s_DeltaTime = 0f; s_TimeScale = 1f; s_FixedDeltaTime = FrameStep; s_InFixedStep = false;
            maximumDeltaTime = 1f / 3f;
            captureFramerate = 0;
        }

        // Called at the start of each frame.
        internal static void Advance()
        {
            s_DeltaTime = FrameStep * s_TimeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += FrameStep;
        }

        public static float time { get { return s_InFixedStep ? (float)s_FixedTime : (float)s_Time; } }
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.CurrentFrame > 0 ? FrameStep : 0f; } }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value > 0f ? value : FrameStep; } }
        public static float fixedUnscaledDeltaTime { get { return s_FixedDeltaTime; } }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }
        public static int frameCount { get { return Engine.CurrentFrame; } }
        public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
        public static int captureFramerate { get; set; }
    }
}
