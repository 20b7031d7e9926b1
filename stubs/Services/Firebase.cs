// Stands in for Firebase Analytics: events are only logged.
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        private readonly string name;
        private readonly object value;

        public Parameter(string name, string value) { this.name = name; this.value = value; }
        public Parameter(string name, long value) { this.name = name; this.value = value; }

        public override string ToString() { return name + "=" + value; }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Event names are not checked here; Firebase Analytics drops events with invalid names.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            UnityEngine.Debug.Log("[firebase] event " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
        }
    }
}
