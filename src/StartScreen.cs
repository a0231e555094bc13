/*
 * Shows the instruction screen that matches the coming combat, then hands over to combat once a
 * weapon is chosen. Awake picks and activates one screen and records it in currentScreen.
 * WeaponSelect hides that screen and shows the weapon menu with the ammo count. The rifle, pistol
 * and shotgun handlers set the gun type, activate CombatObject and deactivate this screen.
 * Two-part intros swap their first screen for the second and update currentScreen, so later hiding
 * targets the right one.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour
{
    public GameObject CombatObject;
    public GameObject WeaponSelectScreen;
    public SpriteText ammoText;
    
    public GameObject scavengeInstructions;
    public GameObject shootoutInstructions;
    public GameObject turretInstructions;
    public GameObject travelInstructions;
    public GameObject graveyardInstructions;
    public GameObject defendInstructions;
    public GameObject deerInstructions;
	public GameObject firstFinaleScreen;
	public GameObject secondFinaleScreen;
	public GameObject firstRoadBanditScreen;
	public GameObject secondRoadBanditScreen;
	public GameObject HitAndRunInstructions;
	public GameObject BanditBusInstructions;
	public GameObject firstBanditKingScreen;
	public GameObject secondBanditKingScreen;
	public GameObject LastChanceInstructions;
	public GameObject OctoInstructions;

    /// <summary>
    /// The screen that WeaponSelect will hide. It holds whatever Awake or the intro handlers last
    /// set, and keeps its inspector value when Awake hits the default case or goes straight to
    /// combat.
    /// </summary>
    public GameObject currentScreen;

    void Awake()
    {
        // Tutorial runs skip every instruction screen and start combat with the rifle, without the
        // music fade below.
        if (Stats.bTutorial)
        {
            RifleSelect();
        }
        else if(Stats.CurrentCombatTemplate != null)
        {
            // The fade runs for every template-driven start, including the sacrifice case that
            // goes straight to combat.
            AudioManager.Instance.FadeOutMusic(1.0f, 0);
            switch (Stats.CurrentCombatTemplate.CombatType)
            {
                // These four types share the scavenging instructions.
                case LevelManager.CombatTypeOverride.Combat_Scavenging:
                case LevelManager.CombatTypeOverride.Combat_BossBear:
                case LevelManager.CombatTypeOverride.Combat_BossDogs:
                case LevelManager.CombatTypeOverride.Combat_BossUFO:
                    {
                        scavengeInstructions.SetActive(true);
                        currentScreen = scavengeInstructions;
                        break;
                    }
                case LevelManager.CombatTypeOverride.Combat_Travel:
                    {
                        travelInstructions.SetActive(true);
                        currentScreen = travelInstructions;
                        break;
                    }
                // Graveyard combat shows the travel instructions, and Turret combat below shows
                // graveyardInstructions.
                case LevelManager.CombatTypeOverride.Combat_Graveyard:
                    {
                        travelInstructions.SetActive(true);
                        currentScreen = travelInstructions;
                        break;
                    }
                case LevelManager.CombatTypeOverride.Combat_Shootout:
                    {
                        shootoutInstructions.SetActive(true);
                        currentScreen = shootoutInstructions;
                        break;
                    }
                case LevelManager.CombatTypeOverride.Combat_Turret:
                    {
                        graveyardInstructions.SetActive(true);
                        currentScreen = graveyardInstructions;
                        break;
                    }
                case LevelManager.CombatTypeOverride.Combat_Defend:
                    {
                        defendInstructions.SetActive(true);
                        currentScreen = defendInstructions;
                        break;
                    }
                case LevelManager.CombatTypeOverride.Combat_BossDeer:
                    {
                        deerInstructions.SetActive(true);
                        currentScreen = deerInstructions;
                        break;
                    }
                // Chase, Bandit King and the finale have two-step intros, whose second screens are
                // shown by RoadBanditIntro, BanditKingIntro and FinaleIntro.
                case LevelManager.CombatTypeOverride.Combat_Chase:
                    {
                        firstRoadBanditScreen.SetActive(true);
                        currentScreen = firstRoadBanditScreen;
                        break;
                    }
                case LevelManager.CombatTypeOverride.Combat_HitAndRun:
                    {
                        HitAndRunInstructions.SetActive(true);
                        currentScreen = HitAndRunInstructions;
                        break;
                    }				
                case LevelManager.CombatTypeOverride.Combat_BanditBus:
                    {
                        BanditBusInstructions.SetActive(true);
                        currentScreen = BanditBusInstructions;
                        break;
                    }				
                case LevelManager.CombatTypeOverride.Combat_BossBanditKing:
                    {
                        firstBanditKingScreen.SetActive(true);
                        currentScreen = firstBanditKingScreen;
                        break;
                    }
                case LevelManager.CombatTypeOverride.Combat_BossOcto:
                    {
                        OctoInstructions.SetActive(true);
                        currentScreen = OctoInstructions;
                        break;
                    }
                case LevelManager.CombatTypeOverride.Combat_LastChance:
                    {
                        LastChanceInstructions.SetActive(true);
                        currentScreen = LastChanceInstructions;
                        break;
                    }	
                case LevelManager.CombatTypeOverride.Combat_Collect:
                    {
                        // During a sacrifice the finale intro is skipped and combat starts with
                        // the rifle.
                        if (GameManager.bSacrifice)
                        {
                            RifleSelect();
                        }
                        else
                        {
                            firstFinaleScreen.SetActive(true);
                            currentScreen = firstFinaleScreen;
                        }
                        break;
                    }
                default:
                    // An unknown type logs an error and activates no screen, so currentScreen
                    // keeps its prior value.
                    Debug.LogError("ERROR in combat StartScreen.cs Awake()");
                    break;

            }
        }
        else
        {
            // Without a combat template, the scavenging instructions are the fallback.
            scavengeInstructions.SetActive(true);
            currentScreen = scavengeInstructions;
        }
    }

    public void WeaponSelect()
    {
        // Relies on currentScreen being set. The ammo count is read from Stats when the menu
        // opens.
        currentScreen.SetActive(false);
        WeaponSelectScreen.SetActive(true);
        ammoText.Text = "Ammo: " + Stats.Ammo;
    }

    public void RifleSelect()
    {
        // Each weapon handler sets the gun type before enabling CombatObject, then switches this
        // screen off.
        GameManager.gunType = eGunType.Rifle;
        CombatObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void PistolSelect()
    {
        GameManager.gunType = eGunType.Pistol;
        CombatObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ShotgunSelect()
    {
        GameManager.gunType = eGunType.Shotgun;
        CombatObject.SetActive(true);
        gameObject.SetActive(false);
    }
	
	public void BanditKingIntro()
	{
		firstBanditKingScreen.SetActive(false);
		secondBanditKingScreen.SetActive(true);
		currentScreen = secondBanditKingScreen;
	}
	
	/// <summary>
	/// Starts combat without setting GameManager.gunType, so the previously stored gun type stays
	/// in effect.
	/// </summary>
	public void LastChanceStart()
	{
		CombatObject.SetActive(true);
        gameObject.SetActive(false);		
	}

    public void FinaleIntro()
    {
        firstFinaleScreen.SetActive(false);
        secondFinaleScreen.SetActive(true);
        currentScreen = secondFinaleScreen;
    }

    public void RoadBanditIntro()
    {
        firstRoadBanditScreen.SetActive(false);
        secondRoadBanditScreen.SetActive(true);
        currentScreen = secondRoadBanditScreen;
    }
}
