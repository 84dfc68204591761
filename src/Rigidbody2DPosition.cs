/*
 * Pose snapshot for a Rigidbody2D object whose Restore stops the body's linear and angular motion
 * before restoring the saved local pose.
 */
using UnityEngine;
public class Rigidbody2DPosition : PositionData3
{
    private Rigidbody2D body;

    public Rigidbody2DPosition(Rigidbody2D target, Transform transform)
        : base(transform)
    {
        body = target;
        base.Save();
    }

    public override void Restore()
    {
        body.velocity = Vector2.zero;
        body.angularVelocity = 0f;
        base.Restore();
    }
}
