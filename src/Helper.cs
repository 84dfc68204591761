using UnityEngine;

public static class Helper
{
    /// <summary>
    /// Maps an angle into [-180, 180): 190 becomes -170, and 180 becomes -180.
    /// </summary>
    public static float To180Angle(float angle)
    {
        while (angle < -180f)
        {
            angle += 360f;
        }
        while (angle >= 180.0f)
        {
            angle -= 360f;
        }
        return angle;
    }

    public static void AddTorqueTowardsLocal (Rigidbody2D body, Transform t, float angle, float gainConstant)
    {
        // LerpAngle with t above 1 clamps to the target along the shortest arc. Torque works like
        // a spring on the angle error, damped by angular velocity.
        angle = Mathf.LerpAngle(t.localEulerAngles.z, angle, 1000f );

        body.AddTorque((t.localEulerAngles.z - angle) * -gainConstant - body.angularVelocity);
	}

	public static void AddTorqueTowards (Rigidbody2D body, Transform t, float angle, float gainConstant)
	{
		angle = Mathf.LerpAngle(t.eulerAngles.z, angle, 90f);

		body.AddTorque((t.eulerAngles.z - angle) * -gainConstant - body.angularVelocity);
	}

	public static void FlipTransform(Transform transform, Vector2 dir, bool rotateY = false)
	{
		Vector3 p = Vector3.Reflect(transform.localPosition, dir);
		p.z = transform.localPosition.z;
		transform.localPosition = p;

		Vector3 s = transform.localEulerAngles;
		if (rotateY) //for menu arrow
		{
			s.y = s.y > 0 ? 0 : 180;
		}
		else
		{
			// Mirrors the z rotation and wraps it: 30 becomes -30, and 200 becomes 160.
			s.z = To180Angle(s.z * -1);
		}
		transform.localEulerAngles = s;
	}
}
