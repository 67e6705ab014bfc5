// Stand-in for UnityEngine (the Unity engine): plain 2D physics, bodies moved by velocity and gravity, circle and box colliders, enter messages, no bounce.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>No ray casting here: always an empty hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity) => default;
    }

    public struct RaycastHit2D
    {
        public Vector2 normal;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider; // the other object's collider
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity; // degrees per second
        public float mass = 1;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        Vector2 force;
        float torque;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            // An impulse changes angular velocity by torque over mass, while Unity divides by the
            // body's rotational inertia, so spins can differ in size.
            if (mode == ForceMode2D.Impulse) angularVelocity += t / mass * Mathf.Rad2Deg;
            else torque += t;
        }

        internal bool moving => (constraints & RigidbodyConstraints2D.FreezePosition) != RigidbodyConstraints2D.FreezePosition;

        internal void Step(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
            force = Vector2.zero;
            torque = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0;
            if (velocity != Vector2.zero) transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.Rotate(0, 0, angularVelocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 center => transform.TransformPoint(offset);
        internal Vector2 absScale { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

        /// <summary>The point of this shape nearest to p (p itself when inside).</summary>
        public abstract Vector2 ClosestPoint(Vector2 p);
        internal abstract Vector2 halfExtents { get; } // of the axis-aligned bounds
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius => radius * Mathf.Max(absScale.x, absScale.y);

        public override Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 c = center, d = p - c;
            float r = worldRadius;
            return d.magnitude <= r ? p : c + d.normalized * r;
        }
        internal override Vector2 halfExtents => new Vector2(worldRadius, worldRadius);
    }

    /// <summary>A box turned with its object about z.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        Vector2 half => new Vector2(size.x * absScale.x / 2, size.y * absScale.y / 2);
        float angle => transform.eulerAngles.z;

        public override Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 c = center, h = half;
            Vector2 l = Quaternion.Euler(0, 0, -angle) * (Vector3)(p - c);
            l = new Vector2(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y));
            return c + (Vector2)(Quaternion.Euler(0, 0, angle) * (Vector3)l);
        }
        internal override Vector2 halfExtents
        {
            get
            {
                Vector2 h = half;
                float a = angle * Mathf.Deg2Rad, cos = Mathf.Abs(Mathf.Cos(a)), sin = Mathf.Abs(Mathf.Sin(a));
                return new Vector2(h.x * cos + h.y * sin, h.x * sin + h.y * cos);
            }
        }
    }

    public static partial class Host
    {
        struct Pair : IEquatable<Pair>
        {
            public Collider2D a, b;
            public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }

        // Pairs overlapping after the last step, and pairs that parted in it (rechecked at the end of the frame).
        static HashSet<Pair> touching = new HashSet<Pair>(), parted = new HashSet<Pair>();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (b is CircleCollider2D) (a, b) = (b, a);
            if (a is CircleCollider2D circle)
            {
                Vector2 c = circle.center;
                float r = circle.worldRadius;
                return (b.ClosestPoint(c) - c).sqrMagnitude < r * r;
            }
            // Two boxes are compared by their axis-aligned bounds, so turned boxes count as
            // touching sooner than Unity's exact shape test would find.
            Vector2 d = a.center - b.center, e = a.halfExtents + b.halfExtents;
            return Mathf.Abs(d.x) < e.x && Mathf.Abs(d.y) < e.y;
        }

        static bool Live(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static partial void PhysicsStep(float dt)
        {
            if (dt <= 0) return;
            var cols = new List<Collider2D>();
            var owners = new List<Rigidbody2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject g in SceneObjects)
            {
                if (!g.activeInHierarchy) continue;
                bodies.AddRange(g.GetComponents<Rigidbody2D>());
                foreach (Collider2D c in g.GetComponents<Collider2D>())
                    if (Live(c)) { cols.Add(c); owners.Add(c.attachedRigidbody); }
            }
            foreach (Rigidbody2D b in bodies)
                if (b) b.Step(dt);

            var now = new HashSet<Pair>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (owners[i] == null && owners[j] == null || owners[i] == owners[j] || cols[i].gameObject == cols[j].gameObject) continue;
                    if (Overlap(cols[i], cols[j])) now.Add(new Pair { a = cols[i], b = cols[j] });
                }
            var fresh = new List<Pair>();
            foreach (Pair p in now) if (!touching.Contains(p)) fresh.Add(p);
            foreach (Pair p in touching) if (!now.Contains(p)) parted.Add(p);
            touching = now;
            foreach (Pair p in fresh)
            {
                Enter(p.a, p.b);
                Enter(p.b, p.a);
            }
        }

        // The moving body of `self` is told that its collider began to touch `other`.
        static void Enter(Collider2D self, Collider2D other)
        {
            if (!Live(self) || !Live(other)) return;
            Rigidbody2D body = self.attachedRigidbody;
            // Only a collider whose body can move is told here, while Unity also sends the enter
            // message to a collider without a body when a moving body hits it.
            if (body == null || !body.moving) return;
            object arg = other;
            string message = "OnTriggerEnter2D";
            if (!self.isTrigger && !other.isTrigger)
            {
                message = "OnCollisionEnter2D";
                // The collision carries a single contact point, the other collider's point nearest
                // this collider's centre, where Unity fills in the points of the actual contact.
                arg = new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = other.ClosestPoint(self.center) } } };
            }
            Send(self.gameObject, message, arg);
            if (body.gameObject != self.gameObject) Send(body.gameObject, message, arg);
        }

        // A pair that parted during the step but overlaps again once Update has run (an object
        // following a body) stays a continuing contact, not a new one.
        static void RecheckPairs()
        {
            foreach (Pair p in parted)
                if (Live(p.a) && Live(p.b) && Overlap(p.a, p.b)) touching.Add(p);
            parted.Clear();
        }

        static void ResetPhysics()
        {
            touching.Clear();
            parted.Clear();
            Physics2D.gravity = new Vector2(0, -9.81f);
        }
    }
}
