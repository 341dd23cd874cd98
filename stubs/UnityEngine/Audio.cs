// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip, AudioListener): state only, no sound output.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int m_Samples = 44100;
        int m_Frequency = 44100;
        int m_Channels = 1;

        // A placeholder clip (as Resources makes for a blank file) is one second long.
        public AudioClip() { }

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
        public float spatialBlend;

        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Start;
        [NonSerialized] bool m_Paused;
        [NonSerialized] float m_OneShotEnd;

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

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (!Active || clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_Start = Time.time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = 0f;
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
