/*
 * Drives an enemy that seeks the first active pickup among the level's collidable objects. It
 * rummages over that pickup, then carries it toward a screen edge, and it retreats to its start
 * point if the pickup disappears. FixedUpdate picks or refreshes MoveTarget and lets the base
 * class move and animate, while Rummage, CheckLost and GetClosestEdge rewrite the same target and
 * flag fields. A living zombie kills it on contact; after that it stays pinned where it died and
 * destroys itself once no camera renders it.
 */
using UnityEngine;
using System.Collections;

public class StealthBandit : MovingCollidableObject {
	public bool bIsDead;
	public AudioClip deathSound;
	protected Vector3 DeathPosition;

	public Vector3 StartPos;
	public AudioClip pickupSound;
	public CollidableObject pickup;
	public Pickup holding;
	/// <summary>
	/// bPickupGot is set as soon as rummaging starts, not when the pickup is taken; bPickupLost
	/// switches facing to the "Back" animations and reverses the angle.
	/// </summary>
	public bool bFoundPickup, bPickupGot, bPickupLost, bRummaging;
	public float radDelay, radLastTime;
	public GameObject greenFlash;
	public AudioClip radTouchSound;

	// Use this for initialization
	public override void Start () {
		bIsDead = false;
		MoveTarget = transform.localPosition;
		StartPos = transform.localPosition;
	}

	public override void OnTriggerEnter(Collider other) {
		// Only colliders on layer 14 trigger avoidance, and only while alive.
		if (!bIsDead && other.gameObject.layer == 14) {
			BaseHandleAvoid(other.GetComponent<SphereCollider>());
		}
	}

	public override void OnTriggerStay(Collider other) {
		base.OnTriggerStay(other);
		if (other.GetComponent<RadiationDrip>() || other.GetComponent<RadiationPool>() || 
		    (other.transform.parent && other.transform.parent.GetComponent<RadiationPool>())) {
			// Throttled by real time rather than scaled game time: with radDelay 0.5 and a touch
			// at 10.0 s, the next touch registers only after 10.5 s.
			if (radDelay + radLastTime < Time.realtimeSinceStartup) {
				radLastTime = Time.realtimeSinceStartup;
				TouchedRadiation();
			}
		}
	}

	public void OnCollisionEnter(Collision other) {
		if (other.gameObject.GetComponent<Zombie>() && !other.gameObject.GetComponent<Zombie>().bIsDead) {
			Die();
			other.gameObject.GetComponent<Zombie>().StartEat();
		}
	}

	public void TouchedRadiation() {
		greenFlash.SetActive(true);
		StartCoroutine(CloseGreenFlash());
		AudioManager.Instance.PlaySoundEffect(radTouchSound);
	}

	public IEnumerator CloseGreenFlash() {
		yield return new WaitForSeconds(0.1f);
		greenFlash.SetActive(false);
	}

	public void StartRummage() {
		if (bRummaging) return;
		StartCoroutine(Rummage());
	}
	
