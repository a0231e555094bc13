/*
 * Offers mercenaries for 50 money. If the player has less, Start disables the agree button and
 * greys it out. Agree pays, starts a time popup with 4 and eTimeChange.City, and sets a flag.
 * Update polls that flag until the popup closes, then resets an achievement, records the mercenary
 * approach and brings in the driving panel.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MercPanel : MonoBehaviour
{
	public FordingState fordingState;
	public BetterPanelManager fordingPanelManager;

	public GameObject drivingPanel;
	private bool waitingOnTimePopup;

	public UIButton agreeButton;
	
	private void Start()
	{
		if (Stats.Money < 50)
		{
			agreeButton.controlIsEnabled = false;
			// 145/255 on every channel gives a mid grey.
			agreeButton.GetComponentInChildren<SpriteText>().SetColor(new Color(145 / 255f, 145 / 255f, 145 / 255f));
			agreeButton.GetComponentInChildren<SpriteText>().Text = "Agree (Not enough money)";
		}
	}

	public void Agree()
	{
		Stats.GiveResource(eResource.Money, -50f, true);
		GameManager.TimePopup(4, eTimeChange.City);
		waitingOnTimePopup = true;
	}
	
	private void Update()
	{
		if (waitingOnTimePopup)
		{
			if (!GameManager.bTimePopup)
			{
				waitingOnTimePopup = false;
				CoreStuff.Instance.ResetAchievement(AchievementManager.EAchievementNames.ACH_TakeNoPrisoners);
				fordingState.hordeApproach = eHordeApproach.Merc;
				fordingPanelManager.BringIn(drivingPanel);
			}
		}
	}
}
