// Stand-in for UnityEngine (engine, not rebuilt): plain physics (axis-aligned box colliders, raycasts, triggers, impulses) and Camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every collider is tested as a world axis-aligned box, by raycasts, sphere overlaps and the
    /// per-step trigger diff, with no collision response.
    /// </summary>
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
        public Vector3 ClosestPoint(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }
        public float SqrDistance(Vector3 p) { return (ClosestPoint(p) - p).sqrMagnitude; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        // A plain collider is a box of the object's scale around its position.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// The box stays aligned with the world axes: rotation moves its centre through
        /// TransformPoint but never turns the box, unlike Unity's oriented box collider.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size))); } }
    }

    // Moves by its velocity each frame; an impulse changes the velocity by force / mass; no gravity.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        /// <summary>
        /// The mode is ignored and every force acts as an impulse, where Unity's Force and
        /// Acceleration modes scale by the time step and VelocityChange and Acceleration ignore
        /// mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1;
        static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live(int layerMask)
        {
            return GameObject.Live.Where(g => (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled).ToList();
        }
        static (Collider, Collider) Pair(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Live(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) s_Ignored.Add(Pair(collider1, collider2)); else s_Ignored.Remove(Pair(collider1, collider2));
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            foreach (var c in Live(layerMask))
            {
                Bounds b = c.bounds;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Mathf.Abs(d) < 1E-9f) { if (o < b.min[i] || o > b.max[i]) far = float.NegativeInfinity; continue; }
                    float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > near) near = t1;
                    if (t2 < far) far = t2;
                }
                if (near > far || near < 0f || near > maxDistance || (hit && near >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near };
                hit = true;
            }
            return hit;
        }

        // Moves bodies, then sends OnTriggerEnter/OnTriggerExit for pairs (one of them a trigger) that began or stopped overlapping.
        internal static void Step()
        {
            foreach (var rb in GameObject.Live.SelectMany(g => g.comps.OfType<Rigidbody>()).ToList())
                if (!rb.isKinematic) rb.transform.position += rb.velocity * Time.deltaTime;
            var cols = Live(AllLayers);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Any overlapping pair with a trigger counts, with or without a Rigidbody,
                    // where Unity sends trigger messages only when one of the two has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !s_Ignored.Contains(Pair(a, b)) && a.bounds.Intersects(b.bounds))
                        now.Add(Pair(a, b));
                }
            var before = s_Touching;
            s_Touching = now;
            foreach (var p in now.Where(p => !before.Contains(p)).ToList()) { Send(p.Item1, p.Item2, "OnTriggerEnter"); Send(p.Item2, p.Item1, "OnTriggerEnter"); }
            foreach (var p in before.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList())
            {
                Send(p.Item1, p.Item2, "OnTriggerExit");
                Send(p.Item2, p.Item1, "OnTriggerExit");
            }
        }
        static void Send(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var g in targets)
                foreach (var b in g.comps.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Engine.Send(b, message, other);
        }
        internal static void Reset() { s_Ignored.Clear(); s_Touching.Clear(); }
    }

    // Plain top-down camera: screen point (x, y) is world x = cam.x + (x - W/2) / 20, z = cam.z + (y - H/2) / 20,
    // seen from the camera's height looking straight down (20 pixels per world unit).
    public sealed class Camera : Behaviour
    {
        public const float PixelsPerUnit = 20f;
        public static Camera main
        {
            get
            {
                var cams = GameObject.Live.SelectMany(g => g.comps.OfType<Camera>()).Where(c => c.enabled).ToList();
                // With no camera tagged MainCamera this falls back to the first enabled camera,
                // where Unity returns null.
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (pos.x - Screen.width / 2f) / PixelsPerUnit, c.y, c.z + (pos.y - Screen.height / 2f) / PixelsPerUnit), Vector3.down);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.z - c.z) * PixelsPerUnit + Screen.height / 2f, c.y - p.y);
        }
    }
}
