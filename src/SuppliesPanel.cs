/*
 * Shows the supplies screen from Stats: owned counts with zeros tinted, the hour in 12-hour form
 * and a zombie activity band. It hides combat training without the endless expansion. Scavenge
 * asks for confirmation through cautionPopup when the first player's health is 20 or less, and
 * otherwise goes straight to YesScavenge. YesScavenge advances food and time, launches a scavenge
 * combat and resets the no-scavenge skull progress.
 */
using UnityEngine;

public class SuppliesPanel : MonoBehaviour
{
	public GameObject menuPanel;
	public SpriteText numText;
	public SpriteText timeText;
	
	public SpriteText zombieActivityText;
	
	public GameObject combatTrainingButton;
	
	public GameObject cautionPopup;
	
	public AudioClip openSound;
	
	void OnEnable()
	{
		if ( !Stats.bOwnsEndlessExpansion )
		{
			// The button is only hidden here and never reactivated in this panel.
			combatTrainingButton.SetActive(false);
		}
		
		if( timeText != null )
		{
			// Converts the 0–23 hour to 12-hour text: 0 shows 12 a.m., 12 shows 12 p.m., 15 shows
			// 3 p.m.
			bool am = true;
			int hour = Stats.Time;
			if( hour >= 12 )
			{
				hour = hour - 12;
				am = false;
			}
			if( hour == 0 )
			{
				hour = 12;
			}
			if( am )
				timeText.Text = "Time: " + hour + " a.m.";
			else
				timeText.Text = "Time: " + hour  + " p.m.";
		}
		
		if ( zombieActivityText != null )
		{
			// Zombie Activity
			if ( (Stats.Time >= 22) || (Stats.Time <= 2) )
			{
				zombieActivityText.Text = "Zombie Activity: Deadly";
			}
			else if ( ((Stats.Time >= 3) && (Stats.Time <= 6)) || ((Stats.Time >= 18) && (Stats.Time <= 21)) )
			{
				zombieActivityText.Text = "Zombie Activity: High";
			}
			else if ( ((Stats.Time >= 7) && (Stats.Time <= 9)) || ((Stats.Time >= 15) && (Stats.Time <= 17)) )
			{
				zombieActivityText.Text = "Zombie Activity: Medium";
			}
			else
			{
				zombieActivityText.Text = "Zombie Activity: Low";
			}	
		}
		
		numText.Text = (Stats.Fuel == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Fuel.ToString() + "\n" 
					+ (Stats.Scrap == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Scrap.ToString() + "\n"
					+ (Stats.Food == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Food.ToString() + "\n"
					+ (Stats.Medkit == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Medkit.ToString() + "\n"
					+ (Stats.Ammo == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Ammo.ToString() + "\n"
					+ (Stats.Tire == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Tire.ToString() + "\n"
					+ (Stats.Battery == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Battery.ToString() + "\n"
					+ (Stats.Muffler == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Muffler.ToString() + "\n"
					+ (Stats.Money == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Money.ToString();
	}
	
	public void Scavenge()
	{
		// At 20 health or less, the popup is shown instead of scavenging; NoScavenge just closes
		// it.
		if (Stats.players[0].health <= 20)
		{
			cautionPopup.SetActive(true);
			
			AudioManager.Instance.PlaySoundEffect(openSound);
		}
		else
		{
			YesScavenge();
		}
	}
	
	public void YesScavenge()
	{
		// Food and time are advanced before the combat is launched.
		Stats.IncrementFood();
		Stats.IncrementTime();
		
		Stats.LaunchCombat(Stats.CombatTemplate.ScavengeTemplate(
				40f,
				4,
				6,
				16,
                0.2f,
                0.05f,
                5f,
                35f,
                1f,
                Stats.LocationType.LOC_NoOverride,
				"ScavengeTemplate"));

		SkullInfo.Instance.ResetProgress(eSkull.Travel_No_Scavenge);
		
		// Closing the popup here also covers the direct path, where it was never opened.
		cautionPopup.SetActive(false);
	}
	
	public void NoScavenge()
	{
		cautionPopup.SetActive(false);
	}
}
