// Stand-in for the Unity engine (UnityEngine.ParticleSystem and its modules): state only, no simulation.
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
            }

            public float constant
            {
                get { return constantMax; }
                set { constantMin = value; constantMax = value; }
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // Modules are views on the system, as in the engine: writing through a copy changes the system.
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled
            {
                get { return ps.m_EmissionEnabled; }
                set { ps.m_EmissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime
            {
                get { return ps.m_Rate; }
                set { ps.m_Rate = value; }
            }

            public MinMaxCurve rate
            {
                get { return ps.m_Rate; }
                set { ps.m_Rate = value; }
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public float duration { get { return ps.duration; } set { ps.duration = value; } }
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
            public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value.constant; } }
            public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value.constant; } }
            public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value.constant; } }
            public Color startColor { get { return ps.startColor; } set { ps.startColor = value; } }
            public float simulationSpeed { get { return ps.playbackSpeed; } set { ps.playbackSpeed = value; } }
        }

        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public Color startColor = Color.white;
        public float playbackSpeed = 1f;
        bool m_EmissionEnabled = true;
        MinMaxCurve m_Rate = new MinMaxCurve(10f);

        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] int m_ParticleCount;
        [NonSerialized] int m_EmittedTotal;
        [NonSerialized] float m_Time;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(this); } }

        public float emissionRate
        {
            get { return m_Rate.constant; }
            set { m_Rate = new MinMaxCurve(value); }
        }

        public bool isPlaying { get { return m_Playing; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing && !m_Paused; } }
        public int particleCount { get { return m_ParticleCount; } }

        // Particles emitted by Emit(count) since the system was made (for the host and tests).
        public int emittedCount { get { return m_EmittedTotal; } }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            m_Playing = true;
            m_Paused = false;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            if (m_Playing || m_ParticleCount > 0) m_Paused = true;
            m_Playing = false;
            if (withChildren) ForChildren(p => p.Pause(false));
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            m_ParticleCount = 0;
            if (withChildren) ForChildren(p => p.Clear(false));
        }

        public void Emit(int count)
        {
            if (count <= 0) return;
            m_ParticleCount += count;
            m_EmittedTotal += count;
        }

        public void Simulate(float t) { Simulate(t, true, true); }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            m_Time = restart ? t : m_Time + t;
            m_Paused = true;
            m_Playing = false;
        }

        void ForChildren(Action<ParticleSystem> act)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                if (p != this) act(p);
            }
        }
    }
}