	public IEnumerator Rummage() {
		GetComponent<PackedSprite>().DoAnim("Rummage");
		// bRummaging stops FixedUpdate from moving or retargeting for the whole coroutine.
		bRummaging = true;
		bPickupGot = true;
		yield return new WaitForSeconds(1.5f);
		// If the pickup vanished during the 1.5 s wait, CheckLost has already sent the bandit
		// home, so only the got flag is undone.
		if (!CheckLost()) {
			AudioManager.Instance.PlaySoundEffect(pickupSound);
			// Parenting and hiding the pickup makes the bandit carry it; Die unparents it and
			// shows it again.
			pickup.transform.parent = transform;
			pickup.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.5f);
			GetClosestEdge();
		}
		else
			bPickupGot = false;
		bRummaging = false;
	}

	public virtual void Die() {
		// Coroutines stop before the dead check, so a rummage cannot finish after death, even on a
		// repeated call.
		StopAllCoroutines();
		if (bIsDead) return;
		if (bPickupGot && pickup != null) {
			pickup.gameObject.SetActive(true);
			if (pickup.transform.parent == transform) pickup.transform.parent = null;
		}
		bIsDead = true;
		GetComponent<PackedSprite>().PlayAnim("Shot");
		AudioManager.Instance.PlaySoundEffect(deathSound);
		DeathPosition = transform.localPosition;
		
		// Disabling the collider and leaving LevelManager's collidable list keeps the corpse out
		// of further contacts.
		GetComponent<BoxCollider>().isTrigger = false;
		GetComponent<BoxCollider>().enabled = false;
		LevelManager.RemoveCollidableObject(this);
	}
	
	public override void FixedUpdate() {
		// Velocity is cleared every step so physics contacts do not carry the bandit along.
		if (GetComponent<Rigidbody>().velocity != Vector3.zero) GetComponent<Rigidbody>().velocity = Vector3.zero;
		if (bIsDead) {
			transform.localPosition = DeathPosition;
			if (!GetComponent<Renderer>().isVisible) {
				Destroy(gameObject);
			}
			return;
		}
		if (!bRummaging) {
			if (!bFoundPickup) {
				// Takes the first active Pickup in list order; subtracting Vector3.left adds one
				// screen width to the target's x.
				foreach (CollidableObject coll in LevelManager.getInstance().CollidableObjects) {
					if (coll.GetComponent<Pickup>() && coll.GetComponent<Pickup>().gameObject.activeInHierarchy) {
						bFoundPickup = true;
						pickup = coll;
						MoveTarget = coll.transform.position - Vector3.left * LevelManager.GetScreenWidth();
						break;
					}
				}
			}
			else {
				if (bPickupLost) {
					// With the pickup lost, the target is refreshed from the pickup each
					// step, or StartPos once it is gone; a held pickup keeps the edge target.
					if (pickup) MoveTarget = pickup.transform.position - Vector3.left * LevelManager.GetScreenWidth();
					else MoveTarget = StartPos;
				}
				else if (!bPickupGot) CheckLost();
			}

			UpdateBasePosition();
			UpdateBaseAnimation();

			// Once the bandit holds the pickup or has given up, it is removed from the collidable
			// list on every step it spends off screen.
			if ((bPickupLost || bPickupGot) && !GetComponent<Renderer>().isVisible) {
				LevelManager.RemoveCollidableObject(this);
			}
		}
	}

	public bool CheckLost() {
		// A destroyed or deactivated pickup counts as lost; the facing angle turns 180 degrees and
		// is wrapped into 0 to 360, so 270 becomes 90.
		if (pickup == null || !pickup.gameObject.activeInHierarchy) {
			bPickupLost = true;
			LastFrameAngle += 180;
			while (LastFrameAngle > 360) LastFrameAngle -= 360;
			while (LastFrameAngle < 0) LastFrameAngle += 360;
			pickup = null;
			MoveTarget = StartPos;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pushes MoveTarget 9999 units along the larger axis of its offset, taking the screen-width
	/// shift back off x: with width 10 and target (13, 2), the x offset 3 beats y 2 and is not
	/// negative, so the target moves right.
	/// </summary>
	public void GetClosestEdge() {
		bool bMoveLeft = false;
		bool bMoveUp = false;
		if (MoveTarget.x - LevelManager.GetScreenWidth() < 0) bMoveLeft = true;
		if (MoveTarget.y > 0) bMoveUp = true;
		if (Mathf.Abs(MoveTarget.x - LevelManager.GetScreenWidth()) > Mathf.Abs(MoveTarget.y)) {
			if (bMoveLeft) MoveTarget += Vector3.left * 9999;
			else MoveTarget += Vector3.right * 9999;
		}
		else {
			if (bMoveUp) MoveTarget += Vector3.up * 9999;
			else MoveTarget += Vector3.down * 9999;
		}
	}

	public override void UpdateFacing (float Dir) {
		// Dir is turned by 90, flipped when lost, wrapped to 0 to 360 and split into 45-degree
		// sectors around the eight directions. Angles above 180 reuse the right-facing animations,
		// mirrored by a 180-degree Y rotation; for example, Dir 180 becomes 90 and plays "Right".
		Dir -= 90;
		if (bPickupLost) Dir += 180;
		while (Dir > 360) Dir -= 360;
		while (Dir < 0) Dir += 360;
		
		bool bRight = Dir <= 180;
		
		if (bRight) {
			if (Dir <= 22.5f) {
				if (bPickupLost) sprite.DoAnim("BackUp");
				else sprite.DoAnim("Up");
				CurrentDirection = FacingDirection.DIR_Up;
			}
			else if (Dir <= 67.5f) {
				if (bPickupLost) sprite.DoAnim("BackUpRight");
				else sprite.DoAnim("UpRight");
				CurrentDirection = FacingDirection.DIR_UpRight;
			}
			else if (Dir <= 112.5f) {
				if (bPickupLost) sprite.DoAnim("BackRight");
				else sprite.DoAnim("Right");
				CurrentDirection = FacingDirection.DIR_Right;
			}
			else if (Dir <= 157.5f) {
				if (bPickupLost) sprite.DoAnim("BackDownRight");
				else sprite.DoAnim("DownRight");
				CurrentDirection = FacingDirection.DIR_DownRight;
			}
			else {
				if (bPickupLost) sprite.DoAnim("BackDown");
				else sprite.DoAnim("Down");
				CurrentDirection = FacingDirection.DIR_Down;
			}
		} else {
			if (Dir >= 337.5f) {
				if (bPickupLost) sprite.DoAnim("BackUp");
				else sprite.DoAnim("Up");
				CurrentDirection = FacingDirection.DIR_Up;
			}
			else if (Dir >= 292.5f) {
				if (bPickupLost) sprite.DoAnim("BackUpRight");
				else sprite.DoAnim("UpRight");
				CurrentDirection = FacingDirection.DIR_UpLeft;
			}
			else if (Dir >= 247.5f) {
				if (bPickupLost) sprite.DoAnim("BackRight");
				else sprite.DoAnim("Right");
				CurrentDirection = FacingDirection.DIR_Left;
			}
			else if (Dir >= 202.5f) {
				if (bPickupLost) sprite.DoAnim("BackDownRight");
				else sprite.DoAnim("DownRight");
				CurrentDirection = FacingDirection.DIR_DownLeft;
			}
			else {
				if (bPickupLost) sprite.DoAnim("BackDown");
				else sprite.DoAnim("Down");
				CurrentDirection = FacingDirection.DIR_Down;
			}
		}
		if (bRight) transform.eulerAngles = new Vector3(0, 0, 0);
		else transform.eulerAngles = new Vector3(0, 180, 0);
	}

}
