// Stand-in for Firebase Analytics (Firebase Unity SDK, not rebuilt): each event is recorded and printed, nothing is sent.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        // Each event as "name" or "name parameter=value".
        public static readonly List<string> events = new List<string>();

        public static void LogEvent(string name) { Record(name); }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue);
        }

        private static void Record(string entry)
        {
            lock (events) events.Add(entry);
            System.Console.WriteLine("[Analytics] " + entry);
        }
    }
}
