// Stand-in for UnityEngine.AudioClip and AudioSource (silent: they keep what is playing and for how long, in real time).
using System;

namespace UnityEngine
{
    /// <summary>
    /// AudioClip.Create in this stub keeps only the name, sample count and frequency, and ignores
    /// channels and stream, which Unity uses for the clip's sample data and for streaming.
    /// </summary>
    public sealed class AudioClip : Object
    {
        int m_Samples, m_Frequency;

        AudioClip() { }

        public float length { get { return m_Frequency > 0 ? m_Samples / (float)m_Frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f;
        bool m_Mute, m_Loop;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_PlayStart, m_OneShotEnd = float.MinValue;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        // Muted sources still play; a stopped, disabled or inactive source does not.
        public bool isPlaying
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                float now = Time.unscaledTime;
                if (now < m_OneShotEnd) return true;
                return m_Playing && m_Clip != null && (m_Loop || now - m_PlayStart < m_Clip.length);
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_PlayStart = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = float.MinValue;
        }

        /// <summary>
        /// This stub ignores volumeScale, by which Unity scales the one-shot's volume; it only
        /// extends the time during which isPlaying reports true.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.unscaledTime + clip.length);
        }
    }
}
