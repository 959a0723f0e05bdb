// Stand-in for UnityEngine.SceneManagement (engine, not rebuilt): scenes are built by the builders the host registered.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        static Scene s_Active = new Scene { name = "" };
        static string s_Pending;
        static AsyncOperation s_Operation;
        // A load started with LoadSceneAsync takes this long (unscaled) to reach 0.9, as a real load takes time.
        const float k_AsyncLoadSeconds = 3f;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(string sceneName) { s_Pending = sceneName; s_Operation = null; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            s_Pending = sceneName;
            return s_Operation = new AsyncOperation();
        }

        // End of frame: the pending load (once its activation is allowed) unloads every root object not kept, then builds the scene.
        internal static void Apply()
        {
            if (s_Operation != null) s_Operation.progress = Mathf.Min(0.9f, s_Operation.progress + 0.9f * Time.unscaledDeltaTime / k_AsyncLoadSeconds);
            if (s_Pending == null || (s_Operation != null && (s_Operation.progress < 0.9f || !s_Operation.allowSceneActivation))) return;
            string name = s_Pending;
            AsyncOperation op = s_Operation;
            s_Pending = null;
            s_Operation = null;
            foreach (var g in GameObject.all.ToList())
                if (!g.destroyed && g.transform.m_Parent == null && !g.keep && !g.asset) Engine.DestroyNow(g);
            int index = builders.FindIndex(b => b.Key == name);
            s_Active = new Scene { name = name };
            if (index >= 0) Engine.Build(builders[index].Value);
            if (op != null) op.Complete();
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            builders.Clear();
            s_Pending = null;
            s_Operation = null;
            s_Active = new Scene { name = "" };
            sceneLoaded = null;
        }
    }
}
