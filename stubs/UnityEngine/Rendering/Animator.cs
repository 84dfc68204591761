// Stand-in for UnityEngine.Animator (no controller runs: it keeps the parameters, layer weights and the state each layer was told to play).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        // Runtime state: a copy starts with none of it.
        [NonSerialized] Dictionary<string, object> m_Parameters;
        [NonSerialized] Dictionary<int, float> m_LayerWeights;
        [NonSerialized] Dictionary<int, string> m_States;

        Dictionary<string, object> parameters { get { return m_Parameters ?? (m_Parameters = new Dictionary<string, object>()); } }

        public bool isInitialized { get { return enabled && gameObject.activeInHierarchy; } }

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        // Without transitions to consume it, a trigger stays set.
        public void SetTrigger(string name) { parameters[name] = true; }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            (m_LayerWeights ?? (m_LayerWeights = new Dictionary<int, float>()))[layerIndex] = weight;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            (m_States ?? (m_States = new Dictionary<int, string>()))[layer] = stateName;
        }
    }
}
