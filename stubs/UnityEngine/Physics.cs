// Stand-in for Unity's physics (PhysX): colliders are reduced to their world-space bounding boxes.
// Raycasts hit those boxes, rigidbodies integrate velocity and gravity with no solver, and
// Physics.Simulate (run by the Host after each FixedUpdate) sends the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An axis-aligned box in world space (the stand-ins' own use: the game reads no bounds).</summary>
    internal struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, oa = o.min, ob = o.max;
            return a.x <= ob.x && b.x >= oa.x && a.y <= ob.y && b.y >= oa.y && a.z <= ob.z && b.z >= oa.z;
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 a = min, b = max;
            return new Vector3(Math.Clamp(p.x, a.x, b.x), Math.Clamp(p.y, a.y, b.y), Math.Clamp(p.z, a.z, b.z));
        }

        public void Encapsulate(Vector3 p)
        {
            Vector3 a = Bounds.Min(min, p), b = Bounds.Max(max, p);
            center = (a + b) * 0.5f;
            extents = (b - a) * 0.5f;
        }

        internal static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        internal static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The collider's box in local space (center and size), before the transform.</summary>
        internal abstract void LocalBox(out Vector3 center, out Vector3 size);

        /// <summary>World-space box around the local box's eight transformed corners.</summary>
        internal Bounds bounds
        {
            get
            {
                LocalBox(out Vector3 c, out Vector3 s);
                Vector3 h = s * 0.5f;
                var b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = Vector3.zero; s = Vector3.one * (radius * 2f); }
    }

    /// <summary>Unity's default capsule (radius 0.5, height 2, upright): a 1 x 2 x 1 box.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(1f, 2f, 1f); }
    }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        Vector3 m_force;

        /// <summary>Applied over the next physics step (mass 1), as ForceMode.Force.</summary>
        public void AddForce(Vector3 force) { m_force += force; }

        internal void Integrate(float step)
        {
            if (isKinematic) { m_force = Vector3.zero; return; }
            if (useGravity) velocity += new Vector3(0f, Physics.gravityY, 0f) * step;
            velocity += m_force * step;
            m_force = Vector3.zero;
            transform.position += velocity * step;
        }
    }

    /// <summary>The game reads only the distance of a hit.</summary>
    public struct RaycastHit
    {
        public float distance;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    /// <summary>What the receiver hit: the other collider, its rigidbody and one contact.</summary>
    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
    }

    public static class Physics
    {
        internal const float gravityY = -9.81f;

        /// <summary>Pairs overlapping after the last step, each with a < b by instance id.</summary>
        static HashSet<(Collider, Collider)> s_pairs = new HashSet<(Collider, Collider)>();

        /// <summary>Nearest enabled collider box (triggers too, as Unity by default) on a layer in the mask; boxes around the origin are not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (RayBox(origin, d, c.bounds, out float t) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo.distance = t;
                }
            }
            return found;
        }

        // Slab test. A ray starting inside the box does not hit it.
        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float tEnter)
        {
            float[] ro = { o.x, o.y, o.z }, rd = { d.x, d.y, d.z };
            Vector3 bmin = b.min, bmax = b.max;
            float[] mn = { bmin.x, bmin.y, bmin.z }, mx = { bmax.x, bmax.y, bmax.z };
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(rd[i]) < 1e-8f)
                {
                    if (ro[i] < mn[i] || ro[i] > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - ro[i]) / rd[i], t2 = (mx[i] - ro[i]) / rd[i];
                tEnter = Math.Max(tEnter, Math.Min(t1, t2));
                tExit = Math.Min(tExit, Math.Max(t1, t2));
            }
            return tEnter >= 0f && tEnter <= tExit;
        }

        /// <summary>One physics step: moves rigidbodies, then sends trigger and collision messages.</summary>
        internal static void Simulate(float step)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                rb.Integrate(step);

            var live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) live.Add(c);
            live.Sort((a, b) => a.GetInstanceID().CompareTo(b.GetInstanceID()));

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i];
                Rigidbody ra = a.attachedRigidbody;
                Bounds ba = a.bounds;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider b = live[j];
                    Rigidbody rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !ba.Intersects(b.bounds)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Unity reports collisions only when a non-kinematic body takes part.
                    if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
                    now.Add((a, b));
                    bool isNew = !s_pairs.Contains((a, b));
                    if (trigger)
                        SendBoth(isNew ? "OnTriggerEnter" : "OnTriggerStay", a, b, false);
                    else if (isNew)
                        SendBoth("OnCollisionEnter", a, b, true);
                }
            }
            // A pair ends with OnTriggerExit only while both colliders are still live, as in Unity
            // (disabling or deactivating a collider inside a trigger sends no exit).
            var liveSet = new HashSet<Collider>(live);
            foreach (var (a, b) in s_pairs)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && liveSet.Contains(a) && liveSet.Contains(b))
                    SendBoth("OnTriggerExit", a, b, false);
            s_pairs = now;
        }

        internal static void HostReset() { s_pairs.Clear(); }

        static void SendBoth(string message, Collider a, Collider b, bool collision)
        {
            Send(message, a, collision ? MakeCollision(a, b) : b);
            Send(message, b, collision ? MakeCollision(b, a) : a);
        }

        // The message goes to the collider's object and, if different, its rigidbody's object.
        static void Send(string message, Collider receiver, object arg)
        {
            GameObject go = receiver.gameObject;
            Rigidbody rb = receiver.attachedRigidbody;
            go.SendMessage(message, arg);
            if (rb != null && rb.gameObject != go)
                rb.gameObject.SendMessage(message, arg);
        }

        // Contact at the middle of the overlap box; the normal is the axis of least overlap,
        // pointing from the other collider to the receiver.
        static Collision MakeCollision(Collider self, Collider other)
        {
            Bounds a = self.bounds, b = other.bounds;
            Vector3 lo = Bounds.Max(a.min, b.min), hi = Bounds.Min(a.max, b.max), ov = hi - lo, dc = a.center - b.center;
            Vector3 n;
            if (ov.x <= ov.y && ov.x <= ov.z) n = new Vector3(dc.x < 0 ? -1f : 1f, 0f, 0f);
            else if (ov.y <= ov.z) n = new Vector3(0f, dc.y < 0 ? -1f : 1f, 0f);
            else n = new Vector3(0f, 0f, dc.z < 0 ? -1f : 1f);
            return new Collision
            {
                collider = other,
                rigidbody = other.attachedRigidbody,
                contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = n } },
            };
        }
    }
}
