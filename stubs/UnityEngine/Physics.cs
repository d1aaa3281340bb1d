// Stand-in for the Unity engine's physics: rigidbodies, colliders as boxes, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public sealed class Rigidbody : Component
    {
        [NonSerialized] Vector3 force;
        [NonSerialized] Vector3 torque;
        [NonSerialized] Vector3? movePosition;
        [NonSerialized] Quaternion? moveRotation;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MovePosition(Vector3 position) => movePosition = position;
        public void MoveRotation(Quaternion rotation) => moveRotation = rotation;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) => velocity = Apply(velocity, ref force, f, mode);
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) => angularVelocity = Apply(angularVelocity, ref torque, t, mode);

        // Force and Acceleration act over the next fixed step; Impulse and VelocityChange at once.
        Vector3 Apply(Vector3 v, ref Vector3 acc, Vector3 f, ForceMode mode)
        {
            if (isKinematic)
                return v;
            switch (mode)
            {
                case ForceMode.Force: acc += f / mass; break;
                case ForceMode.Acceleration: acc += f; break;
                case ForceMode.Impulse: v += f / mass; break;
                case ForceMode.VelocityChange: v += f; break;
            }
            return v;
        }

        internal void Integrate(float dt)
        {
            var t = transform;
            if (movePosition != null)
                t.position = movePosition.Value;
            if (moveRotation != null)
                t.rotation = moveRotation.Value;
            movePosition = null;
            moveRotation = null;
            if (isKinematic)
                return;
            velocity = (velocity + (force + (useGravity ? Physics.gravity : Vector3.zero)) * dt) * Math.Max(0, 1 - drag * dt);
            angularVelocity = (angularVelocity + torque * dt) * Math.Max(0, 1 - angularDrag * dt);
            force = torque = Vector3.zero;
            t.position += velocity * dt;
            var w = angularVelocity.magnitude;
            if (w > 1e-7f)
                t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation;
        }
    }

    // Every collider is a box (a mesh collider a unit box); its world bounds enclose the rotated, scaled box.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>(true);

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalExtents => Vector3.one / 2;

        public Bounds bounds
        {
            get
            {
                var t = transform;
                var e = Vector3.Scale(LocalExtents, Abs(t.lossyScale));
                var r = t.rotation;
                var world = Abs(r * Vector3.right) * e.x + Abs(r * Vector3.up) * e.y + Abs(r * Vector3.forward) * e.z;
                return new Bounds(t.TransformPoint(LocalCenter), world * 2);
            }
        }

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalExtents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// A sphere's box scales separately on each axis here, whereas Unity scales a sphere
        /// collider's radius by the largest axis of the lossy scale.
        /// </summary>
        internal override Vector3 LocalExtents => Vector3.one * radius;
    }

    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        // Boxes this close count as touching, like Unity's contact offset.
        const float ContactOffset = 0.01f;

        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> collisionPairs = new HashSet<(Collider, Collider)>();
        static readonly bool[,] ignored = new bool[32, 32];

        internal static void Register(Component c)
        {
            if (c is Collider col)
                colliders.Add(col);
            else if (c is Rigidbody rb)
                bodies.Add(rb);
        }

        internal static void Forget(Component c)
        {
            if (c is Collider col)
                Engine.RemoveRef(colliders, col);
            else if (c is Rigidbody rb)
                Engine.RemoveRef(bodies, rb);
        }

        internal static void Reset()
        {
            colliders.Clear();
            bodies.Clear();
            triggerPairs.Clear();
            collisionPairs.Clear();
            gravity = new Vector3(0, -9.81f, 0);
            Array.Clear(ignored, 0, ignored.Length);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) =>
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;

        static bool Live(Collider c) => c.enabled && !c.destroyed && c.go.activeInHierarchy;

        internal static void Step(float dt)
        {
            foreach (var rb in bodies.ToArray())
                if (!rb.destroyed && rb.go.activeInHierarchy)
                    rb.Integrate(dt);

            var live = colliders.Where(Live).ToArray();
            var boxes = live.Select(c => c.bounds).ToArray();
            var bodyOf = live.Select(c => c.attachedRigidbody).ToArray();
            var touching = new List<(Collider, Collider)>();
            // Any two live colliders on different objects can touch here, even with no rigidbody
            // at all, whereas Unity sends trigger messages only when one of the pair has a
            // rigidbody and collision messages only when one has a non-kinematic rigidbody.
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if (live[i].go != live[j].go && !ignored[live[i].go.layer & 31, live[j].go.layer & 31] && (bodyOf[i] == null || bodyOf[i] != bodyOf[j]) && Overlap(boxes[i], boxes[j], out _, out _, out _))
                        touching.Add((live[i], live[j]));
            var touchSet = new HashSet<(Collider, Collider)>(touching);

            // A pair that stops touching while both stay live leaves the trigger; others are just forgotten.
            foreach (var pair in triggerPairs.ToArray())
                if (!touchSet.Contains(pair))
                {
                    triggerPairs.Remove(pair);
                    if (Live(pair.Item1) && Live(pair.Item2))
                        SendTrigger(pair.Item1, pair.Item2, "OnTriggerExit");
                }
            // Collision pairs that stop touching are dropped with no OnCollisionExit, which Unity
            // would send, and neither triggers nor collisions get the Stay messages that Unity
            // sends every step while a pair keeps touching.
            collisionPairs.IntersectWith(touchSet);

            foreach (var (a, b) in touching)
            {
                if (!Live(a) || !Live(b))
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    if (triggerPairs.Add((a, b)))
                        SendTrigger(a, b, "OnTriggerEnter");
                }
                else
                {
                    if (collisionPairs.Add((a, b)))
                        SendCollision(a, b);
                    Separate(a, b);
                }
            }
        }

        static bool Overlap(Bounds a, Bounds b, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.zero;
            depth = float.MaxValue;
            var lo = Vector3.Max(a.min, b.min);
            var hi = Vector3.Min(a.max, b.max);
            point = (lo + hi) / 2;
            for (int i = 0; i < 3; i++)
            {
                var d = hi[i] - lo[i];
                if (d < -ContactOffset)
                    return false;
                if (d < depth)
                {
                    depth = d;
                    normal = Vector3.zero;
                    normal[i] = a.center[i] >= b.center[i] ? 1 : -1;
                }
            }
            return true;
        }

        // Pushes dynamic bodies out of each other along the shallowest axis and stops motion into the contact.
        static void Separate(Collider a, Collider b)
        {
            Overlap(a.bounds, b.bounds, out var normal, out var depth, out _);
            var ra = a.attachedRigidbody;
            var rb = b.attachedRigidbody;
            bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
            if (depth <= 0 || (!da && !db))
                return;
            float share = da && db ? 0.5f : 1;
            if (da)
                Push(ra, normal, depth * share);
            if (db)
                Push(rb, -normal, depth * share);
        }

        static void Push(Rigidbody rb, Vector3 normal, float depth)
        {
            rb.transform.position += normal * depth;
            var into = Vector3.Dot(rb.velocity, normal);
            if (into < 0)
                rb.velocity -= normal * into;
        }

        // Unity tells the collider's object and, when another, the object of its rigidbody; disabled scripts too.
        static void Deliver(Collider c, string message, Func<object> arg)
        {
            var rb = c.attachedRigidbody;
            foreach (var go in rb != null && rb.go != c.go ? new[] { c.go, rb.go } : new[] { c.go })
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                        if (!mb.destroyed)
                            Engine.Send(mb, message, arg());
        }

        static void SendTrigger(Collider a, Collider b, string message)
        {
            Deliver(a, message, () => b);
            Deliver(b, message, () => a);
        }

        static void SendCollision(Collider a, Collider b)
        {
            Overlap(a.bounds, b.bounds, out var normal, out _, out var point);
            var va = a.attachedRigidbody?.velocity ?? Vector3.zero;
            var vb = b.attachedRigidbody?.velocity ?? Vector3.zero;
            Deliver(a, "OnCollisionEnter", () => Hit(a, b, point, normal, va - vb));
            Deliver(b, "OnCollisionEnter", () => Hit(b, a, point, -normal, vb - va));
        }

        /// <summary>
        /// A collision here always has exactly one contact, at the centre of the overlap of the two
        /// boxes, whereas Unity reports the actual contact points of the shapes.
        /// </summary>
        static Collision Hit(Collider self, Collider other, Vector3 point, Vector3 normal, Vector3 relative) => new Collision
        {
            collider = other,
            relativeVelocity = relative,
            contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } }
        };
    }
}
