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

	public static T Random<T>(this T[] array)
	{
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	/// <summary>
	/// World width and height of an orthographic camera's view.
	/// </summary>
	public static Vector2 GetSize(this Camera camera)
	{
		float height = camera.orthographicSize * 2f;
		return new Vector2(height * camera.aspect, height);
	}

	/// <summary>
	/// Reparents keeping the world position and the local scale, which SetParent alone would
	/// change to keep the world scale.
	/// </summary>
	public static void SetParentAndKeepScale(this Transform transform, Transform parent)
	{
		Vector3 scale = transform.localScale;
		transform.SetParent(parent);
		transform.localScale = scale;
	}

	public static void SetLocalZ(this Transform transform, float z)
	{
		Vector3 p = transform.localPosition;
		p.z = z;
		transform.localPosition = p;
	}

	/// <summary>
	/// Sets the connected anchor to where the anchor is now, so the joint holds the present pose.
	/// </summary>
	public static void JoinAnchors(this HingeJoint2D joint)
	{
		joint.autoConfigureConnectedAnchor = false;
		Vector3 anchor = joint.transform.TransformPoint(joint.anchor);
		joint.connectedAnchor = joint.connectedBody != null ? joint.connectedBody.transform.InverseTransformPoint(anchor) : anchor;
	}
}
