// Stand-in for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D (shapes and world bounds only).
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        Vector2 m_Offset;

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        // World axis-aligned box of the shape; z is the object's z with no depth.
        public abstract Bounds bounds { get; }

        /// <summary>
        /// This tests the world axis-aligned bounds, so for a rotated box or a polygon, a point in
        /// a corner of that box counts as inside; Unity tests the shape itself.
        /// </summary>
        public virtual bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }

        protected Bounds BoundsOf(Vector2[] localPoints)
        {
            Transform t = transform;
            if (localPoints.Length == 0) return new Bounds(t.TransformPoint(m_Offset), Vector3.zero);
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (Vector2 p in localPoints)
            {
                Vector3 w = t.TransformPoint(p + m_Offset);
                minX = Math.Min(minX, w.x); maxX = Math.Max(maxX, w.x);
                minY = Math.Min(minY, w.y); maxY = Math.Max(maxY, w.y);
            }
            return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, t.position.z), new Vector3(maxX - minX, maxY - minY, 0f));
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds
        {
            get
            {
                float x = m_Size.x / 2f, y = m_Size.y / 2f;
                return BoundsOf(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        public override Bounds bounds
        {
            get
            {
                float d = worldRadius * 2f;
                return new Bounds(transform.TransformPoint(offset), new Vector3(d, d, 0f));
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            return ((Vector2)transform.TransformPoint(offset) - point).sqrMagnitude <= worldRadius * worldRadius;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        Vector2[] m_Points = new Vector2[0];

        // One path only.
        public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }

        /// <summary>
        /// Any index but 0 throws here; Unity lets pathCount be raised so further paths can be set.
        /// </summary>
        public void SetPath(int index, Vector2[] points)
        {
            if (index != 0) throw new ArgumentOutOfRangeException("index", "Path " + index + " does not exist.");
            this.points = points;
        }

        public override Bounds bounds { get { return BoundsOf(m_Points); } }
    }
}
