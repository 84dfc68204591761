/*
 * A jointed ragdoll part that, on every physics step, applies torque to turn its Rigidbody2D
 * toward the rotation of a matching avatar transform. Init and SetAvatar must both run before
 * FixedUpdate, which reads the avatar and the Flippable component.
 */
using UnityEngine;

public class BodyPart : MonoBehaviour {
	public new Rigidbody2D body { get; private set; }
	public HingeJoint2D hinge { get; private set; }
	public bool dead { get; set; }
	public Transform cachedTransform { get; private set; }

	public float gainConstant;
	public bool local;
	public bool animateBody = true;
	public bool flipped;
	public float desired;
	public float current;
	public float angVelocity;
	public float inertia = 1f;

	private Transform COM;
	private Flippable flippable;
	private Transform avatar;

	/// <summary>
	/// Caches the body, hinge and transform. Inertia is overridden only for animated parts.
	/// </summary>
	public virtual void Init() {
		body = GetComponent<Rigidbody2D>();
		hinge = GetComponent<HingeJoint2D>();
		COM = transform.FindChild("COM");
		cachedTransform = transform;
		if (animateBody) {
			body.inertia = inertia;
		}

		// The COM child is optional. When present, its local position becomes the body's centre of
		// mass.
		if (COM != null) {
			body.centerOfMass = COM.localPosition;
		}
		flippable = GetComponent<Flippable>();
	}

	public void SetAvatar(Transform a) {
		avatar = a;
	}

	public void FixedUpdate() {
		if (animateBody && !dead) {
			// Local parts follow the avatar's local angle, and others follow its world angle. When
			// flipped, the target is mirrored by negating it, so an avatar at 30 degrees gives
			// -30.
			float desiredRotation = local? avatar.localEulerAngles.z: avatar.eulerAngles.z;
			if (flippable.flipped) {
				desiredRotation *= -1;
			}
			if (local) {
				Helper.AddTorqueTowardsLocal(body, cachedTransform, desiredRotation, gainConstant);
			}else {
				Helper.AddTorqueTowards(body, cachedTransform, desiredRotation, gainConstant);
			}
		}
	}
}
