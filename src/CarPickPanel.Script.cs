/*
 * Drives the car-selection screen, where the player steps through six cars by index, and picking
 * an unlocked one also stores it as the current car type. NextCar and PrevCar move a wrapping
 * index and then call UpdateScreen, which redraws the sprite, stats bars, bonus or unlock hint,
 * and title. Enabling the panel first grants the last car if all skulls are earned, so the first
 * redraw already shows it unlocked. LoadNext saves the stats and moves on to endless play, the
 * inventory, or a tutorial combat, based on the mode in Stats.
 */
using UnityEngine;

public class CarPickPanel : MonoBehaviour
{
	public BetterPanelManager PanelManager;
	
	public GameObject carHelpPanel;
	public GameObject okayButton;
	public GameObject helpButton;
	public PackedSprite carSprite;
	/// <summary>
	/// Range 0 to 5; the navigation methods wrap it at both ends and UpdateScreen casts it straight
	/// to eCar.
	/// </summary>
	public int carIndex;
	public SpriteText titleText;
	public SpriteText bonusText;
	public UIProgressBar speedBar;
	public UIProgressBar durabilityBar;
	public UIProgressBar reliabilityBar;
	public GameObject statsObj;
	public GameObject lockedObj;
	public SpriteText lockedText;

	private float animStart;
	private float animTime;

	public void OnEnable()
	{
		if( SkullInfo.Instance.bAllEarned )
		{
			CarTypeInfo.UnlockCar( eCar.SamRami );
		}
		
		UpdateScreen();

		if( !Stats.bOwnsFinalCut )
		{
			Debug.LogError( "Moved this code. You should never see this!" );
		}
	}

	public void LoadNext()
	{
		LoadNext( false );	
	}
	
	/// <summary>
	/// Endless mode goes to the Road scene, and tutorial state 100 goes to Inventory. Any other
	/// state is set to 81 with a city tutorial travel template before the CombatLoadTest scene is
	/// loaded. Stats.Save runs after the transition request on every route.
	/// </summary>
	public void LoadNext( bool bImmediate )
	{
		if( Stats.Endless )
		{
			GameManager.Transition( "Road", bImmediate );
		}
		else if( Stats.TutorialState == 100 )
		{
			GameManager.Transition( "Inventory", bImmediate );
		}
		else
		{
			Stats.TutorialState = 81;
			Stats.CurrentCombatTemplate = Stats.CombatTemplate.TutorialTravelTemplate( 0f, 0, 12, 0, 0f, 0f, 5f, 35f, 1.5f, Stats.LocationType.LOC_City, "TutorialTravelTemplate");
			GameManager.Transition( "CombatLoadTest", bImmediate );
		}

		Stats.Save();
	}

	public void Help()
	{
		PanelManager.BringIn( carHelpPanel );
	}

	public void NextCar()
	{
		// Wraps forward, so 5 goes to 0.
		carIndex++;

		if( carIndex >= 6 )
		{
			carIndex = 0;
		}

		UpdateScreen();
	}

	public void PrevCar()
	{
		// Wraps back, so 0 goes to 5.
		carIndex--;

		if( carIndex < 0 )
		{
			carIndex = 5;
		}

		UpdateScreen();
	}

	public void UpdateScreen()
	{
		// station wagon, always unlocked
		if( ( carIndex >= 1 && ( Stats.carUnlocks[ carIndex ] || GameManager.AllUnlocked ) ) || carIndex == 0 )
		{
			// Index 0 is always selectable; other cars need their Stats.carUnlocks flag or
			// GameManager.AllUnlocked. Just showing an unlocked car stores it as Stats.CarType, so
			// whatever unlocked car was last shown stays chosen when the player confirms.
			Stats.CarType = ( eCar ) carIndex;
			okayButton.SetActive( true );
			helpButton.SetActive( true );
			carSprite.PlayAnim( carIndex );
			lockedObj.SetActive( false );
			statsObj.SetActive( true );
			
			// Bars take values from 0 to 1 in steps of 0.2; index 5 has all three at 1.0.
			switch( carIndex )
			{
				case 0:
					bonusText.Text = "No Bonus";
					speedBar.Value = 0.6f;
					durabilityBar.Value = 0.6f;
					reliabilityBar.Value = 0.6f;
					break;
				case 1:
					bonusText.Text = "Roomy: Fewer mishaps in the car";
					speedBar.Value = 0.2f;
					durabilityBar.Value = 1.0f;
					reliabilityBar.Value = 0.6f;
					break;
				case 2:
					bonusText.Text = "Classy: More points of interest";
					speedBar.Value = 0.8f;
					durabilityBar.Value = 0.2f;
					reliabilityBar.Value = 0.8f;
					break;
				case 3:
					bonusText.Text = "Badass: Fewer bandit attacks";
					speedBar.Value = 1.0f;
					durabilityBar.Value = 0.6f;
					reliabilityBar.Value = 0.2f;
					break;
				case 4:
					bonusText.Text = "Haunted: More tombstone encounters";
					speedBar.Value = 0.4f;
					durabilityBar.Value = 0.4f;
					reliabilityBar.Value = 1.0f;
					break;
				case 5:
					bonusText.Text = "Cheater: Can't unlock anything";
					speedBar.Value = 1.0f;
					durabilityBar.Value = 1.0f;
					reliabilityBar.Value = 1.0f;
					break;
			}
		}
		else
		{
			// Hiding the okay button stops a locked car from being confirmed, and Stats.CarType
			// keeps the last unlocked car shown.
			okayButton.SetActive( false );
			helpButton.SetActive( false );
			// Locked art sits five animations after the unlocked ones, so locked index 1 plays
			// animation 6 and index 5 plays 10. Index 0 never reaches this branch.
			carSprite.PlayAnim( carIndex + 5 );
			lockedObj.SetActive( true );
			statsObj.SetActive( false );
			switch ( carIndex ) 
			{
				case 1:
					lockedText.Text = "Make it to Safe Haven with all party members to unlock";
					break;
				
				case 2:
					lockedText.Text = "Beat Suicidal to unlock";
					break;
				
				case 3:
					lockedText.Text = "Beat the Bandit King to unlock";
					break;
				
				case 4:
					lockedText.Text = "Collect all skulls in Endless mode to unlock";
					break;
				
				case 5:
					lockedText.Text = "???";
					break;
			}
		}

		// The title is set in both branches, so locked cars still show their name.
		switch ( carIndex ) 
		{
			case 0:
				titleText.Text = "Station Wagon";
				break;
			
			case 1:
				titleText.Text = "SUV";
				break;

			case 2:
				titleText.Text = "The Jag";
				break;
			
			case 3:
				titleText.Text = "Interceptor";
				break;
			
			case 4:
				titleText.Text = "\"The Classic\"";
				break;
			
			case 5:
				titleText.Text = "UFO";
				break;
		}
	}
}
