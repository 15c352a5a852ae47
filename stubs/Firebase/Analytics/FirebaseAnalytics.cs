// Stand-in for Firebase Analytics: writes each logged event to the host's log.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";
        public const string EventLevelStart = "level_start";
        public const string EventLevelEnd = "level_end";
        public const string EventViewItemList = "view_item_list";
        public const string EventEcommercePurchase = "ecommerce_purchase";

        /// <summary>
        /// This only writes the event to the host log; Firebase Analytics records it.
        /// </summary>
        public static void LogEvent(string name)
        {
            Host.Write("analytics: " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Host.Write("analytics: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
