// Stand-in for the Unity engine's 2D physics: gravity, the queries the game calls, and the physics phase of a
// frame (rigidbodies move, then trigger enter/exit messages), written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Every layer except Ignore Raycast (2).
        internal const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        // The trigger pairs that overlapped in the last physics phase.
        static List<(long key, Collider2D a, Collider2D b)> touching = new List<(long, Collider2D, Collider2D)>();

        static Physics2D()
        {
            Engine.Physics += Step;
            Engine.Resetting += () => touching.Clear();
        }

        // Called by the components so that the physics phase is hooked before the first frame needs it.
        internal static void Hook()
        {
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(Shape.Circle(origin, 0f), direction, results, distance, layerMask);
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(Shape.Circle(origin, radius), direction, results, distance, layerMask);
        }

        // angle: the box's rotation in degrees about its centre.
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            float c = MathF.Cos(angle * Mathf.Deg2Rad), s = MathF.Sin(angle * Mathf.Deg2Rad);
            var corners = new[] { new Vector2(-1f, -1f), new Vector2(1f, -1f), new Vector2(1f, 1f), new Vector2(-1f, 1f) }
                .Select(k => new Vector2(k.x * size.x / 2f, k.y * size.y / 2f))
                .Select(p => origin + new Vector2(p.x * c - p.y * s, p.x * s + p.y * c))
                .ToArray();
            return Cast(Shape.Polygon(corners), direction, results, distance, layerMask);
        }

        // Sorted by increasing z of the colliders' objects.
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var probe = Shape.Circle(point, 0f);
            return Colliders(layerMask)
                .Where(c => c.WorldShape() is Shape shape && Geometry.Overlap(shape, probe))
                .OrderBy(c => c.transform.position.z)
                .ToArray();
        }

        // Triggers are hit too; a cast that starts inside a collider hits it at distance 0,
        // so a cast of distance 0 is an overlap at the origin. Results are sorted by distance.
        static int Cast(Shape shape, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
            {
                var target = c.WorldShape();
                if (target == null) continue;
                var hit = Geometry.Cast(shape, dir, Math.Max(distance, 0f), target);
                if (hit != null) hits.Add(new RaycastHit2D(c, hit.point, hit.normal, hit.t));
            }
            int n = 0;
            foreach (var h in hits.OrderBy(h => h.distance))
            {
                if (n == results.Length) break;
                results[n++] = h;
            }
            return n;
        }

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Engine.LiveComponents().OfType<Collider2D>().Where(c => c.InWorld && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        // The physics phase: bodies move, then trigger pairs are compared with the last phase's.
        static void Step()
        {
            var components = Engine.LiveComponents();
            foreach (var body in components.OfType<Rigidbody2D>())
            {
                if (body.Alive && body.gameObject.activeInHierarchy) body.Step(Time.deltaTime);
            }

            var colliders = components.OfType<Collider2D>().Where(c => c.InWorld).ToList();
            var shapes = colliders.Select(c => c.WorldShape()).ToList();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new List<(long key, Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!Moves(bodies[i]) && !Moves(bodies[j])) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (shapes[i] == null || shapes[j] == null || !Geometry.Overlap(shapes[i], shapes[j])) continue;
                    now.Add((Key(a, b), a, b));
                }
            }

            var before = touching;
            touching = now;
            var nowKeys = new HashSet<long>(now.Select(p => p.key));
            var beforeKeys = new HashSet<long>(before.Select(p => p.key));
            // A destroyed collider leaves without a callback: its object can no longer be read.
            foreach (var p in before.Where(p => !nowKeys.Contains(p.key) && p.a.Alive && p.b.Alive))
            {
                Send(p.a, "OnTriggerExit2D", p.b);
                Send(p.b, "OnTriggerExit2D", p.a);
            }
            foreach (var p in now.Where(p => !beforeKeys.Contains(p.key)))
            {
                Send(p.a, "OnTriggerEnter2D", p.b);
                Send(p.b, "OnTriggerEnter2D", p.a);
            }
        }

        // A static body counts as no body: two colliders without a moving body never meet.
        static bool Moves(Rigidbody2D body)
        {
            return body != null && body.bodyType != RigidbodyType2D.Static;
        }

        static long Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return ((long)Math.Min(x, y) << 32) | (uint)Math.Max(x, y);
        }

        // To the scripts on the collider's object and on its rigidbody's object; disabled scripts get it too,
        // scripts on an inactive or destroyed object do not.
        static void Send(Collider2D self, string message, Collider2D other)
        {
            if (!self.Alive || !self.gameObject.activeInHierarchy) return;
            var body = self.attachedRigidbody;
            Deliver(self.gameObject, message, other);
            if (body != null && body.gameObject != self.gameObject) Deliver(body.gameObject, message, other);
        }

        static void Deliver(GameObject target, string message, Collider2D other)
        {
            foreach (var script in target.GetComponents<MonoBehaviour>())
            {
                if (script.Alive) Messages.Call(script, message, other);
            }
        }
    }

    // A shape in world space: a polygon (points, may be concave) or, when points is null, a circle (radius 0 is a point).
    internal sealed class Shape
    {
        internal Vector2[] points;
        internal Vector2 center;
        internal float radius;
        internal Vector2 min, max;

        internal static Shape Circle(Vector2 center, float radius)
        {
            var r = new Vector2(radius, radius);
            return new Shape { center = center, radius = radius, min = center - r, max = center + r };
        }

        internal static Shape Polygon(Vector2[] points)
        {
            var shape = new Shape { points = points, min = points[0], max = points[0] };
            foreach (var p in points)
            {
                shape.min = new Vector2(Math.Min(shape.min.x, p.x), Math.Min(shape.min.y, p.y));
                shape.max = new Vector2(Math.Max(shape.max.x, p.x), Math.Max(shape.max.y, p.y));
            }
            shape.center = (shape.min + shape.max) / 2f;
            return shape;
        }

        internal IEnumerable<Vector2[]> Edges()
        {
            for (int i = 0; i < points.Length; i++) yield return new[] { points[i], points[(i + 1) % points.Length] };
        }
    }

    internal sealed class CastHit
    {
        internal float t;
        internal Vector2 point, normal;
    }

    // Overlap and swept tests. Touching counts as overlapping.
    internal static class Geometry
    {
        const float Eps = 1e-5f;

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        internal static bool Overlap(Shape a, Shape b)
        {
            if (a.max.x < b.min.x - Eps || b.max.x < a.min.x - Eps || a.max.y < b.min.y - Eps || b.max.y < a.min.y - Eps) return false;
            if (a.points == null && b.points == null) return (a.center - b.center).magnitude <= a.radius + b.radius + Eps;
            if (a.points == null) return CirclePolygon(a, b);
            if (b.points == null) return CirclePolygon(b, a);
            foreach (var e in a.Edges())
            {
                foreach (var f in b.Edges())
                {
                    if (SegmentsMeet(e[0], e[1], f[0], f[1])) return true;
                }
            }
            return Contains(b.points, a.points[0]) || Contains(a.points, b.points[0]);
        }

        static bool CirclePolygon(Shape circle, Shape polygon)
        {
            if (Contains(polygon.points, circle.center)) return true;
            return polygon.Edges().Any(e => SegmentDistance(circle.center, e[0], e[1]) <= circle.radius + Eps);
        }

        // Even-odd rule; a point on an edge is inside.
        static bool Contains(Vector2[] p, Vector2 q)
        {
            bool inside = false;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
            {
                if (SegmentDistance(q, p[j], p[i]) <= Eps) return true;
                if ((p[i].y > q.y) != (p[j].y > q.y) && q.x < p[j].x + (q.y - p[j].y) * (p[i].x - p[j].x) / (p[i].y - p[j].y)) inside = !inside;
            }
            return inside;
        }

        static float SegmentDistance(Vector2 q, Vector2 a, Vector2 b)
        {
            var e = b - a;
            float len = Dot(e, e);
            float t = len > 0f ? Math.Clamp(Dot(q - a, e) / len, 0f, 1f) : 0f;
            return (a + e * t - q).magnitude;
        }

        static bool SegmentsMeet(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(b - a, c - a), d2 = Cross(b - a, d - a), d3 = Cross(d - c, a - c), d4 = Cross(d - c, b - c);
            if (d1 * d2 < 0f && d3 * d4 < 0f) return true;
            return SegmentDistance(c, a, b) <= Eps || SegmentDistance(d, a, b) <= Eps || SegmentDistance(a, c, d) <= Eps || SegmentDistance(b, c, d) <= Eps;
        }

        // Moves shape along dir (a unit vector, or zero) up to distance; the first contact with target, or null.
        internal static CastHit Cast(Shape shape, Vector2 dir, float distance, Shape target)
        {
            if (Overlap(shape, target)) return new CastHit { t = 0f, point = shape.center, normal = -dir };
            if (dir == Vector2.zero || distance <= 0f) return null;
            var best = new CastHit { t = float.NaN };
            if (shape.points == null)
            {
                CastCircle(shape.center, shape.radius, dir, distance, target, best);
            }
            else if (target.points == null)
            {
                // The polygon meets the circle when the circle, moving the other way, meets the polygon.
                CastCircle(target.center, target.radius, -dir, distance, shape, best);
                if (!float.IsNaN(best.t))
                {
                    best.point += dir * best.t;
                    best.normal = -best.normal;
                }
            }
            else
            {
                foreach (var v in shape.points)
                {
                    foreach (var e in target.Edges()) Offer(best, distance, RaySegment(v, dir, e[0], e[1]), t => v + dir * t, Facing(e, dir));
                }
                foreach (var w in target.points)
                {
                    foreach (var e in shape.Edges()) Offer(best, distance, RaySegment(w, -dir, e[0], e[1]), t => w, Facing(e, dir));
                }
            }
            return float.IsNaN(best.t) ? null : best;
        }

        // A circle (or point) moving along dir against a circle or a polygon; the normal faces the mover.
        static void CastCircle(Vector2 o, float r, Vector2 dir, float distance, Shape target, CastHit best)
        {
            if (target.points == null)
            {
                float t = RayCircle(o, dir, target.center, r + target.radius);
                var n = (o + dir * Math.Max(t, 0f) - target.center).normalized;
                Offer(best, distance, t, _ => target.center + n * target.radius, n);
                return;
            }
            foreach (var e in target.Edges())
            {
                var n = Facing(e, dir);
                if (r <= 0f)
                {
                    Offer(best, distance, RaySegment(o, dir, e[0], e[1]), t => o + dir * t, n);
                    continue;
                }
                Offer(best, distance, RaySegment(o, dir, e[0] + n * r, e[1] + n * r), t => o + dir * t - n * r, n);
                foreach (var corner in e)
                {
                    float t = RayCircle(o, dir, corner, r);
                    Offer(best, distance, t, _ => corner, (o + dir * Math.Max(t, 0f) - corner).normalized);
                }
            }
        }

        static void Offer(CastHit best, float distance, float t, Func<float, Vector2> point, Vector2 normal)
        {
            if (t < 0f || t > distance || (!float.IsNaN(best.t) && t >= best.t)) return;
            best.t = t;
            best.point = point(t);
            best.normal = normal;
        }

        // The edge's unit normal on the side that faces against dir.
        static Vector2 Facing(Vector2[] edge, Vector2 dir)
        {
            var e = edge[1] - edge[0];
            var n = new Vector2(-e.y, e.x).normalized;
            return Dot(n, dir) > 0f ? -n : n;
        }

        // Distance along the ray to the segment, or -1.
        static float RaySegment(Vector2 o, Vector2 dir, Vector2 a, Vector2 b)
        {
            var e = b - a;
            float den = Cross(dir, e);
            if (Math.Abs(den) < 1e-12f) return -1f;
            var ao = a - o;
            float t = Cross(ao, e) / den, u = Cross(ao, dir) / den;
            return u >= 0f && u <= 1f && t >= 0f ? t : -1f;
        }

        // Distance along the ray to the circle, or -1.
        static float RayCircle(Vector2 o, Vector2 dir, Vector2 c, float r)
        {
            var m = o - c;
            float b = Dot(m, dir), k = Dot(m, m) - r * r;
            if (k <= 0f) return 0f;
            float disc = b * b - k;
            if (disc < 0f) return -1f;
            float t = -b - MathF.Sqrt(disc);
            return t >= 0f ? t : -1f;
        }
    }
}
