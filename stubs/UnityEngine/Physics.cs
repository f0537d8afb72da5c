// Stand-in for UnityEngine.Physics, LayerMask, RaycastHit, Collision, Collider, BoxCollider, SphereCollider, CapsuleCollider,
// CharacterController and Rigidbody (Unity engine, not available here): raycasts, triggers and plain rigidbody flight against simple bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        // Layers past Unity's built-in ones are handed out in the order their names are first asked for.
        public static int NameToLayer(string layerName)
        {
            if (!s_names.Contains(layerName))
                s_names.Add(layerName);
            return s_names.IndexOf(layerName);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool Live => !m_destroyed && enabled && m_gameObject.m_inScene && m_gameObject.activeInHierarchy;

        // Local-space box (center, half size) that stands for the shape.
        internal virtual (Vector3 center, Vector3 half) Box => (new Vector3(0, 0, 0), new Vector3(0.5f, 0.5f, 0.5f));

        internal virtual (Vector3 min, Vector3 max) WorldBounds()
        {
            var (c, h) = Box;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(-float.MaxValue, -float.MaxValue, -float.MaxValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3(c.x + ((i & 1) == 0 ? -h.x : h.x), c.y + ((i & 2) == 0 ? -h.y : h.y), c.z + ((i & 4) == 0 ? -h.z : h.z)));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return (min, max);
        }

        // Distance along the (unit) ray to where it enters the shape, with the normal there; null when missed.
        internal virtual (float t, Vector3 normal)? Cast(Vector3 origin, Vector3 dir)
        {
            var (c, h) = Box;
            Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + dir) - o;
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = 0;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = (i == 0 ? c.x - h.x : i == 1 ? c.y - h.y : c.z - h.z), hi = lo + 2 * (i == 0 ? h.x : i == 1 ? h.y : h.z);
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi)
                        return null;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -Math.Sign(di);
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                    sign = s;
                }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0)
                return null;
            Vector3 n = transform.TransformDirection(new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0));
            return (tmin, n);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override (Vector3 center, Vector3 half) Box => (center, size * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        (Vector3 c, float r) World()
        {
            Vector3 s = transform.lossyScale;
            return (transform.TransformPoint(center), radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))));
        }

        internal override (Vector3 min, Vector3 max) WorldBounds()
        {
            var (c, r) = World();
            return (c - new Vector3(r, r, r), c + new Vector3(r, r, r));
        }

        internal override (float t, Vector3 normal)? Cast(Vector3 origin, Vector3 dir)
        {
            var (c, r) = World();
            Vector3 m = origin - c;
            float b = m.x * dir.x + m.y * dir.y + m.z * dir.z, q = m.x * m.x + m.y * m.y + m.z * m.z - r * r;
            float disc = b * b - q;
            if (q < 0 || disc < 0 || b > 0)
                return null;
            float t = -b - (float)Math.Sqrt(disc);
            Vector3 n = origin + dir * t - c;
            return (t, n * (1f / r));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override (Vector3 center, Vector3 half) Box => (center, new Vector3(radius, Math.Max(radius, height / 2), radius));
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override (Vector3 center, Vector3 half) Box => (center, new Vector3(radius, Math.Max(radius, height / 2), radius));

        // No ground to stand on here: the controller moves freely, without gravity.
        public void Move(Vector3 motion) => transform.position = transform.position + motion;

        /// <summary>
        /// Always answers true and applies no gravity, where Unity's SimpleMove adds gravity and
        /// returns whether the controller is grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        /// <summary>
        /// Raycast never reads this in the stub.
        /// </summary>
        public static bool queriesHitBackfaces { get; set; }

        // The nearest enabled, non-trigger collider on the mask's layers that the ray enters (a ray starting inside a shape misses it).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~4)
        {
            // Triggers are always skipped here, while Unity's queries hit triggers by default.
            hitInfo = default;
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            if (len < 1e-9f)
                return false;
            Vector3 dir = direction * (1f / len);
            float best = maxDistance;
            foreach (Collider c in Engine.s_colliders)
            {
                if (!c.Live || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                var r = c.Cast(origin, dir);
                if (r != null && r.Value.t <= best)
                {
                    best = r.Value.t;
                    hitInfo = new RaycastHit { point = origin + dir * best, normal = r.Value.normal, distance = best, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~4)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
            => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        // Moves the non-kinematic rigidbodies by their velocity (no gravity: the scenes have no ground), then sends trigger enter/stay/exit and collision enter.
        internal static void Step()
        {
            // Trigger messages are sent even when neither collider has a Rigidbody, which Unity
            // requires; touching solid bodies get only OnCollisionEnter, never Stay or Exit, and
            // pass through each other.
            Collider[] live = Engine.s_colliders.Where(c => c.Live).ToArray();
            foreach (Collider c in live)
            {
                Rigidbody rb = c.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic || c.isTrigger)
                    continue;
                c.transform.position = c.transform.position + rb.velocity * Time.deltaTime;
            }
            var bounds = live.Select(c => c.WorldBounds()).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !Overlap(bounds[i], bounds[j]))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        now.Add((a, b));
                        string msg = s_contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        Send(a, msg, b);
                        Send(b, msg, a);
                    }
                    else if (Flying(a) || Flying(b))
                    {
                        if (!s_contacts.Contains((a, b)))
                        {
                            Send(a, "OnCollisionEnter", new Collision { collider = b });
                            Send(b, "OnCollisionEnter", new Collision { collider = a });
                        }
                        now.Add((a, b));
                    }
                }
            foreach (var (a, b) in s_contacts)
                if (!now.Contains((a, b)) && a.Live && b.Live && (a.isTrigger || b.isTrigger))
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            s_contacts.Clear();
            s_contacts.UnionWith(now);
        }

        static bool Flying(Collider c)
        {
            Rigidbody rb = c.GetComponent<Rigidbody>();
            return rb != null && !rb.isKinematic;
        }

        static void Send(Collider self, string message, object arg)
        {
            if (!self.m_destroyed)
                foreach (Component c in self.gameObject.m_components.ToArray())
                    if (c is MonoBehaviour)
                        Engine.Call(c, message, arg);
        }
    }
}
