// Stand-in for UnityEngine.Events: UnityAction and UnityEvent with AddListener/RemoveAllListeners/Invoke.
// Calls wired in the inspector (UnityEditor.Events.UnityEventTools) are kept apart from the listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>The first m_persistentCalls entries are the inspector's calls, which RemoveAllListeners leaves.
    /// All are called in that order, over a copy (a listener may add or remove listeners).
    /// Instantiate copies them and points those aimed at the cloned hierarchy to the clones.</summary>
    [Serializable]
    public class UnityEvent
    {
        internal readonly List<UnityAction> m_listeners = new List<UnityAction>();
        internal int m_persistentCalls;
        public void AddListener(UnityAction call) => m_listeners.Add(call);
        public void RemoveAllListeners() => m_listeners.RemoveRange(m_persistentCalls, m_listeners.Count - m_persistentCalls);
        public void Invoke() { foreach (UnityAction a in m_listeners.ToArray()) a(); }
    }
}
