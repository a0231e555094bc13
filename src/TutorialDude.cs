/*
 * Moves a tutorial helper character to a target point and then, once it is in position, fires
 * projectiles at live zombies on a timer. Each SetGoal overload sets MoveTarget. FixedUpdate
 * detects arrival, then fires whenever the cooldown has elapsed and tutorial state 7 is active. If
 * a TravelGoal is set, FixedUpdate re-derives MoveTarget every tick, and touching any TravelGoal
 * destroys the helper. UpdateFacing picks one of nine sprite animations from the angle and mirrors
 * the sprite by rotating it about Y.
 */
using UnityEngine;

public class TutorialDude : MovingCollidableObject
{
	public GameObject ProjectileType;
	public PlayerObject player;
	public TravelGoal goal;
	Vector2 Direction;
	/// <summary>
	/// Minimum GameTime gap between automatic shots, compared against lastShot in FixedUpdate.
	/// </summary>
	float shootTiming = 1.0f;
	float lastShot;
	/// <summary>
	/// Zombie hit by the previous automatic shot, so the next shot prefers a different one.
	/// </summary>
	Zombie lastTarget;
	/// <summary>
	/// Set when FixedUpdate detects arrival; SetGoal(Vector3) clears it. Firing happens only while
	/// it is true.
	/// </summary>
	public bool bInPosition;
	/// <summary>
	/// When true, this blocks both automatic firing and travel-goal retargeting in FixedUpdate.
	/// </summary>
	public bool bLastChance;

	/// <summary>
	/// When true, FixedUpdate skips facing, position and animation updates, so the helper neither
	/// moves nor animates.
	/// </summary>
	public bool dontUpdateAnim;

	public void SetGoal(PlayerObject inPlayer)
	{
		player = inPlayer;
		Vector3 playerPos = player.transform.position;
		// Stands 220 to the right of the player and 80 above. Player at (100,50,0) gives a target
		// of (320,130,0). bInPosition is left unchanged here.
		MoveTarget = new Vector3(playerPos.x + 220, playerPos.y + 80, playerPos.z);
	}

	public void SetGoal(TravelGoal travelGoal)
	{
		goal = travelGoal;
		Vector3 goalPos = travelGoal.transform.position;
		// The target is one full level width to the right of the goal on x. FixedUpdate recomputes
		// it each tick, so a moving goal is followed.
		MoveTarget = new Vector3(goalPos.x + LevelManager.GetLevelWidthInPixels(),
			goalPos.y,
			goalPos.z);
	}

	public void SetGoal(Vector3 pos)
	{
		MoveTarget = pos;
		// Clearing this stops firing until FixedUpdate sees the helper within range of the new
		// target.
		bInPosition = false;
	}
	
	public override void Start()
	{
		base.Start();
		// Starts turned 180 degrees about Y, the same rotation UpdateFacing uses for the mirrored
		// half.
		transform.Rotate(0, 180, 0);
	}

	/// <summary>
	/// Picks the first live zombie that differs from the last target, falling back to the last live
	/// one found, so repeated shots spread across zombies. With no live zombie, nothing is fired.
	/// </summary>
	public void FireAtZombie()
	{
		Zombie[] zombies = (Zombie[])GameObject.FindSceneObjectsOfType(typeof(Zombie));
		Zombie target = null;
		foreach(Zombie z in zombies)
		{
			if(!z.bIsDead)
			{
				target = z;
				if(lastTarget != target) break;
			}
		}

		if(target == null) return;
		lastTarget = target;
		// Aims 30 units below the zombie's position.
		Vector3 targetOffset = new Vector3(target.transform.position.x, target.transform.position.y - 30, target.transform.position.z);
        Direction = new Vector2(targetOffset.x - transform.position.x, targetOffset.y - transform.position.y);
        Direction.Normalize();
        // Spawned at the helper's position, 2 units lower in z.
        GameObject newProj = (GameObject)Instantiate(ProjectileType, new Vector3(transform.position.x, transform.position.y, transform.position.z - 2), Quaternion.identity);
        // Shares the helper's parent, so the projectile lives in the same local space.
        newProj.transform.parent = transform.parent;
        newProj.GetComponent<Projectile>().SetDirection(Direction);
        // Restarts the shootTiming cooldown.
        lastShot = GameManager.GameTime;
	}

	/// <summary>
	/// Uses the same aiming and spawning as FireAtZombie, but at a given object. It leaves lastShot
	/// and lastTarget untouched, so it does not delay the next automatic shot.
	/// </summary>
	public void FireAtHalfZombie(GameObject target)
	{
		Vector3 targetOffset = new Vector3(target.transform.position.x, target.transform.position.y - 30, target.transform.position.z);
        Direction = new Vector2(targetOffset.x - transform.position.x, targetOffset.y - transform.position.y);
        Direction.Normalize();
        GameObject newProj = (GameObject)Instantiate(ProjectileType, new Vector3(transform.position.x, transform.position.y, transform.position.z - 2), Quaternion.identity);
        newProj.transform.parent = transform.parent;
        newProj.GetComponent<Projectile>().SetDirection(Direction);
	}

