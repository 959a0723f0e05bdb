// Stand-in for UnityEngine (engine, not rebuilt): the player loop, messages, coroutines, Invoke, deferred Destroy, yield instructions.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double m_Until;
        public WaitForSecondsRealtime(float time) { m_Until = Time.s_Unscaled + time; }
        public override bool keepWaiting { get { return Time.s_Unscaled < m_Until; } }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        // Marks the operation done (call on the main thread, e.g. through Engine.Post).
        internal void Complete() { isDone = true; progress = 1f; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine parent;
        internal object wait;
        internal double since;
        internal int frame;
        internal bool done;
    }

    internal static class Engine
    {
        internal class Call { public MonoBehaviour target; public string method; public double at; }

        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<Exception> errors = new List<Exception>();
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static readonly List<Behaviour> s_Pending = new List<Behaviour>();
        static int s_Building;
        internal static int mainThread = Environment.CurrentManagedThreadId;

        // Runs an action on the main loop (at the start of the next frame when called from another thread).
        internal static void Post(Action a)
        {
            if (Environment.CurrentManagedThreadId == mainThread) a();
            else s_Posted.Enqueue(a);
        }

        internal static void Report(Exception e) { errors.Add(e); Debug.LogException(e); }

        // The most derived declaration of a message (private and inherited ones too), so an override runs once.
        static MethodInfo Find(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo m;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out m)) return m;
                for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
                s_Methods[key] = m;
            }
            return m;
        }

        internal static void Send(Object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            object r = null;
            try { r = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            var it = r as IEnumerator;
            if (it != null && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine(it);
        }

        // Objects built together (a scene, an Instantiate, a Host.Build) wake only once all of them exist.
        internal static void Build(Action build)
        {
            s_Building++;
            try { build(); }
            finally { s_Building--; }
            while (s_Building == 0 && s_Pending.Count > 0)
            {
                var l = s_Pending.ToList();
                s_Pending.Clear();
                foreach (var b in l) if (b.gameObject.activeInHierarchy) Wake(b);
            }
        }

        internal static void Added(Component c)
        {
            var b = c as Behaviour;
            if (b == null) return;
            behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (s_Building > 0) { s_Pending.Add(b); return; }
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (var b in go.comps.OfType<Behaviour>().ToList())
            {
                if (on && !b.awoken) Wake(b);
                else if (b.awoken && b.enabled) Send(b, on ? "OnEnable" : "OnDisable");
                if (!on && b is MonoBehaviour) StopAll((MonoBehaviour)b);
            }
            foreach (var ch in go.transform.m_Children.ToList()) if (ch.gameObject.m_Active) Activate(ch.gameObject, on);
        }

        internal static void Frame(float dt)
        {
            mainThread = Environment.CurrentManagedThreadId;
            Time.Advance(dt);
            Action a;
            while (s_Posted.TryDequeue(out a)) a();
            var list = behaviours.ToArray();
            foreach (var b in list)
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            foreach (var b in list) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            StepRoutines(false);
            foreach (var c in invokes.ToList())
            {
                if (c.target.destroyed) { invokes.Remove(c); continue; }
                if (Time.s_Time < c.at) continue;
                invokes.Remove(c);
                Send(c.target, c.method);
            }
            foreach (var b in list) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            // Physics steps once per frame after LateUpdate here, unlike Unity, which runs
            // FixedUpdate and the physics step on a fixed timestep before Update, possibly several
            // times or not at all in a frame.
            Physics.Step();
            StepRoutines(true);
            foreach (var d in destroys.ToList())
                if (d.Value <= Time.s_Time) { destroys.Remove(d); DestroyNow(d.Key); }
            SceneManagement.SceneManager.Apply();
            Input.EndFrame();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            // From another thread the start is queued to the next frame and the Coroutine is
            // returned before it runs, unlike Unity, which throws when StartCoroutine is called
            // off the main thread.
            if (Environment.CurrentManagedThreadId != mainThread) { s_Posted.Enqueue(() => Begin(c)); return c; }
            return Begin(c) ? c : null;
        }

        static bool Begin(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + c.owner.name + "' is inactive!");
                c.done = true;
                return false;
            }
            routines.Add(c);
            Step(c);
            return true;
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                c.frame = Time.frameCount;
                c.wait = null;
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Report(e); more = false; }
                if (c.done) return;
                if (!more) { Finish(c); return; }
                object y = c.routine.Current;
                var nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction))
                {
                    var child = new Coroutine { owner = c.owner, routine = nested, parent = c };
                    y = child;
                    routines.Add(child);
                    Step(child);
                }
                c.wait = y;
                c.since = Time.s_Time;
                var w = y as Coroutine;
                if (w == null || !w.done) return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
            foreach (var p in routines.ToList()) if (p.wait == c && !p.done) Step(p);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || c.frame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.s_Time - c.since >= ((WaitForSeconds)w).seconds;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        static void StepRoutines(bool endOfFrame)
        {
            foreach (var c in routines.ToList())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null || c.done) return;
            c.done = true;
            routines.Remove(c);
            foreach (var ch in routines.Where(r => r.parent == c).ToList()) Stop(ch);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in routines.Where(r => r.owner == owner).ToList()) Stop(c);
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently ignored here, unlike Unity, which logs an error
            // and keeps it.
            if (Object.IsDead(o) || o is Transform) return;
            var go = o as GameObject;
            if (go != null)
            {
                DestroyTree(go);
                var p = go.transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.transform);
                return;
            }
            var c = o as Component;
            if (c != null)
            {
                Retire(c, c.gameObject.activeInHierarchy);
                if (c is Behaviour && ((Behaviour)c).awoken) Send(c, "OnDestroy");
                c.gameObject.comps.Remove(c);
                return;
            }
            if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
            o.destroyed = true;
        }

        static void Retire(Component c, bool active)
        {
            var b = c as Behaviour;
            if (b != null && active && b.awoken && b.enabled) Send(b, "OnDisable");
            if (b is MonoBehaviour) { StopAll((MonoBehaviour)b); invokes.RemoveAll(x => x.target == b); }
            c.destroyed = true;
            if (b != null) behaviours.Remove(b);
        }

        static void DestroyTree(GameObject go)
        {
            bool active = go.activeInHierarchy;
            var cs = go.comps.ToList();
            foreach (var c in cs) if (c is Behaviour && active && ((Behaviour)c).awoken && ((Behaviour)c).enabled) Send(c, "OnDisable");
            foreach (var ch in go.transform.m_Children.ToList()) DestroyTree(ch.gameObject);
            foreach (var c in cs) if (c is Behaviour && ((Behaviour)c).awoken) Send(c, "OnDestroy");
            foreach (var c in cs) Retire(c, false);
            go.destroyed = true;
            GameObject.all.Remove(go);
        }

        // Every object goes at once (as when the program ends), then all loop state is cleared.
        internal static void Reset()
        {
            mainThread = Environment.CurrentManagedThreadId;
            foreach (var g in GameObject.all.ToList()) if (!g.destroyed && g.transform.m_Parent == null) DestroyNow(g);
            foreach (var s in ScriptableObject.all) s.destroyed = true;
            ScriptableObject.all.Clear();
            GameObject.all.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            s_Pending.Clear();
            s_Building = 0;
            Action a;
            while (s_Posted.TryDequeue(out a)) { }
            errors.Clear();
        }
    }
}
