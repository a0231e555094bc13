/*
 * Runs the hostage version of a close encounter and turns itself off when the current combat
 * template asks for any other type. While no shot has landed, player two's button can make the
 * hostage struggle. HitSignal picks the death animation and result message from the area that was
 * hit, and HitTarget later plays that animation. Finish then shows the done and tweet buttons,
 * stops all shooting, clears the current combat and saves.
 */
using UnityEngine;
using System.Collections;

public class Hostage : CloseEncounter
{
	public GameObject killText;
	
	string animToPlay;
	
	bool bCanStruggle = true;
	
	public GameObject doneButton;
	
	string killMessage;
	
	public override void Awake()
	{
		base.Awake();
	
		// Each encounter type makes this check against the template, so only the one that matches
		// stays active.
		if(Stats.CurrentCombatTemplate.CombatType != LevelManager.CombatTypeOverride.Combat_Hostage)
		{	
			this.gameObject.SetActive(false);
		}
		else
		{
			finishTime = 2f;
			ammoText.gameObject.SetActive(false);
		}
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		
		doneButton.SetActive(false);
	}
	
	public override void Update()
	{
		base.Update();
		
		if(!bHit)
		{
			// A struggle needs player two's button, an idle sprite and the bCanStruggle flag.
			// Clearing the flag and starting ResetStruggle limits struggles to one every 0.4
			// seconds.
			if(ControllerProfiles.getInstance().GetAnyButtonDown(1) && bCanStruggle && !targetSprite.IsAnimating())
			{
				targetSprite.PlayAnim("Struggle");
				bCanStruggle = false;
				StartCoroutine(ResetStruggle());
			}
		}
	}
	
	IEnumerator ResetStruggle()
	{
		yield return new WaitForSeconds(0.4f);
		
		// The flag is only restored if no hit landed during the wait, so no struggle can start
		// once the shot has connected.
		if(!bHit)
			bCanStruggle = true;
	}
	
	public override void HitTarget()
	{
		targetSprite.PlayAnim(animToPlay);
		AudioManager.Instance.PlaySoundEffect(killSound);
		bKilled = true;
	}
	
	public override void Finish()
	{
		doneButton.SetActive(true);
		reloading.gameObject.SetActive(false);
		tweetButton.SetActive(Platform.HasTwitter() && Stats.Twitter);
		CloseEncounter.CanShoot = false;
		CloseEncounter.CanShoot2 = false;
		killText.GetComponent<SpriteText>().Text = killMessage;
		Stats.CurrentCombat = string.Empty;
		Stats.Save(true, true);
	}
	
	public void DoneButton()
	{
		Stats.Save(true, true);
		GameManager.Transition(returnLevel);
	}
	
	public override void DoShoot(Vector3 shootStart)
	{
		// A bullet is fired only while delay is -1. Setting delay to 0 and clearing CanShoot stops
		// any later call from firing again.
		if(delay == -1f)
		{
			bullet = (GameObject)Instantiate(bulletPrefab, shootStart, Quaternion.identity);
			
			// The force is ShootDirection scaled by -bulletSpeed * 100 on x and y, so the bullet
			// travels opposite to ShootDirection.
			bullet.GetComponent<Rigidbody>().AddForce(new Vector3(ShootDirection.x * (-bulletSpeed * 100f), ShootDirection.y * (-bulletSpeed * 100f), 0));
			AudioManager.Instance.PlaySoundEffect(shootSound);
			delay = 0f;
			CloseEncounter.CanShoot = false;
		}
	}
	
	public override void HitSignal(CloseEncounterHitBox.eHitArea hitArea)
	{
		// Head hits count as saving the hostage and add to the bandit-kill skull. Torso and junk
		// hits both kill the target party member, and only the torso case adds to the hostage
		// skull.
		switch(hitArea)
		{
			case CloseEncounterHitBox.eHitArea.Head:
				animToPlay = "Hit";
				killMessage = "You saved "+GameManager.TargetPlayer.playerName+".";
				SkullInfo.Instance.Increment(eSkull.Kill_Bandits, true);
				break;
				
			case CloseEncounterHitBox.eHitArea.Torso:
				animToPlay = "Friend";
				killMessage = "You hit "+GameManager.TargetPlayer.playerName+".";
				GameManager.TargetPlayer.Kill();
				SkullInfo.Instance.Increment(eSkull.Shoot_Hostage, true);
				break;
				
			case CloseEncounterHitBox.eHitArea.Junk:
				animToPlay = "Miss";
				killMessage = "You missed your shot.";
				AudioManager.Instance.PlaySoundEffect(shootSound);
				GameManager.TargetPlayer.Kill();
				break;
		}
		// Set after every branch so Update stops offering struggles, whatever area was hit.
		bHit = true;
	}
	
	public void Tweet()
	{
		string url = CoreStuff.TwitterBaseURL;
		// The message is escaped with Uri.EscapeDataString before being added to the base tweet
		// address, so spaces and the '#' of the hashtag survive in the query.
		url += System.Uri.EscapeDataString(killMessage+" #OrganTrail");
		Application.OpenURL(url);
	}
}
