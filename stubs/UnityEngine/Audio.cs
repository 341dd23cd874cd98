// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip, AudioListener): state only, no sound output.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioClip : Object
    {
        int m_Samples = 44100;
        int m_Frequency = 44100;
        int m_Channels = 1;

        // A placeholder clip (as Resources makes for a blank file) is one second long.
        public AudioClip() { }

        public int samples { get { return m_Samples; } }
        public int frequency { get { return m_Frequency; } }
        public int channels { get { return m_Channels; } }
        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.m_Samples = lengthSamples;
            c.m_Channels = channels;
            c.m_Frequency = frequency;
            return c;
        }
    }

    // Plays in scaled game time: isPlaying stays true for the clip's length after Play (a clip of
    // length 0 counts as 1 s), forever while looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float spatialBlend;
        public bool playOnAwake = true;
        public int priority = 128;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Start;
        [NonSerialized] bool m_Paused;
        [NonSerialized] float m_PausedAt;
        [NonSerialized] float m_OneShotEnd;
        [NonSerialized] AudioClip m_LastOneShot;

        static float Length(AudioClip c)
        {
            float l = c == null ? 0f : c.length;
            return l > 0f ? l : 1f;
        }

        bool Active { get { return enabled && gameObject.activeInHierarchy; } }

        public bool isPlaying
        {
            get
            {
                if (!Active)
                {
                    m_Playing = false;
                    m_OneShotEnd = 0f;
                    return false;
                }
                if (m_Paused) return false;
                if (Time.time < m_OneShotEnd) return true;
                if (!m_Playing || clip == null) return false;
                if (Time.time < m_Start) return false;          // delayed start not reached yet
                if (loop) return true;
                return Time.time < m_Start + Length(clip);
            }
        }

        // The clip last given to PlayOneShot (for the host and tests).
        public AudioClip lastOneShot { get { return m_LastOneShot; } }

        public float time
        {
            get
            {
                if (!m_Playing || clip == null) return 0f;
                float now = m_Paused ? m_PausedAt : Time.time;
                float e = Mathf.Max(0f, now - m_Start);
                return loop ? e % Length(clip) : Mathf.Min(e, Length(clip));
            }
            set
            {
                float now = m_Paused ? m_PausedAt : Time.time;
                m_Start = now - value;
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (!Active || clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_Start = Time.time + delay;
        }

        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }

        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (!Active || c == null) return;
            m_LastOneShot = c;
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + Length(c));
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = 0f;
        }

        public void Pause()
        {
            if (m_Paused) return;
            m_Paused = true;
            m_PausedAt = Time.time;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            float shift = Time.time - m_PausedAt;
            m_Start += shift;
            if (m_OneShotEnd > m_PausedAt) m_OneShotEnd += shift;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;

        internal static void ResetStatics()
        {
            volume = 1f;
            pause = false;
        }
    }
}
