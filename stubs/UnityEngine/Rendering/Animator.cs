// Stand-in for UnityEngine.Animator (no controller runs: it keeps parameters, layer weights and the state each layer was told to play).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        // Runtime state: a copy starts with none of it.
        [NonSerialized] Dictionary<string, float> m_Floats;
        [NonSerialized] Dictionary<string, bool> m_Bools;
        [NonSerialized] Dictionary<int, float> m_LayerWeights;
        [NonSerialized] Dictionary<int, KeyValuePair<string, float>> m_States;

        Dictionary<string, float> floats { get { return m_Floats ?? (m_Floats = new Dictionary<string, float>()); } }
        Dictionary<string, bool> bools { get { return m_Bools ?? (m_Bools = new Dictionary<string, bool>()); } }

        public bool isInitialized { get { return enabled && gameObject.activeInHierarchy; } }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        // Without transitions to consume it, a trigger stays set.
        public void SetTrigger(string name) { bools[name] = true; }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            (m_LayerWeights ?? (m_LayerWeights = new Dictionary<int, float>()))[layerIndex] = weight;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            (m_States ?? (m_States = new Dictionary<int, KeyValuePair<string, float>>()))[layer] =
                new KeyValuePair<string, float>(stateName, normalizedTime);
        }
    }
}
