// Stand-in for Firebase Remote Config (Firebase Unity SDK, not rebuilt): holds the defaults; a fetch completes with no new values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, object> s_defaults = new Dictionary<string, object>();

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            lock (s_defaults)
            {
                s_defaults.Clear();
                foreach (KeyValuePair<string, object> pair in defaults) s_defaults[pair.Key] = pair.Value;
            }
        }

        // Completes with nothing new at the start of the next frame (an answer comes after the call); continuations run on the pool.
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Task.Run(() => UnityEngine.Engine.Post(() => done.SetResult(true)));
            return done.Task;
        }

        // Nothing was fetched, so there is nothing to activate.
        public static bool ActivateFetched() { return false; }

        public static ConfigValue GetValue(string key)
        {
            object value;
            lock (s_defaults) s_defaults.TryGetValue(key, out value);
            return new ConfigValue(value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        internal static void Reset() { lock (s_defaults) s_defaults.Clear(); }
    }

    // Values are held as strings, as the service sends them; the typed getters convert (a missing key is "").
    public struct ConfigValue
    {
        private readonly string m_value;

        internal ConfigValue(string value) { m_value = value; }

        public string StringValue { get { return m_value ?? ""; } }
        public long LongValue { get { return StringValue == "" ? 0L : long.Parse(StringValue, CultureInfo.InvariantCulture); } }
        public double DoubleValue { get { return StringValue == "" ? 0.0 : double.Parse(StringValue, CultureInfo.InvariantCulture); } }

        public bool BooleanValue
        {
            get
            {
                switch (StringValue.ToLowerInvariant())
                {
                    case "1": case "true": case "t": case "yes": case "y": case "on": return true;
                    case "": case "0": case "false": case "f": case "no": case "n": case "off": return false;
                    default: throw new FormatException("Not a boolean: " + StringValue);
                }
            }
        }
    }
}
