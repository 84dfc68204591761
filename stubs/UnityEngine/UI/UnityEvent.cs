// Stands in for UnityEngine.Events (UnityAction, UnityEvent): runtime listeners only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners are not serialized: a copied event starts without them, as in Unity.
        [NonSerialized] List<UnityAction> calls;

        public void AddListener(UnityAction call)
        {
            if (calls == null) calls = new List<UnityAction>();
            calls.Add(call);
        }

        // Calls the listeners present when Invoke starts; a listener's exception is not swallowed.
        public void Invoke()
        {
            if (calls == null) return;
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}
