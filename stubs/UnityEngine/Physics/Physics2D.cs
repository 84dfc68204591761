// Stand-in for UnityEngine.Physics2D, Collision2D and ContactPoint2D (plain stepping, bounds queries, host-reported contacts between layers that meet).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        // The queries' default mask: every layer but Ignore Raycast (2).
        const int DefaultRaycastLayers = ~(1 << 2);

        // Moves every non-kinematic body on an active object by its velocity and angular velocity; no gravity, no joints.
        public static void Simulate(float step)
        {
            // Poses are worked out first and set parents first, so a body under another body is not moved twice.
            var moves = new List<KeyValuePair<int, Rigidbody2D>>();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.isKinematic) continue;
                int depth = 0;
                for (Transform t = body.transform.parent; t != null; t = t.parent) depth++;
                moves.Add(new KeyValuePair<int, Rigidbody2D>(depth, body));
            }
            var poses = new Vector3[moves.Count];
            var turns = new Quaternion[moves.Count];
            for (int i = 0; i < moves.Count; i++) moves[i].Value.NextPose(step, out poses[i], out turns[i]);
            foreach (int i in Enumerable.Range(0, moves.Count).OrderBy(k => moves[k].Key))
            {
                Transform t = moves[i].Value.transform;
                t.rotation = turns[i];
                t.position = poses[i];
            }
        }

        // Each side gets a Collision2D about the other; relative velocity and normal are given as a sees them.
        public static void ReportContact(Collider2D a, Collider2D b, Vector2 relativeVelocity, Vector2 point, Vector2 normal)
        {
            if (a == null || b == null || !a.enabled || !b.enabled) return;
            if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
            if ((PlayerLoop.layerCollisionMasks[a.gameObject.layer] & 1 << b.gameObject.layer) == 0) return;
            Collision2D forA = Contact(b, relativeVelocity, point, normal);
            Collision2D forB = Contact(a, -relativeVelocity, point, -normal);
            a.gameObject.SendMessage("OnCollisionEnter2D", forA, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage("OnCollisionEnter2D", forB, SendMessageOptions.DontRequireReceiver);
        }

        static Collision2D Contact(Collider2D other, Vector2 relativeVelocity, Vector2 point, Vector2 normal)
        {
            return new Collision2D
            {
                collider = other,
                rigidbody = other.attachedRigidbody,
                relativeVelocity = relativeVelocity,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal } }
            };
        }

        static List<Collider2D> Query(System.Func<Collider2D, bool> hit)
        {
            var found = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0 && hit(c)) found.Add(c);
            return found;
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            List<Collider2D> found = Query(c => c.OverlapPoint(point));
            return found.Count > 0 ? found[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Query(c => c.OverlapPoint(point)).ToArray();
        }

        // Fills results up to its length; returns how many were written.
        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results)
        {
            List<Collider2D> found = Query(c => c.OverlapPoint(point));
            int n = System.Math.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        // Colliders whose bounds come within radius of the point.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Query(c =>
            {
                Bounds b = c.bounds;
                Vector2 closest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                return (closest - point).sqrMagnitude <= radius * radius;
            }).ToArray();
        }
    }
}
