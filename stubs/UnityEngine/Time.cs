// Stand-in for Unity's Time (UnityEngine): simulated clocks that only the player loop advances.
namespace UnityEngine
{
    public static class Time
    {
        internal const float MaximumDeltaTime = 1f / 3f;

        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_UnscaledTime;
        internal static float s_UnscaledDeltaTime;
        internal static double s_Realtime;
        internal static float s_FixedTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        internal static int s_FrameCount;
        /// <summary>While FixedUpdate runs, time and deltaTime report the fixed clock, as in Unity.</summary>
        internal static bool s_InFixedStep;

        public static float time { get { return s_InFixedStep ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// Advances only by the frame deltas passed to BeginFrame, so it stays fixed within a
        /// frame, unlike Unity, which reads the real clock at each call.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Mathf.Max(value, 0.0001f); }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                // Only negative values are rejected here; Unity also rejects values above 100, as
                // the message says.
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                    return;
                }
                s_TimeScale = value;
            }
        }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_FixedTime = 0f;
            s_Realtime = 0.0;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }

        /// <summary>Starts a frame that took unscaledDelta seconds of real time.</summary>
        internal static void BeginFrame(float unscaledDelta)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = unscaledDelta;
            s_UnscaledTime += unscaledDelta;
            s_Realtime += unscaledDelta;
            s_DeltaTime = Mathf.Min(unscaledDelta, MaximumDeltaTime) * s_TimeScale;
            s_Time += s_DeltaTime;
        }
    }
}
