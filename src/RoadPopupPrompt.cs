/*
 * A yes/no popup for a tombstone or point-of-interest event, built on RoadPopup.
 */
using UnityEngine;

public class RoadPopupPrompt : RoadPopup
{
	public SpriteText message;
	public eEvent eventType;
	
	public void Yes()
	{
		// A tombstone or POI event awards an achievement and loads its scene; any other event type
		// just closes the popup.
		if(eventType== eEvent.Tombstone)
		{
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_GraveRobber);
			SkullInfo.Instance.Increment(eSkull.Visit_Tombstones, true);
			AudioManager.Instance.StopMusic();
			GameManager.Transition("Tombstone");
			GPS.Instance.PopUpClosed();
		}
		else if(eventType == eEvent.POI)
		{
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Slueth);
			GameManager.Transition("PointOfInterest");
			GPS.Instance.PopUpClosed();
		}
		Destroy(gameObject);
	}
	
	public void No()
	{
		if(eventType == eEvent.Tombstone)
		{
			// Declining a tombstone clears the stored grave for the current mode, normal or
			// endless, and saves it.
			if(!Stats.Endless)
			{
				Stats.MyGrave = string.Empty;
				Stats.MyGraveDistance = 0;
				Stats.MyCarup = string.Empty;
			}
			else
			{
				Stats.EndlessGrave = string.Empty;
				Stats.EndlessGraveDistance = 0;
			}
			Stats.SaveGrave(true);
		}
		Okay();
	}
}
