/*
 * Chooses the end-of-game path in Start. If player one is dead, it shows the tombstone, logs a
 * loss and counts the end skull; otherwise it shows scoring, logs a win and grants achievements
 * and car unlocks from party and run stats. The distance and endless checks run for both outcomes,
 * and the played-once flag is saved last.
 */
using UnityEngine;

public class GameOver : MonoBehaviour 
{
	public GameObject endScoring;
	public GameObject endTombstone;
	
	void OnDestroy()
	{
		endScoring = null;
		endTombstone = null;

	}
	
	void Start () 
	{
		Stats.PlayedOnce = true;
		if(!Stats.PlayerOneAlive())
		{
			endTombstone.SetActive(true);	
			Stats.LogPlayerStats(Stats.PlayerStatLogType.LOG_GameOverLose);
		
			if(Stats.players[0].infected)
			{
				CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_LifeOtherSide);
			}
		
			SkullInfo.Instance.Increment(eSkull.End, false);
			
		}
		else
		{
			endScoring.SetActiveRecursively(true);
			Stats.LogPlayerStats(Stats.PlayerStatLogType.LOG_GameOverWin);
			
			if(Stats.Difficulty == 3 || Stats.Difficulty == 4)
			{
				CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_TrueSurvivor);
			}
			
			// Counts every party member whose condition is not Dead, whatever their other state.
			// One survivor grants the solo achievement, and five unlock the Hummer.
			int healthy = 0;
			foreach(PartyMember member in Stats.players)
			{
				// The name check is case-insensitive and runs once per member, so each living
				// match increments the achievement again.
				if(member.playerName.ToLower().Contains("romero") && member.condition != eCondition.Dead)
				{
					CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_IKnowAGuy);
					Stats.UnlockSkin(eSkin.TheDirector);
				}
				
				if(member.condition != eCondition.Dead)
				{
					healthy++;
				}
				
			}
			if(healthy == 1)
			{
				CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ThereCanBeOnlyOne);
			
				if(Stats.Loner == 4)
				{
					CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_TheLoner);
				}
			}
			
			if(Stats.NoTrade)
			{
				CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_TraderJoses);
			}
			if(Stats.NoMoney)
			{
				CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Penniless);
			}
			if(Stats.NoFood)
			{
				CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ScavengerPro);
			}
			
			if(healthy == 5)
			{
				CarTypeInfo.UnlockCar(eCar.Hummer);	
			}
			if(Stats.Difficulty == 4)
			{
				CarTypeInfo.UnlockCar(eCar.Jaguar);
			}
			
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Marathon);
		}
		
		// Both bounds are inclusive, so a distance of exactly 5000 or 5200 counts.
		if(Stats.Distance >= 5000 && Stats.Distance <= 5200)
		{
			SkullInfo.Instance.Increment(eSkull.Finish_Between, false);
		}
		
		if(Stats.Endless && Stats.Distance >= 100000)
		{
			Stats.UnlockSkin(eSkin.TheSurvivor);
		}

		Stats.SavePlayedOnce();
	}	
}
