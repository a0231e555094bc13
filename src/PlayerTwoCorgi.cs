/*
 * A dog driven by controller index 1 that steps in snapped directions, carries one pickup or fuel
 * item at a time, and barks to switch on short-lived directional colliders. FixedUpdate holds a
 * dead dog at its death spot. Otherwise it starts a bark on a shoot press and, after
 * LevelManager.bHasReleasedAfterInstructions, sets MoveTarget from the move stick. LateUpdate then
 * clamps the position to the playspace. Bark sets bBark, which blocks movement and facing changes
 * until the StopBark coroutine clears it, turns every bark collider off and reapplies facing.
 * Touching a Player hands over the carried item. Dying reparents it under LevelManager and
 * reactivates it.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerTwoCorgi : MovingCollidableObject
{
	private bool bTouchPressed;

	public bool godMode;

	public Pickup pickup;

	public GameObject fuelPickup;

	public AudioClip barkSound;

	public AudioClip barkMuffleSound;

	public AudioClip deathSound;

	public bool bIsDead;

	private Vector3 DeathPosition;

	private Vector3 PositionBeforeMove;

	public bool bBark;

	public PackedSprite barkSprite;

	public GameObject barkSideCollider;

	public GameObject barkAngleCollider;

	public GameObject barkSideShortCollider;

	public GameObject barkAngleShortCollider;

	public override void Start()
	{
		MoveTarget = GetLocalPosition();
	}

	public void OnCollisionEnter(Collision other)
	{
		// Dead zombies are ignored. In god mode the zombie is hurt instead of the dog dying.
		if ((bool)other.gameObject.GetComponent<Zombie>() && !other.gameObject.GetComponent<Zombie>().bIsDead)
		{
			if (godMode)
			{
				other.gameObject.GetComponent<Zombie>().HurtZombie();
			}
			else
			{
				KillPlayer();
			}
		}
		if ((bool)other.gameObject.GetComponent<Player>())
		{
			// The carried item is handed over and the slot is cleared. Fuel plays its pickup
			// sound, calls PickupFuel on the player and destroys the fuel object.
			if (pickup != null)
			{
				pickup.GiveItem(other.gameObject.GetComponent<Player>());
				pickup = null;
			}
			if (fuelPickup != null)
			{
				AudioManager.Instance.PlaySoundEffect(fuelPickup.GetComponent<CollectPickup>().pickupSound);
				other.gameObject.GetComponent<Player>().PickupFuel();
				UnityEngine.Object.Destroy(fuelPickup);
				fuelPickup = null;
			}
		}
	}

	public bool GotItem(Pickup item)
	{
		// The dog holds at most one item across both slots. Returning false tells the caller the
		// item was refused.
		if (pickup == null && fuelPickup == null)
		{
			pickup = item;
			return true;
		}
		return false;
	}

	public bool GotFuel(GameObject item)
	{
		if (pickup == null && fuelPickup == null)
		{
			fuelPickup = item;
			return true;
		}
		return false;
	}

	public override void FixedUpdate()
	{
		PositionBeforeMove = GetLocalPosition();
		if (bIsDead)
		{
			// A dead dog is pinned to DeathPosition every step.
			base.transform.localPosition = DeathPosition;
		}
		else
		{
			UpdateBasePosition();
		}
		if (bIsDead)
		{
			return;
		}
		// A bark can start before the instructions release, but movement cannot.
		if (ControllerProfiles.getInstance().GetShootButtonDown(1))
		{
			Bark();
		}
		UpdateBaseAnimation();
		if (!LevelManager.bHasReleasedAfterInstructions)
		{
			return;
		}
		Vector2 moveVector = ControllerProfiles.getInstance().GetMoveVector(1);
		// The dead zone is a squared length of 0.25 (stick length 0.5). Each axis snaps to -1, 0
		// or 1, so a diagonal moves a full step on both axes. For example, at deltaTime 0.02 each
		// active axis steps 500 units.
		if (moveVector.sqrMagnitude > 0.25f && !bBark)
		{
			float stepY = 0f;
			if (moveVector.y > 0f)
			{
				stepY = 1f;
			}
			else if (moveVector.y < 0f)
			{
				stepY = -1f;
			}
			float stepX = 0f;
			if (moveVector.x > 0f)
			{
				stepX = 1f;
			}
			else if (moveVector.x < 0f)
			{
				stepX = -1f;
			}
			stepX *= 25000f * Time.deltaTime;
			stepY *= 25000f * Time.deltaTime;
			MoveTarget = base.transform.localPosition + new Vector3(stepX, stepY, 0f);
		}
		else
		{
			// Below the dead zone or while barking, the target is the current spot, so the dog
			// stops.
			MoveTarget = base.transform.localPosition;
		}
	}

	private void LateUpdate()
	{
		// The clamp runs after the frame's updates, so no movement can leave the playspace.
		base.transform.localPosition = PositionInsidePlayspace(base.transform.localPosition);
	}

	public override void UpdateFacing(float Dir)
	{
		if (bBark)
		{
			return;
		}
		bool bCarrying = pickup != null || fuelPickup != null;
		// Dir is shifted by −90 and wrapped into 0–360. For example, 90 becomes 0 (Up), 180
		// becomes 90 (Right) and 0 becomes 270 (Left).
		Dir -= 90f;
		for (; Dir > 360f; Dir -= 360f)
		{
		}
		for (; Dir < 0f; Dir += 360f)
		{
		}
		// The range up to 180 splits into 45° sectors for Up through Down. Left-side sectors reuse
		// the right-facing animations, and the Y rotation below mirrors them. Carrying picks the
		// "Carry" variants.
		if (Dir <= 180f)
		{
			if (Dir <= 22.5f)
			{
				if (!bCarrying)
				{
					sprite.DoAnim("Up");
				}
				else
				{
					sprite.DoAnim("Up Carry");
				}
				CurrentDirection = FacingDirection.DIR_Up;
			}
			else if (Dir <= 67.5f)
			{
				if (!bCarrying)
				{
					sprite.DoAnim("UpRight");
				}
				else
				{
					sprite.DoAnim("UpRight Carry");
				}
				CurrentDirection = FacingDirection.DIR_UpRight;
			}
			else if (Dir <= 112.5f)
			{
				if (!bCarrying)
				{
					sprite.DoAnim("Right");
				}
				else
				{
					sprite.DoAnim("Right Carry");
				}
				CurrentDirection = FacingDirection.DIR_Right;
			}
			else if (Dir <= 157.5f)
			{
				if (!bCarrying)
				{
					sprite.DoAnim("DownRight");
				}
				else
				{
					sprite.DoAnim("DownRight Carry");
				}
				CurrentDirection = FacingDirection.DIR_DownRight;
			}
			else
			{
				if (!bCarrying)
				{
					sprite.DoAnim("Down");
				}
				else
				{
					sprite.DoAnim("Down Carry");
				}
				CurrentDirection = FacingDirection.DIR_Down;
			}
		}
		else if (Dir >= 337.5f)
		{
			if (!bCarrying)
			{
				sprite.DoAnim("Up");
			}
			else
			{
				sprite.DoAnim("Up Carry");
			}
			CurrentDirection = FacingDirection.DIR_Up;
		}
		else if (Dir >= 292.5f)
		{
			if (!bCarrying)
			{
				sprite.DoAnim("UpRight");
			}
			else
			{
				sprite.DoAnim("UpRight Carry");
			}
			CurrentDirection = FacingDirection.DIR_UpLeft;
		}
		else if (Dir >= 247.5f)
		{
			if (!bCarrying)
			{
				sprite.DoAnim("Right");
			}
			else
			{
				sprite.DoAnim("Right Carry");
			}
			CurrentDirection = FacingDirection.DIR_Left;
		}
		else if (Dir >= 202.5f)
		{
			if (!bCarrying)
			{
				sprite.DoAnim("DownRight");
			}
			else
			{
				sprite.DoAnim("DownRight Carry");
			}
			CurrentDirection = FacingDirection.DIR_DownLeft;
		}
		else
		{
			if (!bCarrying)
			{
				sprite.DoAnim("Down");
			}
			else
			{
				sprite.DoAnim("Down Carry");
			}
			CurrentDirection = FacingDirection.DIR_Down;
		}
		// Flipping 180° about Y mirrors the right-facing art for left-side directions.
		if (Dir <= 180f)
		{
			base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		}
		else
		{
			base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
		}
	}

	public virtual void KillPlayer()
	{
		// The collider is disabled and the dog is removed from the collidable list, so no further
		// collisions reach it. Carried items are reparented under LevelManager, reactivated and
		// released.
		bIsDead = true;
		sprite.PlayAnim("Dead");
		AudioManager.Instance.PlaySoundEffect(deathSound);
		DeathPosition = base.transform.localPosition;
		GetComponent<BoxCollider>().enabled = false;
		LevelManager.RemoveCollidableObject(this);
		if (pickup != null)
		{
			pickup.gameObject.transform.parent = LevelManager.getInstance().transform;
			pickup.gameObject.SetActive(true);
			pickup = null;
		}
		if (fuelPickup != null)
		{
			fuelPickup.transform.parent = LevelManager.getInstance().transform;
			fuelPickup.SetActive(true);
			fuelPickup = null;
		}
	}

	public void Bark()
	{
		// Repeat presses during a bark are ignored. Carrying switches to the muffled sound and to
		// the "Short" bark sprite and colliders.
		if (!bBark)
		{
			bool bCarrying = pickup != null || fuelPickup != null;
			if (!bCarrying)
			{
				AudioManager.Instance.PlaySoundEffect(barkSound);
			}
			else
			{
				AudioManager.Instance.PlaySoundEffect(barkMuffleSound);
			}
			bBark = true;
			// StopBark is started before the direction setup below, so the 0.2 s reset happens
			// whichever case runs.
			StartCoroutine(StopBark());
			// Each direction places barkSprite 47 units out and rotates it. The left-side cases
			// reuse the right-side animations and keep positive x offsets.
			switch (CurrentDirection)
			{
			case FacingDirection.DIR_Up:
				barkSprite.transform.localPosition = new Vector3(0f, 47f, 0f);
				barkSprite.transform.eulerAngles = new Vector3(0f, 0f, 90f);
				if (!bCarrying)
				{
					barkSprite.PlayAnim("Side");
					barkSideCollider.SetActive(true);
					sprite.PlayAnim("Bark Up");
				}
				else
				{
					barkSprite.PlayAnim("Side Short");
					barkSideShortCollider.SetActive(true);
					sprite.PlayAnim("Bark Up Carry");
				}
				break;
			case FacingDirection.DIR_UpRight:
				barkSprite.transform.localPosition = new Vector3(47f, 47f, 0f);
				barkSprite.transform.eulerAngles = new Vector3(0f, 0f, 0f);
				if (!bCarrying)
				{
					barkSprite.PlayAnim("Angle");
					barkAngleCollider.SetActive(true);
					sprite.PlayAnim("Bark UpRight");
				}
				else
				{
					barkSprite.PlayAnim("Angle Short");
					barkAngleShortCollider.SetActive(true);
					sprite.PlayAnim("Bark UpRight Carry");
				}
				break;
			case FacingDirection.DIR_Right:
				barkSprite.transform.localPosition = new Vector3(47f, 0f, 0f);
				barkSprite.transform.eulerAngles = new Vector3(0f, 0f, 0f);
				if (!bCarrying)
				{
					barkSprite.PlayAnim("Side");
					barkSideCollider.SetActive(true);
					sprite.PlayAnim("Bark Right");
				}
				else
				{
					barkSprite.PlayAnim("Side Short");
					barkSideShortCollider.SetActive(true);
					sprite.PlayAnim("Bark Right Carry");
				}
				break;
			case FacingDirection.DIR_DownRight:
				barkSprite.transform.localPosition = new Vector3(47f, -47f, 0f);
				barkSprite.transform.eulerAngles = new Vector3(0f, 0f, -90f);
				if (!bCarrying)
				{
					barkSprite.PlayAnim("Angle");
					barkAngleCollider.SetActive(true);
					sprite.PlayAnim("Bark DownRight");
				}
				else
				{
					barkSprite.PlayAnim("Angle Short");
					barkAngleShortCollider.SetActive(true);
					sprite.PlayAnim("Bark DownRight Carry");
				}
				break;
			case FacingDirection.DIR_Down:
				barkSprite.transform.localPosition = new Vector3(0f, -47f, 0f);
				barkSprite.transform.eulerAngles = new Vector3(0f, 0f, -90f);
				if (!bCarrying)
				{
					barkSprite.PlayAnim("Side");
					barkSideCollider.SetActive(true);
					sprite.PlayAnim("Bark Down");
				}
				else
				{
					barkSprite.PlayAnim("Side Short");
					barkSideShortCollider.SetActive(true);
					sprite.PlayAnim("Bark Down Carry");
				}
				break;
			case FacingDirection.DIR_DownLeft:
				barkSprite.transform.localPosition = new Vector3(47f, -47f, 0f);
				barkSprite.transform.eulerAngles = new Vector3(0f, 0f, -180f);
				if (!bCarrying)
				{
					barkSprite.PlayAnim("Angle");
					barkAngleCollider.SetActive(true);
					sprite.PlayAnim("Bark DownRight");
				}
				else
				{
					barkSprite.PlayAnim("Angle Short");
					barkAngleShortCollider.SetActive(true);
					sprite.PlayAnim("Bark DownRight Carry");
				}
				break;
			case FacingDirection.DIR_Left:
				barkSprite.transform.localPosition = new Vector3(47f, 0f, 0f);
				barkSprite.transform.eulerAngles = new Vector3(0f, 0f, -180f);
				if (!bCarrying)
				{
					barkSprite.PlayAnim("Side");
					barkSideCollider.SetActive(true);
					sprite.PlayAnim("Bark Right");
				}
				else
				{
					barkSprite.PlayAnim("Side Short");
					barkSideShortCollider.SetActive(true);
					sprite.PlayAnim("Bark Right Carry");
				}
				break;
			case FacingDirection.DIR_UpLeft:
				barkSprite.transform.localPosition = new Vector3(47f, 47f, 0f);
				barkSprite.transform.eulerAngles = new Vector3(0f, 0f, 90f);
				if (!bCarrying)
				{
					barkSprite.PlayAnim("Angle");
					barkAngleCollider.SetActive(true);
					sprite.PlayAnim("Bark UpRight");
				}
				else
				{
					barkSprite.PlayAnim("Angle Short");
					barkAngleShortCollider.SetActive(true);
					sprite.PlayAnim("Bark UpRight Carry");
				}
				break;
			}
		}
	}

	public IEnumerator StopBark()
	{
		// After 0.2 s all four colliders go off, whichever one was on. Facing is then reapplied
		// from LastFrameAngle, because UpdateFacing ignored calls during the bark.
		yield return new WaitForSeconds(0.2f);
		bBark = false;
		barkSideCollider.SetActive(false);
		barkAngleCollider.SetActive(false);
		barkSideShortCollider.SetActive(false);
		barkAngleShortCollider.SetActive(false);
		UpdateFacing(LastFrameAngle);
	}
}
