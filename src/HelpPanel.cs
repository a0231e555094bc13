/*
 * Drives an in-game help screen: one method per help item forwards to ChangeScreen, which hides
 * the active screen and shows either one of three menus (help, health, resources) or a shared info
 * panel whose text it fills for the chosen topic. Menu topics also record themselves as
 * previousScreen, which ReturnInfo uses to go back from an info page to the menu it came from.
 * Some texts vary with Stats ownership flags, controller type and stick mode, game mode or
 * cloud-save support. CloseHelp swaps back to the pause menu.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour {
	
	public enum eHelpItem
	{
		Help,
		Health,
		Driver,
		Healing,
		Incapped,
		Death,
		Sickness,
		Infection,
		Radiation,
		Resources,
		Fuel,
		Food,
		Medkits,
		Ammo,
		Money,
		CarParts,
		Scrap,
		Combat,
		Scoring,
        Saving,
		Coop
		
	}

	public GameObject HelpMenu;
	public GameObject HealthMenu;
	public GameObject ResourcesMenu;
	public GameObject infoPanel;
	public SpriteText infoText;
	/// <summary>
	/// ChangeScreen deactivates this first, so it must be set before the first call; Awake sets it
	/// to HelpMenu.
	/// </summary>
	GameObject currentScreen;
	/// <summary>
	/// Last menu shown; stays null until a menu topic is opened, in which case ReturnInfo falls
	/// back to the help menu.
	/// </summary>
	GameObject previousScreen;
	public eHelpItem helpItem = eHelpItem.Help;
	public GameObject radiationButton;
	public GameObject coopButton;

	void Awake()
	{
		currentScreen = HelpMenu;
	}

	/// <summary>
	/// Each topic method only forwards its item to ChangeScreen, which decides whether a menu or
	/// the info panel appears.
	/// </summary>
	public void Help()
	{
		ChangeScreen(eHelpItem.Help);
	}
	
	public void Health()
	{
		ChangeScreen(eHelpItem.Health);
	}

	public void Driver()
	{
		ChangeScreen(eHelpItem.Driver);
	} 

	public void Healing()
	{
		ChangeScreen(eHelpItem.Healing);
	}

	public void Incapped()
	{
		ChangeScreen(eHelpItem.Incapped);
	}

	public void Death()
	{
		ChangeScreen(eHelpItem.Death);
	}

	public void Sickness()
	{
		ChangeScreen(eHelpItem.Sickness);
	}

	public void Infection()
	{
		ChangeScreen(eHelpItem.Infection);
	}

	public void Radiation()
	{
		ChangeScreen(eHelpItem.Radiation);
	}

	public void Resources()
	{
		ChangeScreen(eHelpItem.Resources);
	}

	public void Fuel()
	{
		ChangeScreen(eHelpItem.Fuel);
	}

	public void Food()
	{
		ChangeScreen(eHelpItem.Food);
	}

	public void Ammo()
	{
		ChangeScreen(eHelpItem.Ammo);
	}

	public void Medkits()
	{
		ChangeScreen(eHelpItem.Medkits);
	}

	public void Money()
	{
		ChangeScreen(eHelpItem.Money);
	}

	public void CarParts()
	{
		ChangeScreen(eHelpItem.CarParts);
	}

	public void Scrap()
	{
		ChangeScreen(eHelpItem.Scrap);
	}

	public void Combat()
	{
		ChangeScreen(eHelpItem.Combat);
	}

	public void Coop()
	{
		ChangeScreen(eHelpItem.Coop);
	}

    public void Saving()
    {
        ChangeScreen(eHelpItem.Saving);
    }

	public void Scoring()
	{
		ChangeScreen(eHelpItem.Scoring);
	}

	public void ChangeScreen(eHelpItem hi)
	{
		// Every topic without its own menu falls through to this single info panel, which is
		// reused for each text page.
		currentScreen.SetActive(false);
		currentScreen = infoPanel;
		switch (hi)
		{
			case eHelpItem.Help:
				currentScreen = HelpMenu;
				previousScreen = currentScreen;
				// The co-op entry is shown only with Stats.bOwnsEndlessExpansion; the radiation
				// entry on the health menu follows the same flag.
				coopButton.SetActive(Stats.bOwnsEndlessExpansion);
				break;

			case eHelpItem.Health:
				currentScreen = HealthMenu;
				previousScreen = currentScreen;
				radiationButton.SetActive(Stats.bOwnsEndlessExpansion);
				break;

			case eHelpItem.Driver:
				// Text fragments are spliced in only when Stats.bOwnsFinalCut is set, here and in
				// the healing and medkit texts.
				infoText.Text = "The driver does not take damage over time or from most road events while you have passengers. You can still be harmed in combat" + (Stats.bOwnsFinalCut ? " and radiation" : string.Empty) + ".\n\nWhile passengers are alive, the driver does not heal from resting, only from medkits.";
				break;

			case eHelpItem.Healing:
				infoText.Text = "Resting with large rations is a good way to heal. Resting in towns is the most restorative.\n\nMedkits can be used to instantly heal a portion of health" + (Stats.bOwnsFinalCut ? " while also  reducing rad poisoning." : ".") + " They also revive incapped party members.";
				break;

			case eHelpItem.Sickness:
				infoText.Text = "Passengers will occasionally become ill, recovering with time. While sick, they take extra damage every hour. Infected passengers contract more severe illnesses.";
				break;

			case eHelpItem.Infection:
				infoText.Text = "If a party member is unfortunate enough to be bitten, they aren't a lost cause, but they are a liability: infected party members will find the road more taxing to their health and contract more server illnesses.\n\nIf they die, they will turn.";
				break;
		
			case eHelpItem.Incapped:
				infoText.Text = "When a party member reaches 0 health, they become incappacitated. While incapped, they have a chance to die every hour (based on their ration size.)\n\nUse medkits to revive incapped party members.";
				break;

			case eHelpItem.Death:
				infoText.Text = "If the driver's health reaches 0, your journey ends. If all other passengers are dead, the driver will take damage over time and from road events.\n\nInfected party members who die will turn.";
				break;

			case eHelpItem.Radiation:
				infoText.Text = "Your party will slowly begin to gain rad sickness while entering and exiting radiated zones. You can also gain rad sickness during combat if you touch radioactive pools. The more exposure, the greater the toll on their health.\n\nResting outside of radiated zones and medkits reduce rad sickness.";
				break;

			case eHelpItem.Resources:
				
				// Resources opens its own submenu instead of the info panel, so its topics return
				// here through ReturnInfo.
				currentScreen = ResourcesMenu;
				previousScreen = currentScreen;
				break;

			case eHelpItem.Food:
				infoText.Text = "Rationing and party size will determine how much food you go through. You will eat 1-3 oz per person, per hour. Scavenging is the easiest way to gain food.\n\nWithout food, your health will decline quickly.";
				break;

			case eHelpItem.Fuel:
				infoText.Text = "You can travel for 4 hours on a tank of gas.";
				break;

			case eHelpItem.Money:
				infoText.Text = "Money can be used in settlements and towns to buy supplies, repair or gain upgrades. You can sell your own goods or sometimes find money while scavenging.";
				break;

			case eHelpItem.Medkits:
				infoText.Text = "Medkits will instantly heal a portion of party member's health. They " + (Stats.bOwnsFinalCut ? "also reduce rad sickness and can" : "can also") + " revive an incappacitated party member.";
				break;

			case eHelpItem.CarParts:
				infoText.Text = "Your car may break down if it loses essential parts like tires, batteries and mufflers. You can always try trading for spare parts if your car breaks down.";
				break;

			case eHelpItem.Ammo:
				infoText.Text = "Bullets are needed for many sitiations and will limit your options if you run out. Having no ammo is very dangerous.";
				break;

			case eHelpItem.Scrap:
				infoText.Text = "The general health of your car can be repaired with scrap, otherwise your car may break down. Scrap can be found easily while scavenging.";
				break;
			case eHelpItem.Combat:
				// Kept as the text if the controller type matches none of the cases below.
				infoText.Text = "Tap to move.";
				switch (ControllerProfiles.getInstance().ControllerType)
				{
				case ControlType.Controller:
					// Stick mode 2 moves with the right stick, other modes with the left; aiming
					// uses the right stick in modes 0 and 2 and the left in 1 and 3. Example: mode
					// 3 gives left-stick movement and left-stick aiming.
					if (Stats.StickMode != 2)
						infoText.Text = "Use left stick to move.";
					else {
						infoText.Text = "Use right stick to move";
					}

					if (Stats.StickMode == 0 || Stats.StickMode == 2)
						infoText.Text += "\n\nPull back with the right stick to start aiming. Press any button to fire.";
					else if (Stats.StickMode == 1 || Stats.StickMode == 3) {
						infoText.Text += "\n\nPull back with the left stick to start aiming. Press any button to fire.";
					}
					break;
					
				case ControlType.Mobile:
					infoText.Text = "Tap to move.\n\nTap on the enemy and draw a line towards yourself to aim. Release to shoot.";
					break;
					
				case ControlType.Mouse:
				case ControlType.Keyboard:
					// Keyboard and mouse share a text; Stats.MouseOnly picks click-to-move over
					// WASD wording.
					if (Stats.MouseOnly)
						infoText.Text = "Click to move.\n\nClick on the enemy and draw a line towards yourself to aim. Release to shoot.";
					else
						infoText.Text = "Use WASD or arrow keys to move.\n\nClick on the enemy and draw a line towards yourself to aim. Release to shoot.";
					break;
				}

				// Appended after the control text for every controller type.
				infoText.Text += "\n\nCombat encounters during the day will attract fewer zombies than at night.";
				break;

			case eHelpItem.Scoring:
				// Endless and campaign scoring rules get separate texts, chosen by Stats.Endless.
				if (Stats.Endless)
					infoText.Text = "Endless mode is not about distance but about speed.\n\nYou get 1 point for every 10 miles a party member survives.\n\nYou lose 5 points per hour taken.\n\nModifiers change your score for bonuses or detriments.";
				else
					infoText.Text = "Your Campaign mode score is based on distance and is multiplied by your difficulty.\n\nIf you make it to Safe Haven, you gain additional points for living party members and supplies but take a penalty based on hours taken.";
				break;
            case eHelpItem.Saving:
			    infoText.Text = "The game saves automatically every time anything happens.";
			    // The cloud-save line is appended only when Platform.HasCloudSaves() reports
			    // support.
			    if (Platform.HasCloudSaves())
			    {
					infoText.Text += "\n\nOrgan Trail also supports cloud saves.";
			    }
				break;
			case eHelpItem.Coop:
				infoText.Text = "A second player can join into any combat and several other encounters by pressing any button on a second controller during the encounter. Try experimenting!\n\nIn a select few cases, you need a second party member alive.";
				break;
		}

		// Activated after the switch so the chosen menu or info panel appears with its text
		// already set.
		currentScreen.SetActive(true);
	}

	public void CloseHelp()
	{
		// Hides the whole help menu through GameManager and reopens the pause menu rather than
		// restoring a help screen.
		GameManager.helpMenu.SetActive(false);
		GameManager.pauseMenu.SetActive(true);
	}

	public void ReturnInfo()
	{
		// Compares by reference to the stored menu objects; any other value, including null,
		// returns to the help menu.
		if (previousScreen == HelpMenu)
		{
			ChangeScreen(eHelpItem.Help);
		}
		else if (previousScreen == ResourcesMenu)
		{
			ChangeScreen(eHelpItem.Resources);
		}
		else if (previousScreen == HealthMenu)
		{
			ChangeScreen(eHelpItem.Health);
		}
		else
		{
			ChangeScreen(eHelpItem.Help);
		}
	}
}
