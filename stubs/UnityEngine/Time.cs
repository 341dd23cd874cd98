// Stand-in for the Unity engine (UnityEngine.Time): frame clock stepped by StandIn.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static float m_deltaTime, m_unscaledDeltaTime, m_time, m_unscaledTime, m_realtime, m_fixedTime;
        internal static int m_frameCount;
        internal static bool inFixedUpdate;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return inFixedUpdate ? m_fixedTime : m_time; } }
        public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : m_deltaTime; } }
        public static float unscaledDeltaTime { get { return m_unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return m_realtime; } }
        public static int frameCount { get { return m_frameCount; } }

        internal static void Advance(float dt)
        {
            m_frameCount++;
            m_unscaledDeltaTime = dt;
            // deltaTime is not capped here, while Unity limits it to Time.maximumDeltaTime.
            m_deltaTime = dt * timeScale;
            m_time += m_deltaTime;
            m_unscaledTime += dt;
            m_realtime += dt;
        }

        internal static void Reset()
        {
            m_deltaTime = m_unscaledDeltaTime = m_time = m_unscaledTime = m_realtime = m_fixedTime = 0f;
            m_frameCount = 0;
            inFixedUpdate = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
