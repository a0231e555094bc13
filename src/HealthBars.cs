/*
 * Draws the party's health, radiation and condition, plus the car's health and status, on sprites
 * read from the shared Stats state. Element x of every per-player array belongs to
 * Stats.players[x]. Start fills the name label and then draws once; OnEnable and outside callers
 * such as KillPanel call UpdateHealthDisplay to redraw everything from current Stats.
 * StartCarBlink and StopCarBlink set the blink state that UpdateHealthDisplay reads on each
 * redraw.
 */
using UnityEngine;

public class HealthBars : MonoBehaviour {
	public SpriteText spriteText;
	public PackedSprite[] healthBar;
	public PackedSprite[] radBar;
	public PackedSprite[] healthBarBack;
	public PackedSprite[] statusIcon; // where is the status icon next to the health bar?
	public PackedSprite[] personIcon; // where is the portrait of the person icon?
	public PackedSprite[] radIcon; // when the face turns green above 33 rad?
	public PackedSprite[] radIconSmall; // in the battle panel near their name?
	public SpriteText[] StatusText; // what text goes with the statusIcon?
	public PackedSprite carBar;
	public PackedSprite carBarBlink;
	public PackedSprite carBarBack;
	public SpriteText carName;
	public SpriteText carStatus; // additional car status effects, such as no fuel.
	/// <summary>
	/// Read by UpdateHealthDisplay; while true, the blink bar is redrawn at current car health plus
	/// blinkAmount.
	/// </summary>
	public bool bCarBlink;
	/// <summary>
	/// A fraction of the full bar width, because StartCarBlink stores its percent argument divided
	/// by 100.
	/// </summary>
	public float blinkAmount;
	
	protected void OnDestroy()
	{
		spriteText = null;
		healthBar = null;
		healthBarBack = null;
		statusIcon = null;
		personIcon = null;
		StatusText = null;
		carBar = null;
		carBarBlink = null;
		carBarBack = null;
		carStatus = null;
	}
	
	// Use this for initialization
	void Start () {
		// Players 0 to 4 are read by index, so Stats.players must hold at least five entries
		// before this runs.
		GameManager.LogToPlayerPrefs("Health bars start");
		GameManager.LogToPlayerPrefs("Health bars name 0 is " + Stats.players[0].playerName);
		GameManager.LogToPlayerPrefs("Health bars name 1 is " + Stats.players[1].playerName);
		GameManager.LogToPlayerPrefs("Health bars name 2 is " + Stats.players[2].playerName);
		GameManager.LogToPlayerPrefs("Health bars name 3 is " + Stats.players[3].playerName);
		GameManager.LogToPlayerPrefs("Health bars name 4 is " + Stats.players[4].playerName);
		// The label has one name per line. In the tutorial it shows player 0, the car name, then
		// player 1. When a car bar exists, the car name sits between player 0 and players 1 to 4.
		// Otherwise only the five names appear.
		if (Stats.bTutorial) {
          if (spriteText!= null)
            spriteText.Text = 	Stats.players[0].playerName + "\n" +
				CarTypeInfo.NameUp + "\n" +
				Stats.players[1].playerName;	  
		}
		else if (carBar != null)
		{
          if (spriteText!= null)
			spriteText.Text = 	Stats.players[0].playerName + "\n" +
								CarTypeInfo.NameUp + "\n" +
								Stats.players[1].playerName + "\n" +
								Stats.players[2].playerName + "\n" +
								Stats.players[3].playerName + "\n" +
								Stats.players[4].playerName;
		}
		else
		{
          if (spriteText!= null)
			spriteText.Text = 	Stats.players[0].playerName + "\n" + Stats.players[1].playerName + "\n" + Stats.players[2].playerName + "\n" + Stats.players[3].playerName + "\n" + Stats.players[4].playerName;
		}
		if (carName != null)
			carName.Text = CarTypeInfo.NameUp;

		UpdateHealthDisplay();
	}
	
  void OnEnable()
  {
    // Redraws on each enable once slot 0 holds a player, so the bars pick up changes made while
    // the panel was hidden.
    if (Stats.players[0] != null)
      UpdateHealthDisplay();
  }
  
