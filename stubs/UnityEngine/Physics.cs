// Stand-in for Unity's plain physics (box colliders as world AABBs, raycasts, overlaps, triggers, velocity), written for this project (plays Unity's part on .NET).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;

        internal bool Live => enabled && !destroyed && !gameObject.destroyed && !gameObject.asset && gameObject.activeInHierarchy;

        internal virtual void Aabb(out Vector3 min, out Vector3 max) => min = max = transform.position;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0, 0, 0);
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// A rotated box is widened to its world-aligned bounds, so raycasts, overlaps and triggers
        /// are looser than Unity's, which test the oriented box.
        /// </summary>
        internal override void Aabb(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(new Vector3(center.x + size.x * ((i & 1) - 0.5f),
                    center.y + size.y * ((i >> 1 & 1) - 0.5f), center.z + size.z * ((i >> 2 & 1) - 0.5f)));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Only velocity moves a body here, with no gravity, drag or contacts; a Unity rigidbody
        /// uses gravity by default and resolves collisions.
        /// </summary>
        public Vector3 velocity { get; set; } = new Vector3(0, 0, 0);
        public float angularDrag { get; set; } = 0.05f;
        internal Vector3? setPosition;
        internal Quaternion? setRotation;

        // As in Unity, a pose set on the body reaches its transform at the next physics step.
        public Vector3 position { get => setPosition ?? transform.position; set => setPosition = value; }
        public Quaternion rotation { get => setRotation ?? transform.rotation; set => setRotation = value; }
        public void MovePosition(Vector3 position) => this.position = position;
        public void MoveRotation(Quaternion rot) => rotation = rot;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Live() =>
            EngineHost.objects.Where(g => !g.asset && !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);

        static float[] A(Vector3 v) => new[] { v.x, v.y, v.z };

        static float SqrDist(Vector3 p, Collider c)
        {
            c.Aabb(out var mn, out var mx);
            float[] q = A(p), a = A(mn), b = A(mx);
            float s = 0;
            for (int i = 0; i < 3; i++)
            {
                float d = q[i] < a[i] ? a[i] - q[i] : q[i] > b[i] ? q[i] - b[i] : 0;
                s += d * d;
            }
            return s;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = default;
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            if (len == 0) return false;
            float[] o = A(origin), d = { direction.x / len, direction.y / len, direction.z / len };
            float best = maxDistance;
            foreach (var c in Live())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                c.Aabb(out var mn, out var mx);
                float[] a = A(mn), b = A(mx);
                float t0 = 0, t1 = best;
                bool hit = true, inside = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    inside &= o[i] >= a[i] && o[i] <= b[i];
                    if (Math.Abs(d[i]) < 1e-9f) hit = o[i] >= a[i] && o[i] <= b[i];
                    else
                    {
                        float ta = (a[i] - o[i]) / d[i], tb = (b[i] - o[i]) / d[i];
                        t0 = Math.Max(t0, Math.Min(ta, tb));
                        t1 = Math.Min(t1, Math.Max(ta, tb));
                        hit = t0 <= t1;
                    }
                }
                if (!hit || inside || t0 > best || hitInfo.collider != null && t0 == best) continue;
                best = t0;
                hitInfo = new RaycastHit
                {
                    distance = t0, collider = c,
                    point = new Vector3(o[0] + d[0] * t0, o[1] + d[1] * t0, o[2] + d[2] * t0)
                };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Live().Where(c => SqrDist(position, c) <= radius * radius).ToArray();

        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results)
        {
            int n = 0;
            foreach (var c in Live())
            {
                if (n >= results.Length) break;
                Func<float, float> f = t => SqrDist(new Vector3(point0.x + (point1.x - point0.x) * t,
                    point0.y + (point1.y - point0.y) * t, point0.z + (point1.z - point0.z) * t), c);
                float lo = 0, hi = 1;
                for (int i = 0; i < 40; i++)
                {
                    float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                    if (f(m1) <= f(m2)) hi = m2;
                    else lo = m1;
                }
                if (Math.Min(f(lo), Math.Min(f(0), f(1))) <= radius * radius) results[n++] = c;
            }
            return n;
        }

        static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

        internal static void Reset() => pairs.Clear();

        // One fixed step of the plain physics: set poses and velocities move bodies, then trigger enter/exit (not within one rigidbody).
        internal static void Simulate(float dt)
        {
            foreach (var rb in EngineHost.objects.Where(g => !g.asset && !g.destroyed && g.activeInHierarchy)
                         .SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                var v = rb.velocity;
                if (v.x != 0 || v.y != 0 || v.z != 0)
                    rb.position = rb.position + new Vector3(v.x * dt, v.y * dt, v.z * dt);
                if (rb.setPosition is Vector3 p) rb.transform.position = p;
                if (rb.setRotation is Quaternion r) rb.transform.rotation = r;
                rb.setPosition = null;
                rb.setRotation = null;
            }
            var cols = Live().ToList();
            var box = cols.Select(c => { c.Aabb(out var mn, out var mx); return (A(mn), A(mx)); }).ToList();
            var rbs = cols.Select(c => c.GetComponentInParent<Rigidbody>()).ToList();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    // One trigger is enough here, whereas Unity also needs a rigidbody on at least
                    // one of the two colliders before sending trigger messages.
                    if (!cols[i].isTrigger && !cols[j].isTrigger || rbs[i] != null && rbs[i] == rbs[j]) continue;
                    bool hit = true;
                    for (int k = 0; k < 3 && hit; k++)
                        hit = box[i].Item1[k] < box[j].Item2[k] && box[j].Item1[k] < box[i].Item2[k];
                    if (hit) now.Add(cols[i].id < cols[j].id ? (cols[i], cols[j]) : (cols[j], cols[i]));
                }
            var old = pairs;
            pairs = new HashSet<(Collider, Collider)>(now);
            // As in Unity, a collider disabled or destroyed inside a trigger sends no exit.
            foreach (var p in old.Where(p => !pairs.Contains(p) && cols.Contains(p.Item1) && cols.Contains(p.Item2)).ToList())
            {
                Send(p.Item1, "OnTriggerExit", p.Item2);
                Send(p.Item2, "OnTriggerExit", p.Item1);
            }
            // Pairs that stay overlapping get no OnTriggerStay here, unlike Unity.
            foreach (var p in now.Where(p => !old.Contains(p)))
            {
                Send(p.Item1, "OnTriggerEnter", p.Item2);
                Send(p.Item2, "OnTriggerEnter", p.Item1);
            }
        }

        // Trigger messages go to every awoken script of the collider's object and of its rigidbody's object.
        static void Send(Collider c, string method, Collider other)
        {
            var go = c.gameObject;
            if (go.destroyed || !go.activeInHierarchy) return;
            var targets = new List<GameObject> { go };
            var rb = go.GetComponentInParent<Rigidbody>();
            if (rb != null && rb.gameObject != go) targets.Add(rb.gameObject);
            foreach (var g in targets)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken && !mb.destroyed && g.activeInHierarchy) EngineHost.Call(mb, method, other);
        }
    }
}
