// Stand-in for the Unity engine (UnityEngine): 2D rigidbodies, colliders, shape queries and collision data (no contact solver).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, drag, angularDrag = 0.05f, gravityScale = 1;
        public bool isKinematic, freezeRotation;
        Vector2? movePos;
        float? moveRot, inertiaSet;
        bool sleeping;

        public bool fixedAngle { get => freezeRotation; set => freezeRotation = value; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set { var e = transform.eulerAngles; transform.rotation = Quaternion.Euler(e.x, e.y, value); }
        }

        public float inertia
        {
            get
            {
                // Inertia comes from one circle or box collider about its own centre, ignoring
                // offset and any other colliders, and falls back to mass. Unity works it out from
                // all the colliders attached to the body.
                if (inertiaSet.HasValue) return inertiaSet.Value;
                var c = GetComponent<Collider2D>();
                Vector2 s = c != null ? c.Scale : Vector2.one;
                float i = c is CircleCollider2D cc ? mass * cc.radius * cc.radius * s.x * s.x / 2
                    : c is BoxCollider2D b ? mass * (b.size.x * b.size.x * s.x * s.x + b.size.y * b.size.y * s.y * s.y) / 12 : 0;
                return i > 0 ? i : mass;
            }
            set => inertiaSet = value;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force * ((mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass);
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) => angularVelocity += torque * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / inertia * Mathf.Rad2Deg;
        public void MovePosition(Vector2 position) => movePos = position;
        public void MoveRotation(float angle) => moveRot = angle;
        /// <summary>
        /// Sleep only sets a flag. Simulate still moves a sleeping body, and AddForce does not wake
        /// it. Unity stops simulating a sleeping body until a contact or force wakes it.
        /// </summary>
        public void Sleep() => sleeping = true;
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
        public bool IsAwake() => !sleeping;

        /// <summary>
        /// gravityScale is never read, so a non-kinematic body keeps its velocity apart from drag
        /// and never falls. Unity adds gravity on each physics step.
        /// </summary>
        internal void Simulate(float dt)
        {
            if (movePos.HasValue) position = movePos.Value;
            else if (!isKinematic) position += velocity * dt;
            movePos = null;
            if (moveRot.HasValue) rotation = moveRot.Value;
            else if (!isKinematic && !freezeRotation && angularVelocity != 0) transform.Rotate(0, 0, angularVelocity * dt, Space.World);
            moveRot = null;
            if (isKinematic) return;
            velocity = velocity * (1 / (1 + drag * dt));
            angularVelocity /= 1 + angularDrag * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public bool OverlapPoint(Vector2 point) => Overlap(point, 0);

        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal Vector2 Center => transform.TransformPoint(offset);

        internal abstract bool Cast(Vector2 o, Vector2 u, float max, float r, out float t, out Vector2 n);
        internal abstract bool Overlap(Vector2 p, float r);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        float WorldRadius { get { var s = Scale; return radius * Math.Max(s.x, s.y); } }

        internal override bool Overlap(Vector2 p, float r)
        {
            float R = WorldRadius + r;
            Vector2 d = p - Center;
            return Vector2.Dot(d, d) <= R * R;
        }

        internal override bool Cast(Vector2 o, Vector2 u, float max, float r, out float t, out Vector2 n)
        {
            Vector2 c = Center, f = o - c;
            float R = WorldRadius + r, b = Vector2.Dot(f, u), cc = Vector2.Dot(f, f) - R * R;
            t = 0;
            n = -u;
            if (cc <= 0) return true;
            float disc = b * b - cc;
            if (disc < 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            if (t < 0 || t > max) return false;
            n = (o + u * t - c).normalized;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        Vector2 Half { get { var s = Scale; return new Vector2(size.x * s.x / 2, size.y * s.y / 2); } }

        internal override bool Overlap(Vector2 p, float r)
        {
            Vector2 c = Center, h = Half;
            float dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0);
            return dx * dx + dy * dy <= r * r;
        }

        internal override bool Cast(Vector2 o, Vector2 u, float max, float r, out float t, out Vector2 n)
        {
            Vector2 c = Center, h = Half + new Vector2(r, r);
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            t = 0;
            n = -u;
            if (Math.Abs(o.x - c.x) <= h.x && Math.Abs(o.y - c.y) <= h.y) return true;
            Vector2 nn = n;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x - c.x : o.y - c.y, ui = i == 0 ? u.x : u.y, hi = i == 0 ? h.x : h.y;
                if (Math.Abs(ui) < 1e-9f)
                {
                    if (Math.Abs(oi) > hi) return false;
                    continue;
                }
                float a = (-hi - oi) / ui, b = (hi - oi) / ui;
                if (a > b) { float s = a; a = b; b = s; }
                if (a > t0)
                {
                    t0 = a;
                    nn = i == 0 ? new Vector2(-Math.Sign(ui), 0) : new Vector2(0, -Math.Sign(ui));
                }
                t1 = Math.Min(t1, b);
            }
            if (t0 > t1 || t0 < 0 || t0 > max) return false;
            t = t0;
            n = nn;
            return true;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
    }

    public class Collision2D
    {
        Rigidbody2D rb;
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Rigidbody2D rigidbody { get => rb ?? collider?.attachedRigidbody; set => rb = value; }
        public Rigidbody2D otherRigidbody { get; set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider?.gameObject;
        public Transform transform => gameObject?.transform;
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public Vector2 relativeVelocity { get; set; }
        public bool enabled { get; set; } = true;
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<int> ignoredLayers = new HashSet<int>();

        static IEnumerable<Collider2D> Live(int mask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0);

        static RaycastHit2D[] Cast(Vector2 o, Vector2 d, float max, float r, int mask)
        {
            float m = d.magnitude;
            Vector2 u = m > 0 ? d * (1 / m) : Vector2.zero;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Live(mask))
                if (c.Cast(o, u, max, r, out float t, out Vector2 n))
                    hits.Add(new RaycastHit2D
                    {
                        collider = c, normal = n, distance = t, centroid = o + u * t, point = o + u * t - n * r,
                        fraction = max > 0 && !float.IsInfinity(max) ? t / max : 0
                    });
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Cast(origin, direction, distance, 0, layerMask);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) => Cast(start, end - start, (end - start).magnitude, 0, layerMask);
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) => LinecastAll(start, end, layerMask).FirstOrDefault();
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Cast(origin, direction, distance, radius, layerMask);
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => CircleCastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => Live(layerMask).Where(c => c.Overlap(point, radius)).ToArray();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapCircle(point, 0, layerMask);

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            var all = OverlapCircleAll(point, radius, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => ignored.Contains((collider1, collider2));

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add(layer1 * 32 + layer2); ignoredLayers.Add(layer2 * 32 + layer1); }
            else { ignoredLayers.Remove(layer1 * 32 + layer2); ignoredLayers.Remove(layer2 * 32 + layer1); }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains(layer1 * 32 + layer2);

        internal static void Simulate(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Simulate(dt);
        }

        internal static void ResetState()
        {
            ignored.Clear();
            ignoredLayers.Clear();
        }
    }
}
