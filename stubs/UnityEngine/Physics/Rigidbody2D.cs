// Stand-in for UnityEngine.Rigidbody2D (plain state; forces change velocity; moved by Physics2D.Simulate).
using System;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        // Runtime motion is not serialized: a copy starts at rest.
        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] float m_AngularVelocity;            // degrees per second
        float m_Mass = 1f;
        float m_Inertia = -1f;              // below 0: from the colliders on this object
        Vector2 m_CenterOfMass;             // local
        bool m_IsKinematic;

        public Vector2 position { get { return transform.position; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public float angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = Math.Max(value, 0.0001f); } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public Vector2 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }

        // Set explicitly, or the moment of the first collider's shape about its centre for this mass.
        public float inertia
        {
            get
            {
                if (m_Inertia >= 0f) return m_Inertia;
                Collider2D c = GetComponent<Collider2D>();
                if (c == null) return m_Mass;
                if (c is CircleCollider2D) { float r = c.bounds.extents.x; return m_Mass * r * r / 2f; }
                Vector3 s = c.bounds.size;
                return m_Mass * (s.x * s.x + s.y * s.y) / 12f;
            }
            set { m_Inertia = Math.Max(value, 0.0001f); }
        }

        // A force acting for one fixed step.
        public void AddForce(Vector2 force)
        {
            if (m_IsKinematic) return;
            m_Velocity += force * (Time.fixedDeltaTime / m_Mass);
        }

        public void AddTorque(float torque)
        {
            if (m_IsKinematic) return;
            m_AngularVelocity += torque * Time.fixedDeltaTime / inertia * Mathf.Rad2Deg;
        }

        // The world pose after one step: the centre of mass moves by velocity, the body turns about it.
        internal void NextPose(float dt, out Vector3 position, out Quaternion rotation)
        {
            Transform t = transform;
            Vector3 com = t.TransformPoint(m_CenterOfMass) + (Vector3)(m_Velocity * dt);
            rotation = Quaternion.Euler(0f, 0f, m_AngularVelocity * dt) * t.rotation;
            position = com - rotation * Vector3.Scale(t.lossyScale, m_CenterOfMass);
        }
    }
}
