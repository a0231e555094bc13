/*
 * Controls a walking zombie that steers toward a target on each physics tick and reacts to trigger
 * contacts. Touching a sacrifice makes it start eating; a turret or sandbag kills the player; a
 * radiation pool attaches one rad child; layer 14 triggers avoidance. HurtZombie kills it and,
 * outside last-chance combat, credits the kill to counters and achievements. A dead zombie is
 * pinned in place and destroyed once it leaves view, provided it had been visible at some point.
 */
using UnityEngine;

public class Zombie : MovingCollidableObject
{
	public PlayerObject player;
	public bool bIsDead;
	public Vector3 DeathPosition;
	/// <summary>
	/// Used as the walk target only in last-chance combat, and only when it is set.
	/// </summary>
	public Transform forcedMoveTarget;
	/// <summary>
	/// Becomes true the first time the renderer is visible. A dead zombie is destroyed only when it
	/// goes from seen to unseen.
	/// </summary>
	bool wasVisible;
	public bool bEating;

	public GameObject radAttachment;
	public AudioClip killSound;

	Rigidbody body;
	Renderer rend;
	PackedSprite packedSprite;

	/// <summary>
	/// Caches the components FixedUpdate reads on every tick; base.Start() is not called here.
	/// </summary>
	public override void Start()
	{
		bIsDead = false;
		body = GetComponent<Rigidbody>();
		rend = GetComponent<Renderer>();
		packedSprite = GetComponent<PackedSprite>();
	}

	public override void OnTriggerEnter(Collider other)
	{
		if(bIsDead) return;

		Sacrifice sacrifice = other.GetComponent<Sacrifice>();
		if(sacrifice)
		{
			StartEat();
			return;
		}

		Turret turret = other.GetComponent<Turret>();
		Sandbag sandbag = other.GetComponent<Sandbag>();
		if(turret || sandbag)
		{
			player.KillPlayer();
			return;
		}

		RadiationPool pool = other.GetComponent<RadiationPool>();
		// Counts as a pool when the contacted collider or its parent carries RadiationPool.
		if(pool || (other.transform.parent != null && other.transform.parent.GetComponent<RadiationPool>()))
		{
			RadZombie rad = GetComponentInChildren<RadZombie>();
			// Only one rad attachment is made per zombie, even across repeated pool contacts.
			if(rad == null)
			{
				GameObject rads = (GameObject)Instantiate(radAttachment);
				rads.transform.parent = transform;
				rads.transform.localPosition = Vector3.zero;
				RadZombie radness = rads.GetComponent<RadZombie>();
				radness.zombie = this;
			}
			return;
		}


		if(other.gameObject.layer == 14)
			BaseHandleAvoid(other.GetComponent<SphereCollider>());
	}

	/// <summary>
	/// Halts the zombie and lifts it by 20 times its world y scale if it was last moving upward.
	/// Disabling the box collider stops it from triggering again.
	/// </summary>
	public void StartEat()
	{
		bEating = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		if(LastFrameMovement.y > 0)
			transform.Translate(Vector3.up*transform.lossyScale.y*20);
		GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Virtual, and ZombieDog overrides it. In last-chance combat the kill is not credited and the
	/// zombie stays registered as collidable.
	/// </summary>
	public virtual void HurtZombie()
	{
		bIsDead = true;
		GetComponent<PackedSprite>().PlayAnim("Dead");
		DeathPosition = transform.localPosition;
		GetComponent<BoxCollider>().isTrigger = false;
		GetComponent<BoxCollider>().enabled = false;
		if(killSound != null)
			AudioManager.Instance.PlaySoundEffect(killSound);
		if(LevelManager.getInstance().CombatType != LevelManager.CombatTypeOverride.Combat_LastChance)
		{
			player.EnemyKilled();
			LevelManager.RemoveCollidableObject(this);
			LevelManager.KilledZombie();
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Zombicide);
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_SilverBullet);
			SkullInfo.Instance.Increment(eSkull.Kill_Zombies);

			// A zombie that also carries HalfZombie counts as a crawler kill as well.
			if(GetComponent<HalfZombie>() != null)
			{
				SkullInfo.Instance.Increment(eSkull.Kill_Crawlers);
			}
		}
	}

	public override void FixedUpdate()
	{
		if(bIsDead)
		{
			transform.localPosition = DeathPosition;

			if(!rend.isVisible && wasVisible)
				Destroy(gameObject);
		}
		else if(bEating && packedSprite.GetAnim("Eating Up") != null)
		{
			if(LastFrameMovement.y <= 0)
				packedSprite.DoAnim("Eating Down");
			else
				packedSprite.DoAnim("Eating Up");
			body.velocity = Vector3.zero;
			// Targeting its own position keeps the base movement from carrying it anywhere.
			MoveTarget = transform.localPosition;
			UpdateBasePosition();
		}
		else
		{
			if(!wasVisible && rend.isVisible)
			{
				wasVisible = true;
			}
			
			UpdateBasePosition();
			UpdateBaseAnimation();
			
			if(LevelManager.getInstance().CombatType == LevelManager.CombatTypeOverride.Combat_LastChance && forcedMoveTarget)
			{
				MoveTarget = forcedMoveTarget.transform.localPosition;
			}
			else
				MoveTarget = GetCurrentTarget();
		}
	}
}
