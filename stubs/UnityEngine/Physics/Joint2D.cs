// Stand-in for UnityEngine.Joint2D, AnchoredJoint2D, HingeJoint2D and JointAngleLimits2D (settings only; no joint solving).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct JointAngleLimits2D
    {
        public float min, max;
    }

    public abstract class Joint2D : Behaviour
    {
        Rigidbody2D m_ConnectedBody;

        public Rigidbody2D connectedBody { get { return m_ConnectedBody; } set { m_ConnectedBody = value; } }
    }

    public abstract class AnchoredJoint2D : Joint2D
    {
        Vector2 m_Anchor, m_ConnectedAnchor;
        bool m_AutoConfigureConnectedAnchor = true;

        public Vector2 anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public bool autoConfigureConnectedAnchor { get { return m_AutoConfigureConnectedAnchor; } set { m_AutoConfigureConnectedAnchor = value; } }

        // Auto-configured: the anchor's world point in the connected body's space (world space without a body).
        public Vector2 connectedAnchor
        {
            get
            {
                if (!m_AutoConfigureConnectedAnchor) return m_ConnectedAnchor;
                Vector3 world = transform.TransformPoint(m_Anchor);
                return connectedBody != null ? connectedBody.transform.InverseTransformPoint(world) : world;
            }
            set { m_ConnectedAnchor = value; }
        }
    }

    public sealed class HingeJoint2D : AnchoredJoint2D
    {
        bool m_UseLimits;
        JointAngleLimits2D m_Limits;

        public bool useLimits { get { return m_UseLimits; } set { m_UseLimits = value; } }
        public JointAngleLimits2D limits { get { return m_Limits; } set { m_Limits = value; } }
    }
}
