// Stand-in for UnityEngine.ParticleSystem (nothing is drawn: it keeps whether it plays and the particles emitted, alive for 5 s).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        const float Lifetime = 5f;
        [NonSerialized] List<float> m_Emitted;
        [NonSerialized] bool m_Playing;

        public int particleCount
        {
            get
            {
                if (m_Emitted == null) return 0;
                m_Emitted.RemoveAll(t => Time.time - t >= Lifetime);
                return m_Emitted.Count;
            }
        }

        // No emission over time: only Emit makes particles.
        public void Play() { m_Playing = true; }

        public void Emit(int count)
        {
            if (m_Emitted == null) m_Emitted = new List<float>();
            for (int i = 0; i < count; i++) m_Emitted.Add(Time.time);
        }
    }
}