	public override void OnTriggerEnter(Collider other)
	{

		// This local shadows the goal field: touching any TravelGoal removes the helper at once.
		TravelGoal goal = other.GetComponent<TravelGoal>();
		if(goal)
		{
			Destroy(gameObject);
			return;
		}

		// Layer 14 contacts go to the base avoidance handler. GetComponent yields null if the
		// collider object has no SphereCollider.
		if(other.gameObject.layer == 14)
			BaseHandleAvoid(other.GetComponent<SphereCollider>());
	}
		
	public override void FixedUpdate()
	{
		if(!bLastChance && bInPosition)
		{
			// Example: with lastShot at 10 and shootTiming at 1, the first shot fires once
			// GameTime passes 11.
			if(lastShot + shootTiming < GameManager.GameTime && Stats.TutorialState == 7)
				FireAtZombie();
			if(!dontUpdateAnim)
				UpdateFacing(Direction);
		}
		else if((MoveTarget - GetLocalPosition()).sqrMagnitude < 15.0f && goal == null)
		{
			bInPosition = true;
			lastShot = GameManager.GameTime;
		}

		if(!bLastChance && goal != null)
		{
			Vector3 goalPos = goal.transform.position;
			MoveTarget = new Vector3(goalPos.x + LevelManager.GetLevelWidthInPixels(),
				goalPos.y,
				goalPos.z);
		}
		if(!dontUpdateAnim)
		{
			UpdateBasePosition();
			UpdateBaseAnimation();
		}
	}

	/// <summary>
	/// While the helper is away from MoveTarget, base facing is used; angle-based sprites apply
	/// only when standing exactly on the target.
	/// </summary>
	public override void UpdateFacing(float Dir)
	{
		if(MoveTarget != transform.localPosition)
		{
			base.UpdateFacing(Dir);
			return;
		}

		// The angle is shifted by 90 and wrapped into 0..360; exactly 360 stays 360 and lands in
		// the Up branch. Example: input 0 becomes 270, which plays "Right", sets DIR_Left and
		// rotates 180 about Y.
		Dir -= 90;
		while(Dir > 360) Dir -= 360;
		while(Dir < 0) Dir += 360;
		
		bool bFacingLeft = Dir <= 180;
		if(bFacingLeft)
		{
			if(Dir <= 11.25f)
			{
				sprite.DoAnim("Up");
				CurrentDirection = FacingDirection.DIR_Up;
			}
			else if(Dir <= 33.75f)
			{
				sprite.DoAnim("UpAngle");
				CurrentDirection = FacingDirection.DIR_Up;
			}
			else if(Dir <= 56.25f)
			{
				sprite.DoAnim("UpRight");
				CurrentDirection = FacingDirection.DIR_UpRight;
			}
			else if(Dir <= 78.75f)
			{
				sprite.DoAnim("UpRightAngle");
				CurrentDirection = FacingDirection.DIR_UpRight;
			}
			else if(Dir <= 101.25f)
			{
				sprite.DoAnim("Right");
				CurrentDirection = FacingDirection.DIR_Right;
			}
			else if(Dir <= 123.75f)
			{
				sprite.DoAnim("RightAngle");
				CurrentDirection = FacingDirection.DIR_Right;
			}
			else if(Dir <= 146.25f)
			{
				sprite.DoAnim("DownRight");
				CurrentDirection = FacingDirection.DIR_DownRight;
			}
			else if(Dir <= 168.75f)
			{
				sprite.DoAnim("DownRightAngle");
				CurrentDirection = FacingDirection.DIR_DownRight;
			}
			else
			{
				sprite.DoAnim("Down");
				CurrentDirection = FacingDirection.DIR_Down;
			}
		}
		else
		{
			if(Dir >= 348.75f)
			{
				sprite.DoAnim("Up");
				CurrentDirection = FacingDirection.DIR_Up;
			}
			else if(Dir >= 326.25f)
			{
				sprite.DoAnim("UpAngle");
				CurrentDirection = FacingDirection.DIR_Up;
			}
			else if(Dir >= 303.75f)
			{
				sprite.DoAnim("UpRight");
				CurrentDirection = FacingDirection.DIR_UpLeft;
			}
			else if(Dir >= 281.25f)
			{
				sprite.DoAnim("UpRightAngle");
				CurrentDirection = FacingDirection.DIR_UpLeft;
			}
			else if(Dir >= 258.75f)
			{
				sprite.DoAnim("Right");
				CurrentDirection = FacingDirection.DIR_Left;
			}
			else if(Dir >= 236.25f)
			{
				sprite.DoAnim("RightAngle");
				CurrentDirection = FacingDirection.DIR_Left;
			}
			else if(Dir >= 213.75f)
			{
				sprite.DoAnim("DownRight");
				CurrentDirection = FacingDirection.DIR_DownLeft;
			}
			else if(Dir >= 191.25f)
			{
				sprite.DoAnim("DownRightAngle");
				CurrentDirection = FacingDirection.DIR_DownLeft;
			}
			else
			{
				sprite.DoAnim("Down");
				CurrentDirection = FacingDirection.DIR_Down;
			}
		}

		// if we're facing back ways swap to a 180 rotation.
		if(bFacingLeft) transform.eulerAngles = new Vector3(0, 0, 0);
		else
			transform.eulerAngles = new Vector3(0, 180, 0);
	}
}