	public void UpdateHealthDisplay()
	{
		GameManager.LogToPlayerPrefs("Update health display");
		// Nothing is drawn while this object is inactive. Each section below rebuilds its sprites
		// from Stats and skips slots whose player is null.
		if (gameObject.active == true)
		{
			if (Stats.bTutorial)
			{
				// In the tutorial only slots 0 and 1 are used, so bars, icons and text for slots 2
				// to 4 are hidden, and the health loop below skips them.
				for (int index = 2; index < 5; index++)
				{
					healthBar[index].gameObject.SetActive(false);
					healthBarBack[index].gameObject.SetActive(false);
					radBar[index].gameObject.SetActive(false);
					statusIcon[index].gameObject.SetActive(false);
					StatusText[index].gameObject.SetActive(false);	
				}
			}
			GameManager.LogToPlayerPrefs("Health bars active");

	  		// change the health bar size
		  	for (int x = 0; x < healthBar.Length; x++)
		  	{
				if (Stats.players[x] != null && (!Stats.bTutorial || x < 2))
				{
					if (Stats.players[x].condition == eCondition.Sick)
						healthBar[x].PlayAnim(1);
					else
						healthBar[x].PlayAnim(0);

					// TruncateRight takes the visible fraction, so health 75 shows 0.75 of the
					// bar. The backing sprite is hidden once health reaches exactly 0.
					healthBar[x].TruncateRight(Stats.players[x].health / 100f);
					healthBarBack[x].gameObject.SetActive(Stats.players[x].health != 0);
					
					// Radiation is shown only for players who are neither dead nor passed out. The
					// bar is cut to 0.4 of its height, and its width follows radiation, so 50
					// gives half.
					if (Stats.players[x].condition != eCondition.Dead && Stats.players[x].condition != eCondition.PassedOut)
					{
						radBar[x].gameObject.SetActive(true);
						radBar[x].TruncateTop(0.4f);
						radBar[x].TruncateRight(Stats.players[x].radiation / 100f);
					}
					else
						radBar[x].gameObject.SetActive(false);
				}
		  	}

			// Change the status icon
			for (int i = 0; i < statusIcon.Length; i++)
			{
				if (Stats.players[i] != null)
				{
					// Dead is checked before infected, so an infected dead player shows Dead.
					if (Stats.players[i].condition ==  eCondition.Dead)
						statusIcon[i].PlayAnim("Dead");
					else if (Stats.players[i].infected)
						statusIcon[i].PlayAnim("Infected");
					else
						statusIcon[i].PlayAnim("Healthy");
				}
			}

			// show the little icons for each sliver of radiation (same as before)
			for (int j = 0; j < radIconSmall.Length; j++)
			{
				radIconSmall[j].gameObject.SetActive(false); // turn off the icon for each player before updating to the correct color
				if (Stats.players[j] != null)
				{
					// Dead or infected players never get a small icon. Radiation of exactly 100
					// plays Spicy, 66 up to below 100 plays Medium, and 33 up to below 66 plays
					// Mild; below 33 the icon stays hidden. For example, 70 plays Medium.
					if (Stats.players[j].condition != eCondition.Dead && !Stats.players[j].infected)
					{
						if (Stats.players[j].radiation == 100)
						{
							radIconSmall[j].gameObject.SetActive(true);
							radIconSmall[j].PlayAnim("Spicy");
						}
						else if (Stats.players[j].radiation >= 66)
						{
							radIconSmall[j].gameObject.SetActive(true);
							radIconSmall[j].PlayAnim("Medium");
						}
						else if (Stats.players[j].radiation >= 33)
						{
							radIconSmall[j].gameObject.SetActive(true);
							radIconSmall[j].PlayAnim("Mild");
						}
					}
				}
			}
				
			// fill the piture behind a person
			for (int h = 0; h < personIcon.Length; h++)
			{
				if (Stats.players[h] != null)
				{
					// Dead is checked first. Otherwise the animation depends on infection and
					// condition, and a condition not listed leaves the previous animation playing.
					if (Stats.players[h].condition ==  eCondition.Dead)
						personIcon[h].PlayAnim("Dead");
					else if (Stats.players[h].infected)
					{
						switch (Stats.players[h].condition)
						{
						case eCondition.Healthy:
							personIcon[h].PlayAnim("Infected");
							break;
						case eCondition.Sick:
							personIcon[h].PlayAnim("Sick Infected");
							break;
						case eCondition.PassedOut:
							personIcon[h].PlayAnim("Incapacitated Infected");
							break;
						default:
							break;
						}
					}
					else
					{
						switch (Stats.players[h].condition)
						{
						case eCondition.Healthy:
							personIcon[h].PlayAnim("Healthy");
							break;
						case eCondition.Sick:
							personIcon[h].PlayAnim("Sick");
							break;
						case eCondition.PassedOut:
							personIcon[h].PlayAnim("Incapacitated");
							break;
						default:
							break;
						}
					}
				}
			}

			// change the status of the radiation underneath the person icon
			for (int k = 0; k < radIcon.Length; k++)
			{
				if (Stats.players[k] != null)
				{
					// Uses the same thresholds as the small icon, but infected players still get
					// this one. Dead players and those below 33 have it hidden.
					if (Stats.players[k].condition == eCondition.Dead)
						radIcon[k].gameObject.SetActive(false);
					else if (Stats.players[k].radiation == 100)
					{
						radIcon[k].gameObject.SetActive(true);
						radIcon[k].PlayAnim("Spicy");
					}
					else if (Stats.players[k].radiation >= 66)
					{
						radIcon[k].gameObject.SetActive(true);
						radIcon[k].PlayAnim("Medium");
					}
					else if (Stats.players[k].radiation >= 33)
					{
						radIcon[k].gameObject.SetActive(true);
						radIcon[k].PlayAnim("Mild");
					}
					else
						radIcon[k].gameObject.SetActive(false);
				}
			}

			// change the words below the person icon if the person is dead or incapped
			for (int m = 0; m < StatusText.Length; m++)
			{
				if (Stats.players[m] != null)
				{
					// Other conditions get an empty string, which clears text left from an earlier
					// state.
					if (Stats.players[m].condition ==  eCondition.Dead)
						StatusText[m].Text = "Gone";
					else if (Stats.players[m].condition == eCondition.PassedOut)
						StatusText[m].Text = "Incapped";
					else
						StatusText[m].Text = string.Empty;
				}
			}

			if (carBar != null)
			{
				// Car health uses the same 0 to 100 scale as player health, and its backing bar
				// hides at exactly 0.
				carBar.TruncateRight(Stats.CarHealth / 100.0f);
				if (gameObject.active)
				{
					carBarBack.gameObject.SetActive(Stats.CarHealth != 0);
				}
			}

			if (carBarBlink != null)
			{
				// The blink bar spans current health plus blinkAmount: with car health 40 and
				// blinkAmount 0.15 it is cut to 0.55.
				if (bCarBlink)
				{
					carBarBlink.gameObject.SetActive(true);
					carBarBlink.PlayAnim(0);
					carBarBlink.TruncateRight((Stats.CarHealth / 100.0f) + blinkAmount);
				}
				else
				{
					carBarBlink.gameObject.SetActive(false);
				}
			}
			
			if (carStatus != null)
			{
				// Only the first matching problem is shown, checked in this order: broken car, no
				// fuel, missing tire, battery, then muffler.
				if (Stats.CarHealth == 0)
					carStatus.Text = "Broken";
				else if (Stats.Fuel == 0)
					carStatus.Text = "No Fuel";
				else if (!Stats.HasTire)
					carStatus.Text = "Needs Tire";
				else if (!Stats.HasBattery)
					carStatus.Text = "No Battery";
				else if (!Stats.HasMuffler)
					carStatus.Text = "No Muffler";
				else
					carStatus.Text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Takes value in percent points and shows the blink bar at once, without waiting for a redraw;
	/// StartCarBlink(15) adds 0.15 of the bar width.
	/// </summary>
	public void StartCarBlink(float value)
	{
		bCarBlink = true;
		blinkAmount = value / 100.0f;
		carBarBlink.gameObject.SetActive(true);
		carBarBlink.PlayAnim(0);
		carBarBlink.TruncateRight((Stats.CarHealth / 100.0f) + blinkAmount);
	}
	
	/// <summary>
	/// Only clears the flag; the blink bar is hidden when UpdateHealthDisplay next runs.
	/// </summary>
	public void StopCarBlink()
	{
		bCarBlink = false;;
	}
}
