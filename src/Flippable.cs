/*
 * Mirrors a physics body part across a direction. Init caches its anchored joints, polygon
 * collider path, collider and child renderers that have no Flippable of their own. Flip reflects
 * the transform, joint anchors, polygon points, collider offset and cached child sprites across
 * dir, and toggles flipped and direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Flippable : MonoBehaviour {

	AnchoredJoint2D[] _joints;
	PolygonCollider2D _polygon;
	Collider2D _coll;
	Transform	_transform;

	List<Transform> _sprites;

	Vector2[]	_polygonPath;

	public bool		flipped;

	public int direction;

	void Awake()
	{
		Init ();
	}

	void Init()
	{
		direction = 1;

		_joints = GetComponents<AnchoredJoint2D>();
		_polygon = GetComponent<PolygonCollider2D>();
		_coll = GetComponent<Collider2D>();
		_transform = transform;

		_sprites = new List<Transform>(transform.childCount);
		if (_polygon)
		{
			// Flip reflects this array in place and writes it back as path 0 only.
			_polygonPath = _polygon.points;
		}

		for (int i = 0; i < _transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			// Children with their own Flippable are skipped, so they are flipped by their own
			// component rather than twice.
			if (child.GetComponent<Renderer>() != null && child.GetComponent<Flippable>() == null)
				_sprites.Add (child);
		}

		FixJoints ();
	}

	void FixJoints()
	{
		for (int i = 0; i < _joints.Length; ++i)
		{
			AnchoredJoint2D joint = _joints[i];
			// With automatic configuration on, the physics engine derives the connected anchor
			// itself, which would override the reflected value Flip assigns.
			joint.autoConfigureConnectedAnchor = false;
		}
	}

	HingeJoint2D ReplaceHinge(HingeJoint2D hinge, JointAngleLimits2D limits)
	{
		HingeJoint2D newHinge = gameObject.AddComponent<HingeJoint2D> ();

		if (hinge.useLimits) {
			newHinge.limits = limits;
			newHinge.useLimits = true;
		}

		newHinge.anchor = hinge.anchor;
		newHinge.connectedBody = hinge.connectedBody;
		newHinge.connectedAnchor = hinge.connectedAnchor;

		GameObject.Destroy (hinge);

		return newHinge;
	}

	/// <summary>
	/// Reflecting the body also reverses rotation sense, so hinge limits are negated and swapped.
	/// </summary>
	public void Flip(Vector2 dir)
	{
		flipped = !flipped;

		Helper.FlipTransform (_transform, dir);
		direction *= -1;
		foreach (AnchoredJoint2D joint in _joints)
		{
			// Example: reflecting (2, 1) across Vector2.left gives (-2, 1).
			joint.connectedAnchor = Vector2.Reflect(joint.connectedAnchor, dir);
			joint.anchor = Vector2.Reflect (joint.anchor, dir);

			HingeJoint2D hinge = joint as HingeJoint2D;
			if (hinge && hinge.useLimits)
			{
				hinge.limits = new JointAngleLimits2D () {
					min = hinge.limits.max * -1,
					max = hinge.limits.min * -1
				}; 
			}
		}

		if (_polygon != null)
		{
			for (int i = 0; i < _polygon.points.Length; ++i)
			{
				_polygonPath[i] = Vector2.Reflect(_polygonPath[i], dir);
			}
			_polygon.SetPath(0, _polygonPath);
		}

		if (_coll != null)
		{
			_coll.offset = Vector2.Reflect(_coll.offset, dir);
		}

		foreach (Transform child in _sprites) 
		{
			Helper.FlipTransform (child, dir,true);
		}
	}
}
