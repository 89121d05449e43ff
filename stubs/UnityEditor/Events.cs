// Stand-in for UnityEditor.Events.UnityEventTools: the editor's way of wiring a call into a UnityEvent as
// the inspector does (a persistent call). The scene builders and tests wire inspector calls with it.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.m_listeners.Insert(unityEvent.m_persistentCalls++, call);
        }
    }
}
