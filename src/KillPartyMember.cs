/*
 * Drives the put-down encounter, in which the player shoots a party member, a sacrifice target, or
 * a lost member returned in bandit-king form. OnEnable reads GameManager.TargetPlayer, sets the
 * prompt text and makes one of four sprites the targetSprite. HitSignal records the hit area and
 * the shooter, HitTarget plays the matching animation and applies achievements, skulls and the
 * kill, and Finish builds the message shown with the done button. A hesitation timer offers a
 * back-out choice after ten seconds. A second controller can join as another shooter or, when two
 * members remain, take the target's place.
 */
using UnityEngine;

public class KillPartyMember : CloseEncounter
{
	public GameObject clements, partyMember, partyMemberIncap, banditKing;
	public GameObject pussButton, dontPussButton, doneButton;
	public GameObject killText;
	
	public string killString;
	
	/// <summary>
	/// Seconds spent in the encounter before the kill. CanDoIt resets it to 0. It drives both the
	/// 0.2 s input delay and the 10 s back-out prompt.
	/// </summary>
	float pussOut;
	
	string animToPlay;
	
	public AudioClip loseSound;
	
	public string shooterName;
	
	bool bBanditKing;
	
	public override void Awake()
	{
		base.Awake();
	
		if(Stats.CurrentCombatTemplate.CombatType != LevelManager.CombatTypeOverride.Combat_KillPartyMember)
		{	
			this.gameObject.SetActive(false);
		}
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		
		// LevelManager adds this suffix to the lost member's name after the bandit king boss is
		// beaten. Finding it is what switches the encounter into its bandit-king version.
		bBanditKing = GameManager.TargetPlayer.playerName.Contains("~BANDITKING~");
		
		if(GameManager.bSacrifice)
		{
			killText.SetActive(true);
			killText.GetComponent<SpriteText>().Text = "Sacrifice "+GameManager.TargetPlayer.playerName+"?";
		}
		else if(bBanditKing)
		{
			killText.SetActive(true);
			// Strips the 12-character suffix so that later messages use the plain name. For
			// example, "X~BANDITKING~" becomes "X".
			GameManager.TargetPlayer.playerName = GameManager.TargetPlayer.playerName.Substring(0, GameManager.TargetPlayer.playerName.Length - 12);
			
			killText.GetComponent<SpriteText>().Text = "Please... forgive me "+Stats.players[0].playerName+".";
		}
		else
		{
			killText.SetActive(false);
		}
		
		// Every button and all four target sprites are hidden first. Exactly one sprite is then
		// re-enabled and stored in targetSprite, which HitTarget, CheckP2Join and
		// DisableAllColliders act on.
		pussButton.SetActive(false);
		dontPussButton.SetActive(false);
		doneButton.SetActive(false);
		clements.SetActive(false);
		partyMemberIncap.SetActive(false);
		partyMember.SetActive(false);
		banditKing.SetActive(false);
		
		if(bBanditKing)
		{
			banditKing.SetActive(true);
			targetSprite = banditKing.GetComponent<PackedSprite>();
		}
		else if(Stats.bTutorial)
		{
			clements.SetActive(true);
			targetSprite = clements.GetComponent<PackedSprite>();
		}
		else if(GameManager.TargetPlayer.condition != eCondition.PassedOut || !string.IsNullOrEmpty(GameManager.convGoTo))
		{
			partyMember.SetActive(true);
			targetSprite = partyMember.GetComponent<PackedSprite>();
		}
		else
		{
			partyMemberIncap.SetActive(true);
			targetSprite = partyMemberIncap.GetComponent<PackedSprite>();
		}
		
		// The tutorial and conversation-driven encounters hide the ammo counter.
		if(Stats.bTutorial || !string.IsNullOrEmpty(GameManager.convGoTo))
		{
			ammoText.gameObject.SetActive(false);
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		CheckPussOut();
		
		//Because the gun will constantly cause it to be replayed
		if(bBanditKing && didCockSound && !bKilled)
			banditKing.GetComponent<PackedSprite>().PlayAnim("Wait");
	}
	
	public override void CheckP2Join()
	{
		//Input for joining as player 2
		if(!TwoPlayer && ControllerProfiles.getInstance().GetAnyButtonDown(1) && !Stats.bTutorial)
		{
			//If there's an available party member, let's go
			PartyMember p = Stats.FirstAvailablePartyMember(GameManager.TargetPlayer);
			if(p != null)
			{
				Player2.gameObject.SetActive(true);
				bSpawnedP2ThisFrame = true;
				P2Name = p.playerName;
			}
			//ELSE, time to spawn the target
			else if(Stats.RemainingPartyMembers() == 2 && !GameManager.bSacrifice)
			{
				Player2.gameObject.SetActive(true);
				Player2.transform.Translate(Vector3.right * 344f);
				targetSprite.GetComponent<Renderer>().enabled = false;
				playerSprite.GetComponent<BoxCollider>().enabled = true;
				bSpawnedP2ThisFrame = true;
				P2Name = GameManager.TargetPlayer.playerName;
			}
			else
				Debug.Log("Could not find a healthy party member for p2");
		}
	}

	
	public void CheckPussOut()
	{
		if(!bKilled && !Stats.bTutorial && string.IsNullOrEmpty(GameManager.convGoTo))
		{
			// The timer only runs before the kill, outside the tutorial and outside conversation
			// jumps. After 10 seconds both back-out buttons appear. Once the kill happens they are
			// hidden again.
			pussOut += Time.deltaTime;
		
			if(pussOut > 10f)
			{
				pussButton.SetActive(true);
				dontPussButton.SetActive(true);
			}
		}
		else if(bKilled)
		{
			pussButton.SetActive(false);
			dontPussButton.SetActive(false);
		}
	}
	
	public override bool canUpdateInput()
	{
		// Blocking input while the buttons are visible means the choice must be made through the
		// buttons.
		if(pussButton.activeSelf)
			return false;
		
		//Give it a small amount of time to start to prevent accidental shots
		if(string.IsNullOrEmpty(GameManager.convGoTo) && !Stats.bTutorial && pussOut < 0.2f)
			return false;
		
		return base.canUpdateInput();
	}
	
	public override void HitTarget()
	{
		HitTarget(false);
	}
	
	/// <summary>
	/// Disables every hit box first so that the kill registers once. It then orients the sprite,
	/// plays the animation chosen by HitSignal and marks the kill.
	/// </summary>
	public override void HitTarget(bool bP2)
	{
		DisableAllColliders();
		
		//Hard coding this distance for BK since his animations aren't totally standard
		if(bP2 && GameManager.TargetPlayer.condition != eCondition.PassedOut)
		{
			// A standing target shot by player two is mirrored and shifted so that it falls toward
			// that shooter. The normal sprite moves 280 units and the bandit king moves 108 units.
			targetSprite.transform.localScale = new Vector3(-targetSprite.transform.localScale.x, targetSprite.transform.localScale.y, targetSprite.transform.localScale.z);
			if(!bBanditKing)
				targetSprite.transform.Translate(Vector3.right * 280f);
			else
				targetSprite.transform.Translate(Vector3.right * 108f);
		}
		
		//bring p2 back
		if(Stats.RemainingPartyMembers() == 2 && !bBanditKing)
		{
			// If player two had been standing in for the target, player two is removed and the
			// real target sprite is shown again before the death animation plays.
			Player2.gameObject.SetActive(false);
			targetSprite.GetComponent<Renderer>().enabled = true;
		}
		
		targetSprite.PlayAnim(animToPlay);
		AudioManager.Instance.PlaySoundEffect(killSound);
		bKilled = true;
		
		//Don't duplicate activites in Tutorial or TaintedDays
		if(!Stats.bTutorial && string.IsNullOrEmpty(GameManager.convGoTo))
		{
			// Killing a healthy, uninfected member adds one to Loner, capped at 4. From 3 it
			// becomes 4, and a 4 stays 4.
			if(GameManager.TargetPlayer.condition == eCondition.Healthy && !GameManager.TargetPlayer.infected)
			{
				Stats.Loner = Mathf.Min(4, Stats.Loner + 1);
			}
			
			if(GameManager.TargetPlayer.infected && GameManager.TargetPlayer.condition == eCondition.PassedOut)
				CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_MakeTheCall);
			
			if(GameManager.TargetPlayer.playerName.ToLower() == "jordan" && Stats.Distance < 230)
				CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_NightLivingDev);			
			
			if(GameManager.TargetPlayer.infected)
				SkullInfo.Instance.Increment(eSkull.Kill_Infected, true);
				
			if(GameManager.TargetPlayer.condition == eCondition.PassedOut)
				SkullInfo.Instance.Increment(eSkull.Kill_Incapped, true);
			
			// Kill runs after the achievement and skull checks because those checks read the
			// member's condition and infection state.
			GameManager.TargetPlayer.Kill();
		}
	}
	
	public void CantDoIt()
	{
		// Backing out of a sacrifice clears bDidSacrifice, saves, and goes straight back into a
		// collect combat built from a fixed template. Any other back-out grants the achievement
		// and leaves through DoneButton.
		if(GameManager.bSacrifice)
		{
			GameManager.bDidSacrifice = false;
			Stats.Save(true, true);
			Stats.LaunchCombat(Stats.CombatTemplate.CollectTemplate(0f, 8, 20, 900, 0.1f, 0f,0f,0f, 2.5f, Stats.LocationType.LOC_City, "CollectTemplate"));
		}
		else
		{
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ICantDoIt);
		
			//Hand BK off to the caravan
			if(bBanditKing)
			{
				// Revives the first dead member whose name matches Stats.LostPartyMember and then
				// clears that name. Only one member is restored, even if several names match.
				foreach(PartyMember p in Stats.players)
				{
					if(p.playerName == Stats.LostPartyMember && p.condition == eCondition.Dead)
					{
						p.Revive();
						GPS.Instance.AddEarlyStringStack(Stats.LostPartyMember+" rejoins the party.");
						Stats.LostPartyMember = string.Empty;
						break;
					}
				}
			}
			
			DisableAllColliders();
			DoneButton();
		}
	}
	
	public void CanDoIt()
	{
		// Restarting the timer at 0 also restarts the 0.2 s input delay in canUpdateInput and the
		// 10 s wait before the buttons return.
		pussOut = 0f;
		pussButton.SetActive(false);
		dontPussButton.SetActive(false);
	}
	
	public override void Finish()
	{
		if(GameManager.bSacrifice)
			GameManager.bDidSacrifice = true;
		
		doneButton.SetActive(true);
		reloading.gameObject.SetActive(false);
		tweetButton.SetActive(Platform.HasTwitter() && Stats.Twitter);
		CloseEncounter.CanShoot = false;
		CloseEncounter.CanShoot2 = false;
		
		// There are three outcomes. A sacrifice message, a put-down message that also re-shows the
		// label, or, for a conversation jump, clearing convGoTo when it equals "Done". Any other
		// convGoTo value leaves the label and convGoTo as they were.
		if(GameManager.bSacrifice)
		{
			killString = shooterName+" sacrificed "+GameManager.TargetPlayer.playerName+".";
			killText.GetComponent<SpriteText>().Text = killString;
		}
		else if(string.IsNullOrEmpty(GameManager.convGoTo))
		{
			killString = shooterName+" put down "+GameManager.TargetPlayer.playerName+".";
			killText.GetComponent<SpriteText>().Text = killString;
			killText.SetActive(true);
		}
		else if(GameManager.convGoTo == "Done")
		{
			GameManager.convGoTo = string.Empty;
		}
		
		// Cleared only after the messages above, because they read the target's name.
		GameManager.TargetPlayer = null;
	}
	
	public void DoneButton()
	{
		//Prep for release ready, this should be set back to false here and never need be changed anywhere else
		if(Stats.bTutorial)
		{
			// Leaving the tutorial restores slot 1's stored name and clears its infection. The
			// loop below resets slots 1 to 4, which requires Stats.players to hold at least five
			// entries.
			Stats.bTutorial = false;
			Stats.players[1].playerName = Stats.StoredTutorialPlayerName;
			Stats.players[1].infected = false;
			
			//applying temp fix to health issues in party members
			for(int i = 1; i < 5; i++)
			{
				Stats.players[i].condition = eCondition.Healthy;
				Stats.players[i].health = 100;
			}
			
			// Marks the game as played once and saves that flag separately before the general save
			// below.
			GameManager.AtCity = false;
			Stats.PlayedOnce = true;
			Stats.SavePlayedOnce();
		}
		
		Stats.CurrentCombat = string.Empty;
		Stats.Save(true, true);
		
		// A finished sacrifice continues into a collect combat instead of returning to
		// returnLevel.
		if(GameManager.bSacrifice)
		{
			Stats.LaunchCombat(Stats.CombatTemplate.CollectTemplate(0f, 8, 20, 900, 0.1f, 0f,0f,0f, 2.5f, Stats.LocationType.LOC_City, "CollectTemplate"));
		}
		else
		{
			GameManager.Transition(returnLevel);
		}
	}
	
	public override void HitSignal(CloseEncounterHitBox.eHitArea hitArea)
	{
		HitSignal(hitArea, false);
	}
	
	public override void HitSignal(CloseEncounterHitBox.eHitArea hitArea, bool bP2Shot)
	{
		// Only the animation name is chosen here. HitTarget plays it later, and an unlisted area
		// leaves the previous name in place.
		switch(hitArea)
		{
			case CloseEncounterHitBox.eHitArea.Head:
				animToPlay = "Head";
				break;
				
			case CloseEncounterHitBox.eHitArea.Torso:
				animToPlay = "Torso";
				break;
				
			case CloseEncounterHitBox.eHitArea.Junk:
				animToPlay = "Junk";
				break;
				
			case CloseEncounterHitBox.eHitArea.Legs:
				animToPlay = "Legs";
				break;
		}
		bHit = true;
		
		// shooterName feeds the kill message in Finish: player two's joined name, or slot 0's name
		// for player one.
		if(bP2Shot)
		{
			shooterName = P2Name;
		}
		else
		{
			shooterName = Stats.players[0].playerName;
		}
	}
	
	/// <summary>
	/// Ends the encounter when the target shoots player one. Player one loses 10 health, the
	/// message goes onto the GPS string stack, the target is killed and cleared, the game saves and
	/// the level transitions back.
	/// </summary>
	public override void ShotByFriend()
	{
		AudioManager.Instance.PlaySoundEffect(loseSound);
		CloseEncounter.CanShoot = false;
		CloseEncounter.CanShoot2 = false;
		Stats.players[0].ChangeHealth(-10);
		killString = GameManager.TargetPlayer.playerName+" shoots "+Stats.players[0].playerName+" and runs off into the wasteland.";
		GPS.Instance.AddEarlyStringStack(killString);
		GameManager.TargetPlayer.Kill();
		GameManager.TargetPlayer = null;
		
		Stats.CurrentCombat = string.Empty;
		Stats.Save(true, true);
		GameManager.Transition(returnLevel, true);
		DisableAllColliders();
	}
	
	public void Tweet()
	{
		string url = CoreStuff.TwitterBaseURL;
		url += System.Uri.EscapeDataString(killString+" #OrganTrail");
		Application.OpenURL(url);
	}
	
	public void DisableAllColliders()
	{
		// Only the direct children of the target sprite are checked. Every BoxCollider found there
		// is disabled, and then the player's collider, so no further hits can register.
		foreach(Transform c in targetSprite.gameObject.transform)
		{
			if(c.GetComponent<BoxCollider>())
				c.GetComponent<BoxCollider>().enabled = false;
		}
		
		playerSprite.GetComponent<BoxCollider>().enabled = false;
	}
}
