// Stand-in for the Unity engine (UnityEngine.ParticleSystem and its modules): state only, no simulation.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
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
        }

        bool m_EmissionEnabled = true;

        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] int m_ParticleCount;
        [NonSerialized] int m_EmittedTotal;
        [NonSerialized] float m_Time;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying { get { return m_Playing; } }
        public bool isPaused { get { return m_Paused; } }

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
            // This stub has no simulation, so particles counted here never expire and stay until
            // Clear; in the engine, emitted particles die when their lifetime ends.
            m_ParticleCount += count;
            m_EmittedTotal += count;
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
