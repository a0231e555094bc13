/*
 * Runs a close-encounter zombie that deactivates itself unless the current combat template is a
 * close encounter. Start randomly picks a walking or crawling body. The walker slides steadily
 * along x; the crawler lurches forward each time its animation loops. A head hit before any bite
 * kills it and saves stats; any other hit resets shot state, and Bit damages the first player and
 * finishes the encounter.
 */
using UnityEngine;

public class ZombieCloseEncounter : CloseEncounter
{
	public GameObject zombie, zombieCrawling;
	public float walkSpeed;
	public int damageToDeal;
	public CloseEncounterHitBox.eHitArea hitArea;

	public AudioClip hitSound;
	public AudioClip bitSound;

	public bool bBit;
	bool bCrawling;
	int lastFrame;

	public override void Awake()
	{
		base.Awake();

		if(Stats.CurrentCombatTemplate.CombatType != LevelManager.CombatTypeOverride.Combat_CloseEncounter)
		{
			this.gameObject.SetActive(false);
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
	}

	// Use this for initialization
	void Start ()
	{
		// Random.Range over ints excludes the upper bound, so this yields 0 or 1, roughly an even
		// split.
		if(Random.Range(0, 2) == 0)
		{
			bCrawling = true;
			zombieCrawling.SetActive(true);
			// Only the crawler replaces targetSprite; the walker keeps whatever the base class
			// assigned.
			targetSprite = zombieCrawling.GetComponent<PackedSprite>();
		}
		else
		{
			zombie.SetActive(true);
		}

		targetSprite.PlayAnim(1);
	}
	
	public override void Update ()
	{
		base.Update();

		if(!bKilled && !bBit)
		{
			if(!bCrawling)
			{
				Vector3 pos = zombie.transform.position;
				// Moves walkSpeed units per second; with walkSpeed 50 and a 0.02 second frame, the
				// walker moves 1 unit.
				zombie.transform.position = new Vector3(pos.x + Time.deltaTime*walkSpeed,
					pos.y, pos.z);
			}
			else
			{
				// The crawler jumps 63 units when the animation wraps from frame 3 back to 0,
				// which is once per cycle.
				if(lastFrame == 3 && targetSprite.GetCurAnim().GetCurPosition()== 0)
				{
					Vector3 pos = zombieCrawling.transform.position;
					zombieCrawling.transform.position = new Vector3(pos.x + 63,
							pos.y, pos.z);
				}

				lastFrame = targetSprite.GetCurAnim().GetCurPosition();
			}
		}
	}

	/// <summary>
	/// The player flag is ignored; both players' hits resolve the same way.
	/// </summary>
	public override void HitTarget(bool bP2)
	{
		HitTarget();
	}
	
	public override void HitTarget()
	{
		Debug.Log("HIT!");
		// Only a head hit, and only before any bite, kills the zombie.
		if(hitArea == CloseEncounterHitBox.eHitArea.Head && !bBit)
		{
			targetSprite.PlayAnim(0);
			AudioManager.Instance.PlaySoundEffect(killSound);
			bKilled = true;
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Zombicide);
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_SilverBullet);
			SkullInfo.Instance.Increment(eSkull.Kill_Zombies);
			// save the skulls
			Stats.Save();
		}
		else
		{
			// Resets these base-class fields and bHit so the encounter continues after a miss.
			delay = -1;
			didCockSound = false;
			AudioManager.Instance.PlaySoundEffect(hitSound);
			bHit = false;
		}
	}

	public override void HitSignal(CloseEncounterHitBox.eHitArea inHitArea)
	{
		HitSignal(inHitArea, false);
	}

	/// <summary>
	/// Only records the area; HitTarget acts on it afterwards.
	/// </summary>
	public override void HitSignal(CloseEncounterHitBox.eHitArea inHitArea, bool bP2)
	{
		hitArea = inHitArea;
		bHit = true;
	}

	public override void Bit()
	{
		Debug.Log ("BIT!");
		// Guarded so damage, sound and Finish run a single time.
		if(!bBit)
		{
			bBit = true;
			CloseEncounter.CanShoot = false;
			CloseEncounter.CanShoot2 = false;
			AudioManager.Instance.PlaySoundEffect(bitSound);
			
			Stats.players[0].ChangeHealth(-damageToDeal);
			// A pending conversation destination is dropped, and the encounter returns to "Road"
			// instead.
			if(!string.IsNullOrEmpty(GameManager.convGoTo))
			{
				GameManager.convGoTo = string.Empty;
				returnLevel = "Road";
			}
			Finish ();
		}
	}
}
