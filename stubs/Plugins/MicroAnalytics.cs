// Stand-in for the MicroAnalytics plugin: LogEvent keeps each event and prints it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace SelbeDor.MicroAnalytics
{
    public static class MicroAnalytics
    {
        private static readonly List<string> loggedEvents = new List<string>();

        // Every event logged since the start, in order.
        public static ReadOnlyCollection<string> LoggedEvents
        {
            get { return loggedEvents.AsReadOnly(); }
        }

        public static void LogEvent(string category, string name, string action)
        {
            Log(category, name, action, null, null);
        }

        public static void LogEvent(string category, string name, string action, Dictionary<string, object> metrics)
        {
            Log(category, name, action, null, metrics);
        }

        public static void LogEvent(string category, string name, string action, double value)
        {
            Log(category, name, action, value, metrics: null);
        }

        public static void LogEvent(string category, string name, string action, double value, Dictionary<string, object> metrics)
        {
            Log(category, name, action, value, metrics);
        }

        private static void Log(string category, string name, string action, double? value, Dictionary<string, object> metrics)
        {
            string text = category + " | " + name + " | " + action;
            if (value.HasValue)
            {
                text += " | value=" + value.Value.ToString(CultureInfo.InvariantCulture);
            }
            if (metrics != null)
            {
                text += " | " + string.Join(", ", metrics.Select(m => m.Key + "=" + m.Value));
            }
            loggedEvents.Add(text);
            Debug.Log("MicroAnalytics: " + text);
        }
    }
}
