/*
 * Runs a dog-type zombie. It approaches a point 120 units to one side of the player, on the side
 * it is coming from, then pounces. During the pounce it freezes for pounceHoldTime, then rushes
 * the player at double step until the pounce animation wraps from frame 4 to 0. Touching a Player
 * kills that player. It dies after health accepted hits, spaced at least dmgDelay apart; a dead
 * dog is pinned in place and is not destroyed here.
 */
using UnityEngine;

public class ZombieDog : Zombie
{
	bool bPouncing;
	float pounceStart;
	float pounceHoldTime = 1.5f;
	/// <summary>
	/// Number of accepted hits needed to kill the dog.
	/// </summary>
	int health = 3;
	float dmgDelay = 0.25f;

	public AudioClip growlSound;
	public AudioClip pounceSound;
	bool bPlayedPounce;

	int lastFrame;
	float lastDMGTime;

	public override void OnTriggerEnter(Collider other)
	{
		Debug.Log (other.name);
		if(bIsDead) return;
		
		Player p = other.GetComponent<Player>();
		if(p)
		{
			// Contact with a Player object kills the player outright.
			p.KillPlayer(true);
		}
		else if(other.gameObject.layer == 14)
			BaseHandleAvoid(other.GetComponent<SphereCollider>());
	}

	/// <summary>
	/// Unlike Zombie.HurtZombie, the achievement and skull counters go up on every accepted hit,
	/// not only the killing one. The collider stays enabled, with only its trigger flag cleared.
	/// </summary>
	public override void HurtZombie()
	{
		if(lastDMGTime + dmgDelay < GameManager.GameTime)
		{
			lastDMGTime = GameManager.GameTime;

			// die
			health--;
			if(health == 0)
			{
				bIsDead = true;
				GetComponent<PackedSprite>().PlayAnim("Dead");
				DeathPosition = transform.localPosition;

				GetComponent<BoxCollider>().isTrigger = false;

				player.EnemyKilled();
				LevelManager.RemoveCollidableObject(this);
			}

			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Zombicide);
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_SilverBullet);
			SkullInfo.Instance.Increment(eSkull.Kill_Zombies);
		}
	}

	public override void FixedUpdate()
	{
		if(bIsDead)
		{
			transform.localPosition = DeathPosition;

		}
		else
		{
			if(!bPouncing)
			{
				// Flanks on the near side: a dog at x=500 with the player at x=300 heads for
				// x=420.
				if(player.transform.position.x > transform.position.x)
					MoveTarget = LevelManager.GetPlayerPosition() + new Vector3(-120, 0, 0);
				else
					MoveTarget = LevelManager.GetPlayerPosition() + new Vector3(120, 0, 0);

				// check for pounce
				if(Vector2.Distance(new Vector2(GetLocalPosition().x,GetLocalPosition().y), new Vector2(MoveTarget.x,MoveTarget.y)) < 10)
				{
					// A pounce starts within 10 units of the flank point; from then on the target
					// is the player itself.
					bPouncing = true;
					AudioManager.Instance.PlaySoundEffect(growlSound);
					pounceStart = GameManager.GameTime;
				}
			}
			else
			{
				MoveTarget = LevelManager.GetPlayerPosition();
			}
				
			
			UpdateBasePosition();
			UpdateBaseAnimation();
		}
	}

	/// <summary>
	/// Zeroes velocity and movement on every tick, and stays still when within about 3.16 units of
	/// the target. During the pounce hold the step is computed and recorded but not applied.
	/// </summary>
	public override void UpdateBasePosition()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		LastFrameMovementSqMagnitude = 0;
		
		Vector3 dist = MoveTarget - GetLocalPosition();
		dist.z = 0;
		// see if we're close enough to just go to the target
		if(dist.sqrMagnitude > 10)
		{
			Vector3 walkDist = GetWalkDistanceForDelta(MoveTarget);
			// double the distance for pounce
			if(bPouncing) walkDist *= 2;
			
			// translate it via the walk speed
			Vector3 localPos = GetLocalPosition();
			float posx = localPos.x + walkDist.x;
			float posy = localPos.y + walkDist.y;
			
			// now offset based on the depth
			Vector3 newPos = new Vector3(posx,posy,0);
			newPos = ComputeZDepthPosition(newPos);
			// Recorded even while holding, so UpdateBaseAnimation still treats the dog as moving.
			LastFrameMovement = newPos - localPos;
			LastFrameMovementSqMagnitude = (newPos - localPos).sqrMagnitude;

			if(!bPouncing)
				SetLocalPosition(newPos);
			else if(pounceStart + pounceHoldTime < GameManager.GameTime)
			{
				SetLocalPosition(newPos);

				if(!bPlayedPounce)
				{
					bPlayedPounce = true;
					AudioManager.Instance.PlaySoundEffect(pounceSound);
				}

				if(GetComponent<PackedSprite>().IsAnimating())
				{
					// The pounce ends when the animation wraps from frame 4 back to frame 0.
					if(lastFrame == 4 && GetComponent<PackedSprite>().GetCurAnim().GetCurPosition()== 0)
					{
						bPouncing = false;
						bPlayedPounce = false;
					}

					lastFrame = GetComponent<PackedSprite>().GetCurAnim().GetCurPosition();
				}
			}
				
		}
	}

	public override void UpdateBaseAnimation()
	{
		// The movement threshold scales with frame time; at deltaTime 0.02 the squared movement
		// must exceed 0.008.
		if(LastFrameMovementSqMagnitude > Time.deltaTime * 0.4f || bPouncing)
		{
			Vector3 Direction = MoveTarget - GetLocalPosition();
			
			// get our facing
			UpdateFacing(Direction);
			
			if(!GetComponent<PackedSprite>().IsAnimating() && !bPouncing)
				GetComponent<PackedSprite>().UnpauseAnim();
		}
		else
		{
			// we're not moving-pause the animation
			GetComponent<PackedSprite>().PauseAnim();
		}
	}

	/// <summary>
	/// During the hold the pounce animation is paused on its first look, then it is played. The
	/// sprite is mirrored whenever Dir.x is not positive.
	/// </summary>
	public override void UpdateFacing(Vector3 Dir)
	{
		if(bPouncing)
		{
			GetComponent<PackedSprite>().DoAnim("Pounce");
			if(pounceStart + pounceHoldTime < GameManager.GameTime)
				GetComponent<PackedSprite>().UnpauseAnim();
			else
				GetComponent<PackedSprite>().PauseAnim();
		}
		else
		{
			GetComponent<PackedSprite>().DoAnim("Move");
		}

		if(Dir.x > 0)
			transform.eulerAngles = new Vector3(0, 0, 0);
		else
			transform.eulerAngles = new Vector3(0, 180, 0);
	}
}
