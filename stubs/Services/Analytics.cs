// Stand-in for the analytics service: UnityEngine.Analytics.Analytics prints each custom event.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        /// Prints `[Analytics] name {k=v, ...}`.
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var kv = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            System.Console.WriteLine("[Analytics] " + customEventName + " {" + kv + "}");
            // Always Ok here; Unity's call can report other results, such as when analytics is
            // disabled.
            return AnalyticsResult.Ok;
        }
    }
}
