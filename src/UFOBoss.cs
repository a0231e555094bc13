/*
 * Drives a flying boss that keeps moving along a heading and re-aims at the player each time it
 * crosses out of the band of plus or minus screen width or height. It runs a beam attack cycle:
 * wait, charge, fire, then wait again. Hit takes damage with a cooldown; at zero health the boss
 * plays its death animation, shuts the beam off and stays pinned where it died.
 */
using UnityEngine;

public class UFOBoss : MovingCollidableObject
{
	public int health = 3;
	public float zOffset;
	private Vector3 direction;
	public bool bOnScreen;
	/// <summary>
	/// xClear and yClear record whether the boss is inside the screen band on that axis. A re-aim
	/// happens only when a clear axis crosses out, so it occurs once per exit rather than on every
	/// frame outside.
	/// </summary>
	public bool xClear;
	public bool yClear;
	public bool bIsDead;
	/// <summary>
	/// Captured at death and reapplied on every FixedUpdate so the wreck stays put.
	/// </summary>
	protected Vector3 DeathPosition;
	/// <summary>
	/// Minimum GameTime gap between accepted hits in Hit.
	/// </summary>
	private float dmgDelay = 0.25f;
	public float fireDelay;
	public float fireTime;
	public bool bCharging;
	public bool bFiring;
	private float startDelayTime;
	private float startFireTime;
	public PackedSprite beam;
	public GameObject beamHitBox;
	private float lastDMGTime;
	public AudioClip chargeSound;
	public AudioClip fireSound;
	public AudioClip crashSound;

	public override void Start()
	{
		base.Start();
		direction = LevelManager.GetPlayerPosition() - GetLocalPosition();	// force targetting
		direction.Normalize();
		MoveTarget = GetLocalPosition() + direction*WalkSpeed;
		GetComponent<PackedSprite>().DoAnim(0);
		
		// tweak fire delay a bit
		fireDelay *= UnityEngine.Random.Range(.9f,1.1f);
		// The first charge starts when GameTime passes startDelayTime + fireDelay, so the initial
		// wait is between fireDelay and twice that. With fireDelay 4, the first charge starts 4 to
		// 8 seconds after Start.
		startDelayTime = GameManager.GameTime + UnityEngine.Random.Range(0.0f,fireDelay);
	}

	public override void FixedUpdate()
	{
		if(bIsDead)
		{
			transform.localPosition = DeathPosition;
		}
		else
		{
			if(xClear)
			{
				if(transform.position.x <= -LevelManager.GetScreenWidth() || transform.position.x >= LevelManager.GetScreenWidth())
				{
					if(UnityEngine.Random.value > 0.0f)
					{
						direction = LevelManager.GetPlayerPosition() - GetLocalPosition();	// force targetting
						direction.Normalize();
					}
					else
					{
						direction = new Vector3(-direction.x, direction.y, direction.z);
					}

					xClear = false;
				}
			}

			if(!xClear)
			{
				if(transform.position.x > -LevelManager.GetScreenWidth())
				{
					if(transform.position.x < LevelManager.GetScreenWidth())
					{
						xClear = true;
					}
				}
			}
			
			if(yClear)
			{
				if(transform.position.y <= -LevelManager.GetScreenHeight() || transform.position.y >= LevelManager.GetScreenHeight())
				{
					if(UnityEngine.Random.value > 0.0f)
					{
						direction = LevelManager.GetPlayerPosition() - GetLocalPosition();	// force targetting
						direction.Normalize();
					}
					else
					{
						direction = new Vector3(direction.x, -direction.y, direction.z);
					}
					
					yClear = false;
				}
			}

			if(!yClear)
			{
				if(transform.position.y > -LevelManager.GetScreenHeight())
				{
					if(transform.position.y < LevelManager.GetScreenHeight())
					{
						yClear = true;
					}
				}
			}

			UpdateBasePosition();
			
			// On frames where UpdateBasePosition reported movement, shifts the boss by zOffset
			// along world forward.
			if(LastFrameMovementSqMagnitude != 0)
				transform.position += Vector3.forward*zOffset;
			
			MoveTarget = GetLocalPosition() + direction*WalkSpeed;
			UpdateAttack();
		}
	}

	/// <summary>
	/// Runs as a three-state machine. With neither flag set, it starts charging once the delay
	/// elapses. While charging, it starts firing when the beam's current animation index reads 0.
	/// While firing, it returns to idle after fireTime. The else-if chain allows at most one
	/// transition per call.
	/// </summary>
	public void UpdateAttack()
	{
		if(!bCharging && !bFiring && startDelayTime + fireDelay < GameManager.GameTime)
		{
			bCharging = true;
			beam.gameObject.SetActive(true);
			beam.PlayAnim(1);
			AudioManager.Instance.PlaySoundEffect(chargeSound);
		}
		else if(bCharging && !bFiring && beam.CurAnimIndex == 0)
		{
			bCharging = false;
			bFiring = true;
			beamHitBox.SetActive(true);
			startFireTime = GameManager.GameTime;
			AudioManager.Instance.PlaySoundEffect(fireSound);
		}
		else if(bFiring && !bCharging && startFireTime + fireTime < GameManager.GameTime)
		{
			bFiring = false;
			beam.StopAnim();
			beamHitBox.SetActive(false);
			beam.gameObject.SetActive(false);
			// Restarts the wait so the next charge comes fireDelay after the beam ends.
			startDelayTime = GameManager.GameTime;
		}
	}

	/// <summary>
	/// Hits within dmgDelay of the last accepted one are ignored. Each accepted hit turns the
	/// heading to inDir and removes one health. With health 3 and hits at 0, 0.1 and 0.3 seconds,
	/// two hits count.
	/// </summary>
	public void Hit(Vector3 inDir)
	{
		if(lastDMGTime + dmgDelay < GameManager.GameTime)
		{
			lastDMGTime = GameManager.GameTime;
			direction = inDir.normalized;

			health--;
			// Only the hit that lands exactly on zero runs the death block; any later accepted
			// hits just push health negative.
			if(health == 0)
			{
				bIsDead = true;
				beam.StopAnim();
				beamHitBox.SetActive(false);
				beam.gameObject.SetActive(false);
				AudioManager.Instance.PlaySoundEffect(crashSound);
				GetComponent<PackedSprite>().PlayAnim("Dead");
				DeathPosition = transform.localPosition;
				GetComponent<BoxCollider>().enabled = false;

				LevelManager.getInstance().PlayerInst.EnemyKilled();
				LevelManager.RemoveCollidableObject(this);
			}
		}
	}
}
