// Stand-in for Unity Analytics: no service. Each custom event is recorded in Analytics.Events and
// written to the console.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Host: every event sent, in order. Cleared by Host.Reset.</summary>
        public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add((customEventName, eventData));
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
            System.Console.WriteLine("[Analytics] " + customEventName + " {" + data + "}");
        }

        internal static void HostReset() { Events.Clear(); }
    }
}
