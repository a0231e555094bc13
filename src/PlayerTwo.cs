/*
 * A second-player subclass of Player that hands kills, fire checks and shot notices to
 * LevelManager's player-two members and credits enemy kills to P1. Update pins the local position
 * by car type in car mode and during the octo boss fight. It then reads aiming from controller
 * index 1, building AccumulatedPullBack while targeting is held. Depending on the Stats stick
 * modes, it fires either while the shoot button is down or when targeting ends. The aim dots and
 * aimLine are shown while the pull-back exceeds PullBackThreshold and are hidden again when
 * targeting ends.
 */
using System;
using UnityEngine;

public class PlayerTwo : Player
{
	public PlayerObject P1;

	public PartyMember partyMember;

	public override void KillPlayer()
	{
		KillPlayer(false);
	}

	public override void KillPlayer(bool bZombieAttack)
	{
		// Death applies only when the shootout game-over check returns false. In shootout mode it
		// also changes the party member's health by LevelManager's DamageDone.
		if (!LevelManager.getInstance().CheckTwoPlayerShootoutGameOver(this))
		{
			bDead = true;
			gameObject.SetActive(false);
			if (controlMode == ControlMode.Control_Shootout)
			{
				partyMember.ChangeHealth(LevelManager.getInstance().DamageDone);
			}
		}
	}

	public override void EnemyKilled()
	{
		P1.EnemyKilled();
	}

	public override void SetSkin()
	{
		// Starts "Down" and pauses it at once, so the sprite holds that animation still.
		sprite.DoAnim("Down");
		sprite.PauseAnim();
	}

	public override bool CanShoot()
	{
		return LevelManager.CanShoot2;
	}

	public override void Fired()
	{
		LevelManager.FiredP2();
	}

	public override void Update()
	{
		if (controlMode == ControlMode.Control_Car)
		{
			switch (Stats.CarType)
			{
			case eCar.StationWagon:
				transform.localPosition = new Vector3(7f, 1.3f, -0.1f);
				break;
			case eCar.Hummer:
				transform.localPosition = new Vector3(7f, 4.3f, -0.1f);
				break;
			case eCar.Jaguar:
				transform.localPosition = new Vector3(7f, -0.7f, -0.1f);
				break;
			case eCar.MadMax:
				transform.localPosition = new Vector3(2f, 0.3f, -0.1f);
				break;
			case eCar.SamRami:
				transform.localPosition = new Vector3(7f, -0.7f, -0.1f);
				break;
			case eCar.UFO:
				transform.localPosition = new Vector3(13f, 4.3f, -0.1f);
				break;
			}
			// localPosition was just reset above, so this 3-unit lift while the parent's animation
			// is at position 1 never builds up across frames.
			if (transform.parent.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition() == 1)
			{
				transform.Translate(Vector3.up * 3f);
			}
		}
		// In the octo fight every car type gets the same spot. Because this runs after the car
		// block, it overrides it when both apply.
		if (LevelManager.getInstance().CombatType == LevelManager.CombatTypeOverride.Combat_BossOcto)
		{
			switch (Stats.CarType)
			{
			case eCar.StationWagon:
				transform.localPosition = new Vector3(0f, 15.5f, -0.1f);
				break;
			case eCar.Hummer:
				transform.localPosition = new Vector3(0f, 15.5f, -0.1f);
				break;
			case eCar.Jaguar:
				transform.localPosition = new Vector3(0f, 15.5f, -0.1f);
				break;
			case eCar.MadMax:
				transform.localPosition = new Vector3(0f, 15.5f, -0.1f);
				break;
			case eCar.SamRami:
				transform.localPosition = new Vector3(0f, 15.5f, -0.1f);
				break;
			case eCar.UFO:
				transform.localPosition = new Vector3(0f, 15.5f, -0.1f);
				break;
			}
			if (transform.parent.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition() == 1)
			{
				transform.Translate(Vector3.up * 3f);
			}
			// While the octo is not shooting, player two crouches and no aiming input is read this
			// frame.
			if (LevelManager.getInstance().octo.state != OctoManager.eState.Shooting)
			{
				GetComponent<PackedSprite>().DoAnim("Crouch");
				return;
			}
		}
		// With no pull-back in shootout mode the idle pose is a crouch.
		if (AccumulatedPullBack.sqrMagnitude == 0f && controlMode == ControlMode.Control_Shootout)
		{
			GetComponent<PackedSprite>().DoAnim("Crouch");
		}
		if (controlMode == ControlMode.Control_Full)
		{
			UpdateBaseAnimation();
		}
		// While on hold, animation still updates but all targeting and firing below is skipped.
		if (bOnHold)
		{
			return;
		}
		if (ControllerProfiles.getInstance().TargetingBegan(1))
		{
			StartPullBack = new Vector2(transform.position.x, transform.position.y);
		}
		else if (ControllerProfiles.getInstance().TargetingHeld(1))
		{
			// The aim vector is scaled by 2 × PullBackThreshold and negated when bPullBack is set.
			// Later checks compare its squared length against the threshold itself, not its
			// square.
			AccumulatedPullBack = ControllerProfiles.getInstance().GetAimVector(1) * 2f * PullBackThreshold * ((!bPullBack) ? 1 : (-1));
			aimLine.Aim(AccumulatedPullBack);
			// Fire-while-held mode: bDidFire allows one shot per press and is cleared once the
			// shoot button is released or not pressed.
			if (Stats.StickMode2 == 0 && Stats.StickMode != 3)
			{
				if (AccumulatedPullBack.sqrMagnitude > PullBackThreshold && ControllerProfiles.getInstance().GetShootButton(1) && !bDidFire)
				{
					FireProjectile(AccumulatedPullBack.normalized);
					bDidFire = true;
				}
				if (ControllerProfiles.getInstance().GetShootButtonUp(1) || (!ControllerProfiles.getInstance().GetShootButtonDown(1) && !ControllerProfiles.getInstance().GetShootButton(1)))
				{
					bDidFire = false;
				}
			}
		}
		else if (ControllerProfiles.getInstance().TargetingEnd(1))
		{
			// Fire-on-release mode: a shot goes out only if the final pull-back is past the
			// threshold, in its normalized direction.
			if (Stats.StickMode2 != 0 || Stats.StickMode == 3)
			{
				if (AccumulatedPullBack.sqrMagnitude > PullBackThreshold)
				{
					AccumulatedPullBack.Normalize();
					FireProjectile(AccumulatedPullBack);
				}
			}
			AccumulatedPullBack = Vector2.zero;
			bAiming = false;
			dots.SetActive(false);
			aimLine.gameObject.SetActive(false);
		}
		// Below the threshold the dots and facing are left unchanged.
		if (!(AccumulatedPullBack.sqrMagnitude > PullBackThreshold))
		{
			return;
		}
		MoveTarget = transform.localPosition;
		if (!bAiming)
		{
			dots.SetActive(true);
		}
		if (bUseAccum)
		{
			UpdateFacing(AccumulatedPullBack);
		}
		else
		{
			// Traced through, the bPullBack branch faces along AccumulatedPullBack and the other
			// branch faces along its negation.
			Vector2 vector2 = StartPullBack - AccumulatedPullBack;
			if (bPullBack)
			{
				UpdateFacing(StartPullBack - vector2);
			}
			else
			{
				UpdateFacing(vector2 - StartPullBack);
			}
		}
		bAiming = true;
	}

	public override void UpdateBasePosition()
	{
		// In car mode Update sets the position itself, so the base positioning is skipped.
		if (controlMode != ControlMode.Control_Car)
		{
			base.UpdateBasePosition();
		}
	}
}
