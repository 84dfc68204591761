/*
 * 3D counterpart: Restore zeroes the Rigidbody's velocity and angular velocity, then writes back
 * the saved local position and rotation.
 */
using UnityEngine;

public sealed class RigidbodyPosition : PositionData3
{
    private Rigidbody body;

    public RigidbodyPosition(Rigidbody target, Transform transform) : base(transform)
    {
        this.body = target;
        Save();
    }

    public override void Restore(){
        body.velocity = Vector3.zero;
        body.angularVelocity = Vector3.zero;
        base.Restore();
    }
}
