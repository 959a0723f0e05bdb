// Stand-in for UnityEngine (engine, not rebuilt): Time, Debug, Application, Screen, Input, PlayerPrefs, Resources, enums and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_Time += deltaTime;
            s_Unscaled += dt;
            frameCount++;
        }
        internal static void Reset() { s_Time = s_Unscaled = 0; deltaTime = unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public static class Application
    {
        internal static readonly List<string> openedUrls = new List<string>();
        internal static bool quitRequested;
        /// <summary>
        /// Only prints and records the URL, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); openedUrls.Add(url); }
        /// <summary>
        /// Only sets a flag for the host, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        /// <summary>
        /// The fullscreen argument is ignored here, unlike Unity, which also switches fullscreen
        /// mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Input
    {
        static readonly HashSet<string> s_Buttons = new HashSet<string>(), s_ButtonsDown = new HashSet<string>(), s_ButtonsUp = new HashSet<string>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// A button name never set gives false in this stub, unlike Unity, which throws an
        /// ArgumentException for a button not defined in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return s_ButtonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return s_ButtonsUp.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        /// <summary>
        /// The host's value comes back as is, with no smoothing, and an axis never set gives 0;
        /// Unity smooths keyboard and joystick axes by the Input Manager's gravity and sensitivity,
        /// and throws for an axis that is not defined.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }

        internal static void SetButton(string name, bool held)
        {
            if (held ? s_Buttons.Add(name) : s_Buttons.Remove(name)) (held ? s_ButtonsDown : s_ButtonsUp).Add(name);
        }
        internal static void SetKey(KeyCode key, bool held)
        {
            if (!held) s_Keys.Remove(key);
            else if (s_Keys.Add(key)) s_KeysDown.Add(key);
        }
        internal static void SetAxis(string name, float value) { s_Axes[name] = value; }
        internal static void EndFrame() { s_ButtonsDown.Clear(); s_ButtonsUp.Clear(); s_KeysDown.Clear(); }
        internal static void Reset() { EndFrame(); s_Buttons.Clear(); s_Keys.Clear(); s_Axes.Clear(); mousePosition = Vector3.zero; }
    }

    // A key store kept in one file (PlayerPrefs.txt in the folder the host sets); every change is written through.
    public static class PlayerPrefs
    {
        internal static string folder = Path.Combine(Path.GetTempPath(), "standin-prefs");
        static Dictionary<string, object> s_Data;
        static readonly object s_Lock = new object();
        static string FilePath { get { return Path.Combine(folder, "PlayerPrefs.txt"); } }

        internal static void Drop() { lock (s_Lock) s_Data = null; }
        static Dictionary<string, object> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        string v = Uri.UnescapeDataString(p[2]);
                        s_Data[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return s_Data;
            }
        }
        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock) { object v; return Data.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        }
        static void Set(string key, object value) { lock (s_Lock) { Data[key] = value; Save(); } }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { lock (s_Lock) return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_Lock) { Data.Remove(key); Save(); } }
        public static void DeleteAll() { lock (s_Lock) { Data.Clear(); Save(); } }
        public static void Save()
        {
            lock (s_Lock)
            {
                Directory.CreateDirectory(folder);
                File.WriteAllLines(FilePath, Data.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is int ? "i" : "s") + "\t"
                    + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
            }
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] data) { bytes = data; }
        public byte[] bytes { get; private set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    // Objects the host registered under a path, else a text file from the Resources folder next to the program.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly string[] s_Extensions = { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml" };
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            if (registered.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o)) return o;
            // Only host-registered objects and text files load; Unity also loads textures, prefabs
            // and other assets of the requested type from any Resources folder.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string file = s_Extensions.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
            if (file == null) return null;
            registered[path] = o = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    public enum ForceMode { Impulse = 1 }

    // Unity's numbers: the chosen language is saved by number.
    public enum SystemLanguage { English = 10, Spanish = 34 }

    public enum KeyCode
    {
        Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
