// Stand-in for the Unity engine's analytics service (UnityEngine.Analytics.Analytics); not the engine. Events are logged.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        /// <summary>Logs "Analytics: &lt;name&gt; key=value ..." (keys in the dictionary's order).</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            string args = eventData == null ? "" : string.Concat(eventData.Select(kv => " " + kv.Key + "=" + System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            Debug.Log("Analytics: " + customEventName + args);
            return AnalyticsResult.Ok;
        }
    }
}
