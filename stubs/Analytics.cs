// Stand-in for the engine's (Unity) analytics service: prints each custom event.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>
        /// Prints the event name and its values.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string values = eventData == null ? "" : string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value));
            Console.WriteLine("[analytics] " + customEventName + (values.Length > 0 ? " " + values : ""));
            return AnalyticsResult.Ok;
        }
    }
}
