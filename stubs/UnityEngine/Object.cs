// Stand-in for UnityEngine (engine, not rebuilt): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Objects live only in process memory: every GameObject made is added to a static list that
    /// lookups filter by activity, and Instantiate copies fields by reflection rather than through
    /// Unity's serializer, so cloning differs from Unity where noted.
    /// </summary>
    public class Object
    {
        static int s_Ids;
        [NonSerialized] readonly int m_Id = System.Threading.Interlocked.Increment(ref s_Ids);
        [NonSerialized] internal string m_Name = "";
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { var c = this as Component; return c != null ? c.gameObject.m_Name : m_Name; }
            set { var c = this as Component; if (c != null) c.gameObject.m_Name = value; else m_Name = value; }
        }
        public int GetInstanceID() { return m_Id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_Id; }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsDead(this); }

        internal static bool IsDead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool dx = IsDead(x), dy = IsDead(y);
            return dx || dy ? dx && dy : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsDead(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, position, rotation);
        }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsDead(obj)) Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t)); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var live = GameObject.Live;
            return live.OfType<T>().Concat(live.SelectMany(g => g.comps.OfType<T>())).ToArray();
        }

        // Instantiate as Unity does: the whole tree with every component; serialized fields copied, references into the tree
        // re-pointed to the clones, [Serializable] objects, lists and arrays copied, other Object references shared.
        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.m_Name = original.m_Name + "(Clone)";
                if (copy is ScriptableObject) { Engine.Send(copy, "Awake"); Engine.Send(copy, "OnEnable"); }
                return copy;
            }
            Engine.Build(() =>
            {
                GameObject root = CloneTree(go, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
                root.m_Name = go.m_Name + "(Clone)";
                Transform t = root.transform;
                if (pos.HasValue) { t.SetParent(parent, false); t.position = pos.Value; t.rotation = rot.Value; }
                else if (parent == null || worldStays) { t.position = go.transform.position; t.rotation = go.transform.rotation; t.SetParent(parent, true); }
                else t.SetParent(parent, false);
            });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.m_Name) { tag = src.tag, layer = src.layer };
            dst.m_Active = src.m_Active;
            map[src] = dst;
            foreach (var c in src.comps)
                map[c] = c is Transform ? (c.GetType() == typeof(Transform) ? dst.transform : dst.AddComponent(c.GetType())) : dst.Attach((Component)New(c.GetType()));
            foreach (var ch in src.transform.m_Children) CloneTree(ch.gameObject, map).transform.SetParent(dst.transform, false);
            return dst;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static readonly object Skip = new object();

        // Engine types (this assembly) keep all their state except [NonSerialized]; game types follow Unity's rule.
        static bool Serialized(FieldInfo f)
        {
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral) return false;
            return f.DeclaringType.Assembly == typeof(Object).Assembly || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object v = CopyValue(f.GetValue(src), map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy; Unity's serializer, which does not keep null
            // for its [Serializable] classes, gives a new default instance instead.
            if (v == null || v is string || v is Type || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            if (depth > 10) return Skip;
            Type t = v.GetType();
            var a = v as Array;
            if (a != null)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); r.SetValue(e == Skip ? null : e, i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { object c = CopyValue(e, map, depth + 1); l.Add(c == Skip ? null : c); }
                return l;
            }
            // Every struct is copied here, [Serializable] or not; Unity copies only [Serializable]
            // structs and its own types such as Vector3.
            if (t.IsValueType) { CopyFields(v, v, map, depth + 1); return v; }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"))
            {
                // The copy takes the value's own runtime type; Unity, without
                // [SerializeReference], rebuilds it as the field's declared type and drops derived
                // fields.
                object r = New(t);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return Skip;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> comps = new List<Component>();
        internal bool m_Active = true, keep, asset;

        public GameObject(string name)
        {
            m_Name = name;
            all.Add(this);
            Attach(new Transform());
        }

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws for a tag not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        // Active in the tree of its own objects (a prefab asset counts too).
        internal bool activeChain { get { var p = transform.m_Parent; return m_Active && !destroyed && (p == null || p.gameObject.activeChain); } }
        internal GameObject root { get { var t = transform; while (t.m_Parent != null) t = t.m_Parent; return t.gameObject; } }
        public bool activeInHierarchy { get { return activeChain && !root.asset; } }

        public void SetActive(bool value)
        {
            if (value == m_Active) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Engine.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// Unlike Unity, [DisallowMultipleComponent] is not checked, so a second copy of such a
        /// component is still added.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (comps[0].GetType() != typeof(Transform)) return comps[0];
                var t = (Transform)Activator.CreateInstance(type, true);
                t.m_GameObject = this;
                transform.MoveTo(t);
                comps[0] = t;
                return t;
            }
            return Attach((Component)Activator.CreateInstance(type, true));
        }
        internal Component Attach(Component c)
        {
            c.m_GameObject = this;
            comps.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T) return (T)(object)c; return default(T); }
        public Component GetComponent(Type t) { return comps.FirstOrDefault(t.IsInstanceOfType); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
        void Collect<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !activeChain) return;
            l.AddRange(comps.OfType<T>());
            foreach (var ch in transform.m_Children) ch.gameObject.Collect(l, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
                if (t.gameObject.activeChain) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        internal static List<GameObject> Live { get { return all.Where(g => g.activeInHierarchy).ToList(); } }
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
            var g = Live.FirstOrDefault(x => x.m_Name == path[0] && (path.Length == 1 || x.transform.m_Parent == null));
            var t = g != null && path.Length > 1 ? g.transform.Find(path[1]) : null;
            return path.Length == 1 ? g : t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }
        public static GameObject FindWithTag(string tag) { return Live.FirstOrDefault(g => g.tag == tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Live.Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string t) { return m_GameObject.tag == t; }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        [NonSerialized] internal bool awoken, started;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && awoken && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Engine.Stop(routine); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Call { target = this, method = methodName, at = Time.s_Time + time }); }
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> all = new List<ScriptableObject>();
        public ScriptableObject() { all.Add(this); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(o, "Awake");
            Engine.Send(o, "OnEnable");
            return o;
        }
    }
}
