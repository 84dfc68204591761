// Stand-in for UnityEngine.Rigidbody (3D body: plain velocity state, nothing simulates it).
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        [System.NonSerialized] Vector3 m_Velocity, m_AngularVelocity;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
    }
}
