// Stand-in for the Unity engine's 2D physics: the collider and rigidbody components and the hit record,
// written from what the game's scripts call.
// Shapes are placed in world space through the transform (position, rotation, lossyScale; z is dropped).
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Collider2D()
        {
            Physics2D.Hook();
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        public bool OverlapPoint(Vector2 point)
        {
            var shape = InWorld ? WorldShape() : null;
            return shape != null && Geometry.Overlap(shape, Shape.Circle(point, 0f));
        }

        // Only enabled colliders on active objects in the scene take part in physics.
        internal bool InWorld
        {
            get { return Alive && enabled && gameObject.activeInHierarchy; }
        }

        // Null when the collider has no area (an empty polygon).
        internal abstract Shape WorldShape();

        internal Vector2 ToWorld(Vector2 local)
        {
            return transform.TransformPoint(local + offset);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Shape WorldShape()
        {
            float x = size.x / 2f, y = size.y / 2f;
            return Shape.Polygon(new[] { ToWorld(new Vector2(-x, -y)), ToWorld(new Vector2(x, -y)), ToWorld(new Vector2(x, y)), ToWorld(new Vector2(-x, y)) });
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape WorldShape()
        {
            var s = transform.lossyScale;
            return Shape.Circle(ToWorld(Vector2.zero), radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }

    // One closed path; it may be concave.
    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points;

        internal override Shape WorldShape()
        {
            if (points == null || points.Length == 0) return null;
            var world = new Vector2[points.Length];
            for (int i = 0; i < points.Length; i++) world[i] = ToWorld(points[i]);
            return Shape.Polygon(world);
        }
    }

    // Moves its own transform in the physics phase; there is no collision response (no caller relies on one).
    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public float mass = 1f;
        public float gravityScale = 1f;
        Vector2 linearVelocity, force;

        internal Rigidbody2D()
        {
            Physics2D.Hook();
        }

        public Vector2 velocity
        {
            get { return bodyType == RigidbodyType2D.Static ? Vector2.zero : linearVelocity; }
            set { linearVelocity = value; }
        }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        // The body's angle is its transform's z rotation, in degrees.
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                var e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        // A continuous force (newtons), applied over the next physics step; only a dynamic body takes it.
        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) this.force += force;
        }

        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Static)
            {
                linearVelocity = force = Vector2.zero;
                return;
            }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                linearVelocity += (Physics2D.gravity * gravityScale + force / Math.Max(mass, 1e-4f)) * dt;
                force = Vector2.zero;
            }
            transform.position += (Vector3)(linearVelocity * dt);
        }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Vector2 normal { get; }
        public float distance { get; }
    }
}
