/*
 * Runs one shootout bandit's crouch, aim and fire cycle on game time, plus its brief death. Update
 * keeps the bandit crouched until shootTiming seconds after the last shot. SetAim then fixes a
 * direction toward a player, and the bandit faces it for aimTiming seconds before Fire launches an
 * enemy projectile along that direction. Kill stops the cycle and disables the collider, and
 * Update destroys the object once deathDelay has passed.
 */
using UnityEngine;

public class ShootoutBandit : CollidableObject
{
							
	/// <summary>
	/// Wait between shots, drawn once in Awake from 2 to 4 seconds and kept for the bandit's whole
	/// life.
	/// </summary>
	float shootTiming = 0;
	/// <summary>
	/// Set in Awake. Aim time shrinks with difficulty, clamped at four: difficulty 2 gives 4.5 s,
	/// difficulty 4 or more gives 2.5 s.
	/// </summary>
	public float aimTiming;
	float deathDelay = 0.5f;
	
	float lastShot = 0;
	float startAim = 0;
	
	public bool bAiming = false;
	
	public PlayerObject player;
	
	Vector3 playerPos;
	
	Vector2 Direction;
	
	bool bFacingRight = false;
	bool bDead = false;
	
	public AudioClip deathSound;
	float deathStart;
	
	void Awake()
	{
		lastShot = GameManager.GameTime;		
		aimTiming = 6.5f - Mathf.Min(4, Stats.Difficulty);
		shootTiming = Random.Range(2.0f, 4.0f);
	}
	
	public void SetAim()
	{
		// In two-player games each aim has an even chance of targeting the second player's
		// shootout position.
		if (LevelManager.getInstance().TwoPlayer() && Random.value > 0.5f)
		{
			playerPos = LevelManager.getInstance()._Player2Shootout.transform.position;
		}
		else
		{
			playerPos = player.transform.position;
		}
		// Direction is fixed here at aim time, so a player who moves during the aim is not
		// tracked.
		Direction = new Vector2(playerPos.x - this.transform.position.x, playerPos.y - this.transform.position.y);
		Direction.Normalize();
	}
	
	public void Fire()
	{
		GameObject Projectile;
		
		Vector3 ProjectileTransform;
		
		// The projectile spawns at the bandit's position with z reduced by 2 and is parented to
		// the bandit's slot.
		ProjectileTransform = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 2);
		
		Projectile = ProjectileManager.SpawnProjectile(ProjectileType.Enemy, ProjectileTransform, Quaternion.identity);
		Projectile.transform.parent = this.transform.parent;
		Projectile.GetComponent<EnemyProjectile>().SetDirection(Direction);
		Projectile.GetComponent<EnemyProjectile>().player = player;		
	}
	
	public void Kill()
	{
		player.EnemyKilled();
		bDead = true;
		// Disabling the collider removes the dead bandit from collisions while its death animation
		// plays.
		GetComponent<BoxCollider>().enabled = false;
		deathStart = GameManager.GameTime;
		GetComponent<PackedSprite>().DoAnim("Shot");
		AudioManager.Instance.PlaySoundEffect(deathSound);
		
		SkullInfo.Instance.Increment(eSkull.Kill_Bandits, false);
	}
	
	void Update()
	{
		if (!bDead)
		{	
			if (!bAiming)
			{
				GetComponent<PackedSprite>().DoAnim("Crouch");
		
				if (lastShot + shootTiming < GameManager.GameTime)
				{
					bAiming = true;
					startAim = GameManager.GameTime;
					SetAim();
				}
			}
			else
			{
				UpdateFacing(Direction);
			
				// After aimTiming seconds, Fire uses the Direction chosen in SetAim, and the
				// crouch wait restarts from the current time.
				if (startAim + aimTiming < GameManager.GameTime)
				{
					Fire();
					bAiming = false;
					lastShot = GameManager.GameTime;
				}
			}
		}
		else if (deathDelay + deathStart < GameManager.GameTime)
		{
			Destroy(this.gameObject);
		}
	}
	
	public void UpdateFacing(Vector3 Dir)
	{
		// Thresholds on the x part of the unit direction pick one of five sprite angles per half.
		// For (0.8, -0.6), 0.8 is not above 0.97 or 0.90625 but is above 0.675, so DownRight
		// plays.
		float mult45 = 0.28125f;
		float mult22 = 0.675f;
		float mult10 = 0.90625f;
		float mult5 = 0.97f;
		Dir.Normalize();
	
		if (Dir.x > 0)
		{
			bFacingRight = true;
			if (Dir.y < 0)
			{
				if (Dir.x > mult5)
				{
					GetComponent<PackedSprite>().DoAnim("Right");
				}
				else if (Dir.x > mult10)
				{
					GetComponent<PackedSprite>().DoAnim("RightAngle");
				}
				else if (Dir.x > mult22)
				{
					GetComponent<PackedSprite>().DoAnim("DownRight");
				}
				else if (Dir.x > mult45)
				{
					GetComponent<PackedSprite>().DoAnim("DownRightAngle");
				}
				else
				{
					GetComponent<PackedSprite>().DoAnim("Down");
				}
			}
			else
			{
				if (Dir.x > mult5)
				{
					GetComponent<PackedSprite>().DoAnim("Right");
				}
				else if (Dir.x > mult10)
				{
					GetComponent<PackedSprite>().DoAnim("UpRightAngle");
				}
				else if (Dir.x > mult22)
				{
					GetComponent<PackedSprite>().DoAnim("UpRight");
				}
				else if (Dir.x > mult45)
				{
					GetComponent<PackedSprite>().DoAnim("UpAngle");
				}
				else
				{
					GetComponent<PackedSprite>().DoAnim("Up");
				}
			}
		}
		else
		{
			// Left-side directions, including x exactly zero, reuse the right-side animation names
			// and are mirrored by the 180-degree y rotation below.
			bFacingRight = false;
			if (Dir.y < 0)
			{
				if (Dir.x < -mult5)
				{
					GetComponent<PackedSprite>().DoAnim("Right");
				}
				else if (Dir.x < -mult10)
				{
					GetComponent<PackedSprite>().DoAnim("RightAngle");
				}
				else if (Dir.x < -mult22)
				{
					GetComponent<PackedSprite>().DoAnim("DownRight");
				}
				else if (Dir.x < -mult45)
				{
					GetComponent<PackedSprite>().DoAnim("DownRightAngle");
				}
				else
				{
					GetComponent<PackedSprite>().DoAnim("Down");
				}
			}
			else
			{
				if (Dir.x < -mult5)
				{
					GetComponent<PackedSprite>().DoAnim("Right");
				}
				else if (Dir.x < -mult10)
				{
					GetComponent<PackedSprite>().DoAnim("UpRightAngle");
				}
				else if (Dir.x < -mult22)
				{
					GetComponent<PackedSprite>().DoAnim("UpRight");
				}
				else if (Dir.x < -mult45)
				{
					GetComponent<PackedSprite>().DoAnim("UpAngle");
				}
				else
				{
					GetComponent<PackedSprite>().DoAnim("Up");
				}
			}
		}
	
		if (bFacingRight)
		{
			transform.eulerAngles = new Vector3(0, 0, 0);
		}
		else
		{
			transform.eulerAngles = new Vector3(0, 180, 0);
		}
		// Pausing holds the chosen angle frame instead of animating it.
		GetComponent<PackedSprite>().PauseAnim();
	}
}
