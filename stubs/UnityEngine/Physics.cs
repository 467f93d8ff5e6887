// Part of the plain stand-in for the Unity engine: box-shaped colliders, Rigidbody, triggers, collisions and Physics.Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Moves rigidbodies and reports triggers, collisions and ray hits using world axis-aligned
    /// boxes only. PhysicsWorld.Step runs a step that applies gravity and velocity to each
    /// non-kinematic body and stops it at non-trigger boxes. The step then sends OnCollisionEnter
    /// and OnTriggerEnter, Stay and Exit to the objects involved. Unlike Unity, shapes are never
    /// rotated or rounded, bodies never turn, and there is no ForceMode.Force.
    /// </summary>
    public enum ForceMode { Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    /// <summary>A world-space axis-aligned box.</summary>
    internal struct Bounds
    {
        public Vector3 min;
        public Vector3 max;
        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
        /// <summary>
        /// Boxes that only touch do not intersect here, while Unity's Bounds.Intersects also counts
        /// boxes that only touch.
        /// </summary>
        public bool Intersects(Bounds o)
            => min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y && min.z < o.max.z && max.z > o.min.z;
    }

    /// <summary>A collider is a box around the object: its local size through the transform, as a world axis-aligned box.</summary>
    public abstract class Collider : Component
    {
        bool enabledField = true;
        bool isTriggerField;

        public bool enabled { get => enabledField; set => enabledField = value; }
        public bool isTrigger { get => isTriggerField; set => isTriggerField = value; }

        internal abstract Vector3 LocalBox();

        internal bool Live => enabledField && !destroyed && go != null && go.activeInHierarchy;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentField)
                {
                    Rigidbody r = t.go.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        internal Bounds bounds
        {
            get
            {
                Vector3 s = LocalBox();
                Transform t = transform;
                Vector3 h = s * 0.5f;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    Vector3 w = t.TransformPoint(corner);
                    min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                    max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
                }
                return new Bounds(min, max);
            }
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 sizeField = Vector3.one;
        public Vector3 size { get => sizeField; set => sizeField = value; }
        internal override Vector3 LocalBox() => sizeField;
    }

    /// <summary>An upright capsule as the box around it: height tall, 2*radius across.</summary>
    public class CapsuleCollider : Collider
    {
        float radiusField = 0.5f;
        float heightField = 2f;
        public float radius { get => radiusField; set => radiusField = value; }
        public float height { get => heightField; set => heightField = value; }
        internal override Vector3 LocalBox()
        {
            float d = 2 * radiusField;
            return new Vector3(d, Math.Max(heightField, d), d);
        }
    }

    /// <summary>Gravity and velocity (mass 1); moved each physics step and stopped by non-trigger colliders.</summary>
    public class Rigidbody : Component
    {
        Vector3 velocityField;
        bool useGravityField = true;
        bool isKinematicField;

        public Vector3 velocity { get => velocityField; set => velocityField = value; }
        public bool useGravity { get => useGravityField; set => useGravityField = value; }
        public bool isKinematic { get => isKinematicField; set => isKinematicField = value; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematicField) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Acceleration: velocityField += force * dt; break;
                case ForceMode.Impulse: velocityField += force; break;
                case ForceMode.VelocityChange: velocityField += force; break;
            }
        }
    }

    /// <summary>What OnCollisionEnter gets: the other side's collider.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction => dir;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Fixed in this stub; Unity's Physics.gravity starts at this value but can also be set.
        /// </summary>
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Only this overload exists and no layer mask applies; as with Unity's default setting,
        /// trigger colliders can be hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Cast(ray.origin, ray.direction, out hitInfo);

        /// <summary>The nearest box the ray enters (a box holding the origin is not hit), among enabled colliders of active objects.</summary>
        static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            bool found = false;
            foreach (Collider c in PhysicsWorld.AllColliders())
            {
                Bounds b = c.bounds;
                if (!RayBox(origin, d, b, out float t) || t > best) continue;
                best = t;
                found = true;
                hit = new RaycastHit { collider = c, distance = t, point = origin + d * t };
            }
            return found;
        }

        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float tEnter)
        {
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            Vector3 min = b.min, max = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tEnter) tEnter = t1;
                if (t2 < tExit) tExit = t2;
            }
            return tEnter <= tExit && tEnter >= 0;
        }
    }

    /// <summary>One physics step: FixedUpdate, bodies moved, then trigger and collision messages.</summary>
    internal static class PhysicsWorld
    {
        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            triggers.Clear();
            contacts.Clear();
        }

        internal static List<Collider> AllColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.Live) list.Add(col);
            }
            return list;
        }

        internal static void Step(float dt)
        {
            List<Collider> all = AllColliders();
            var newContacts = new HashSet<(Collider, Collider)>();
            var enters = new List<(Collider, Collider)>();

            foreach (GameObject go in Engine.Objects())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                Move(rb, all, dt, newContacts, enters);
            }

            foreach (var pair in contacts)
                if (!newContacts.Contains(pair) && pair.Item1.Live && pair.Item2.Live && Overlap(pair.Item1.bounds, pair.Item2.bounds, -2 * Eps))
                    newContacts.Add(pair);
            foreach (var (a, b) in enters)
            {
                if (a.destroyed || b.destroyed) continue;
                SendCollision(a, b);
                SendCollision(b, a);
            }
            contacts = newContacts;

            all = AllColliders();
            var boxes = new Bounds[all.Count];
            var bodies = new Rigidbody[all.Count];
            for (int i = 0; i < all.Count; i++) { boxes[i] = all[i].bounds; bodies[i] = all[i].attachedRigidbody; }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                if (bodies[i] == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (i == j || (!a.isTrigger && !b.isTrigger)) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    var key = a.instanceId < b.instanceId ? (a, b) : (b, a);
                    if (now.Contains(key) || !boxes[i].Intersects(boxes[j])) continue;
                    now.Add(key);
                }
            }
            foreach (var pair in now)
                SendTrigger(pair, triggers.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in triggers)
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed)
                    SendTrigger(pair, "OnTriggerExit");
            triggers = now;
        }

        /// <summary>Moves a body axis by axis (y first); a move into a non-trigger collider stops at its face and zeroes that velocity.</summary>
        static void Move(Rigidbody rb, List<Collider> all, float dt, HashSet<(Collider, Collider)> newContacts, List<(Collider, Collider)> enters)
        {
            if (rb.useGravity) rb.velocity += Physics.gravity * dt;
            Vector3 v = rb.velocity;

            var own = new List<Collider>();
            var others = new List<Collider>();
            foreach (Collider c in all)
            {
                if (c.isTrigger) continue;
                if (ReferenceEquals(c.attachedRigidbody, rb)) own.Add(c); else others.Add(c);
            }
            var ownBoxes = new List<Bounds>();
            foreach (Collider c in own) ownBoxes.Add(c.bounds);
            var otherBoxes = new List<Bounds>();
            foreach (Collider c in others) otherBoxes.Add(c.bounds);

            Vector3 moved = Vector3.zero;
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float delta = v[axis] * dt;
                if (delta == 0) continue;
                var hits = new List<(int, int)>();
                for (int i = 0; i < own.Count; i++)
                {
                    Bounds box = Shift(ownBoxes[i], moved);
                    Vector3 step = Vector3.zero; step[axis] = delta;
                    Bounds next = Shift(box, step);
                    for (int j = 0; j < others.Count; j++)
                    {
                        Bounds o = otherBoxes[j];
                        if (!Overlap(next, o, Eps) || Overlap(box, o, Eps)) continue;
                        float allowed = delta < 0 ? o.max[axis] - box.min[axis] : o.min[axis] - box.max[axis];
                        if (delta < 0 ? allowed > delta : allowed < delta) { delta = allowed; hits.Clear(); }
                        if (Math.Abs(allowed - delta) < 1e-6f) hits.Add((i, j));
                    }
                }
                moved[axis] += delta;
                if (hits.Count > 0)
                {
                    v[axis] = 0;
                    foreach (var (i, j) in hits)
                    {
                        var key = (own[i], others[j]);
                        newContacts.Add(key);
                        if (!contacts.Contains(key)) enters.Add(key);
                    }
                }
            }
            rb.velocity = v;
            if (moved != Vector3.zero) rb.transform.position += moved;
        }

        const float Eps = 1e-3f;

        /// <summary>Overlapping by more than eps on every axis (touching is not overlapping).</summary>
        static bool Overlap(Bounds a, Bounds b, float eps)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            for (int i = 0; i < 3; i++)
                if (amin[i] >= bmax[i] - eps || amax[i] <= bmin[i] + eps) return false;
            return true;
        }

        static Bounds Shift(Bounds b, Vector3 d) => new Bounds(b.min + d, b.max + d);

        /// <summary>
        /// Unlike Unity, only OnCollisionEnter is ever sent, with no OnCollisionStay or
        /// OnCollisionExit, and the Collision carries no contact points or relative velocity.
        /// </summary>
        static void SendCollision(Collider self, Collider other)
        {
            var col = new Collision { collider = other };
            foreach (GameObject target in Targets(self))
                Send(target, "OnCollisionEnter", col);
        }

        static void SendTrigger((Collider, Collider) pair, string message)
        {
            var (a, b) = pair;
            foreach (GameObject target in Targets(a)) Send(target, message, b);
            foreach (GameObject target in Targets(b)) Send(target, message, a);
        }

        /// <summary>The collider's object, and its body's object when that is another.</summary>
        static IEnumerable<GameObject> Targets(Collider c)
        {
            if (c.go == null || c.go.destroyed) yield break;
            yield return c.go;
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.go, c.go)) yield return rb.go;
        }

        /// <summary>Like the engine, collision and trigger messages reach disabled scripts too.</summary>
        static void Send(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Engine.CallMessage(mb, message, new[] { arg });
        }
    }
}
