// Stand-in for UnityEngine.Events: UnityAction and UnityEvent with AddListener/RemoveAllListeners/Invoke.
// Calls wired in the inspector are added as listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners are called in the order added, over a copy (a listener may add or remove listeners).
    /// Instantiate copies them and points those aimed at the cloned hierarchy to the clones.</summary>
    [Serializable]
    public class UnityEvent
    {
        internal readonly List<UnityAction> m_listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_listeners.Add(call);
        public void RemoveAllListeners() => m_listeners.Clear();
        public void Invoke() { foreach (UnityAction a in m_listeners.ToArray()) a(); }
    }
}
