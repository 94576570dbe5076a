// Stand-in for UnityEngine.Time (Unity engine): a frame is 1/30 s of unscaled time; fixed steps of
// fixedDeltaTime follow the scaled time.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 30f;
        static float m_Time, m_DeltaTime, m_UnscaledTime, m_UnscaledDeltaTime, m_FixedTime, m_LevelLoadTime;
        static float m_TimeScale = 1f;

        public static float time { get { return EngineLoop.inFixedStep ? m_FixedTime : m_Time; } }
        public static float deltaTime { get { return EngineLoop.inFixedStep ? fixedDeltaTime : m_DeltaTime; } }
        /// <summary>
        /// Unlike Unity, which smooths deltaTime over recent frames, this returns the last frame's
        /// scaled delta unchanged.
        /// </summary>
        public static float smoothDeltaTime { get { return m_DeltaTime; } }
        public static float unscaledTime { get { return m_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return m_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return m_UnscaledTime; } }
        public static float fixedTime { get { return m_FixedTime; } }
        public static float fixedUnscaledTime { get { return m_UnscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeSinceLevelLoad { get { return m_Time - m_LevelLoadTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return m_TimeScale; }
            set { m_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            // Each frame advances exactly FrameLength of unscaled time, where Unity measures the
            // real time between frames.
            m_UnscaledDeltaTime = FrameLength;
            m_UnscaledTime += FrameLength;
            m_DeltaTime = FrameLength * m_TimeScale;
            m_Time += m_DeltaTime;
        }

        /// <summary>Advances fixed time by one step if the game time has reached it.</summary>
        internal static bool NextFixedStep()
        {
            if (m_FixedTime + fixedDeltaTime > m_Time + 1e-5f) return false;
            m_FixedTime += fixedDeltaTime;
            return true;
        }

        internal static void LevelLoaded() { m_LevelLoadTime = m_Time; }
    }
}
