/*
 * Handles what a fighter's weapon does on impact. A hit faster than 3 units/s on an object tagged
 * hitTag plays effects, shoves that object's body and, after 0.4 s, moves this object to the
 * GroundOnly layer. Unless the game is immortal and the owner is not the player, it also sends
 * KillFighter and ignores further such hits until Restore. Other hits on layers 0, 13 or 14 notify
 * the fighter and throw sparks when faster than 5, at most once per 0.3 s.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	
	public Sprite icon;

	public string hitTag { get; set; }
	public string activeLayer { get; set; }

	public Rigidbody2D body { get; private set; }
	public HingeJoint2D hinge { get; private set; }

	Collider2D coll;

	public Fighter fighter { get; set; }

 	float z;
	bool gotHit, gotSparked;

	TrailRenderer trail;

	#region MonoBehaviour

	void Awake() {
		body = GetComponent<Rigidbody2D>();
		coll = GetComponent<Collider2D>();
		hinge = GetComponent<HingeJoint2D>();
		trail = GetComponentInChildren<TrailRenderer>();
		// Replaces any icon set in the inspector with the child's sprite.
		icon = GetComponentInChildren<SpriteRenderer>().sprite;
		trail.transform.SetLocalZ(2);
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		float impactVelocity = coll.relativeVelocity.magnitude;

		if (!gotHit && (coll.collider.CompareTag(hitTag) && impactVelocity > 3f))
		{
			if (!GameManager.Instance.immortal || fighter.type == Fighter.Type.Player)
			{
				gotHit = true;
				
				coll.collider.SendMessage("KillFighter", SendMessageOptions.DontRequireReceiver);
				fighter.SetAnimationTrigger("win");
				fighter.playAttackAnim = false;
			}
			GameManager.Instance.sound.Play(GameManager.Instance.sound.fleshHit.Random(), 1f);

			Vector3 position = coll.contacts[0].point;
			GameManager.Instance.particleManager.stars.Play(position);
			SetCollider(true);
			// The push scales with this weapon's own speed: at 4 units/s the force is 2000 along
			// the reversed first contact normal.
			coll.rigidbody.AddForce(coll.contacts[0].normal * body.velocity.magnitude * -500);
			Invoke("DisableCollider", 0.4f);
		}
		else if (coll.gameObject.layer == 13 
			|| coll.gameObject.layer == 14 
			|| coll.gameObject.layer == 0) 
		{
			
			fighter.HitGround();
			if (!gotSparked && impactVelocity > 5f)
			{	
				Vector3 pos = coll.contacts[0].point;
				GameManager.Instance.particleManager.spark.Emit(pos, impactVelocity);
				
				gotSparked = true;
				Invoke("SetReadyToSpark", 0.30f);
			}
		}
	}
	#endregion

	void DisableCollider()
	{
		SetCollider(false);
	}
	void EnableCollider()
	{
		SetCollider(true);
	}
	void SetReadyToSpark()
	{
		gotSparked = false;
	}

	public void Restore()
	{
		SetCollider(true);
		gotSparked = false;
		body.angularVelocity = 0;
		body.velocity = Vector2.zero;
		gotHit= false;
		hinge.enabled = false;
		hinge.enabled = true;
		trail.Clear();
	}

	public void SetCollider(bool active)
	{
		// activeLayer must already be set by the owner; false always sends the object to the
		// GroundOnly layer.
		coll.gameObject.layer = LayerMask.NameToLayer(active ? activeLayer : "GroundOnly");
	}
}
