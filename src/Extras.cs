/*
 * Runs the extras menu, setting which buttons are enabled from expansion ownership and achievement
 * progress each time it is enabled. Other buttons open leaderboards, credits, and global skull,
 * achievement, and tombstone panels, toggle and save the Halloween setting, or start a purchase
 * restore.
 */
using UnityEngine;

public class Extras : MonoBehaviour
{
	public BetterPanelManager panelManager;
	public GameObject skullPanel;
	public GameObject titlePanel;
	public UIButton HalloweenToggleButton;
	public SpriteText HalloweenToggleText;
	public SpriteText HalloweenToggleStatusText;
	public GameObject HalloweenUnlockText;
	public UIButton skullsButton;
	public UIButton restoreButton;
	public GameObject achievementButton;
	public GameObject storePopup;
	public UIButton ClementsQuestButton;

	/// <summary>
	/// Static handle to the most recently awakened Extras.
	/// </summary>
	public static Extras Instance;

	private void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		// Owning the endless expansion enables the skulls and quest buttons and disables restore.
		// Without it the reverse holds. Enabled buttons get white labels and disabled ones gray.
		if( Stats.bOwnsEndlessExpansion )
		{
			skullsButton.controlIsEnabled = true;
			skullsButton.spriteText.Color = Color.white;
			// The restore button is optional, so each use checks for null.
			if( restoreButton != null )
			{
				restoreButton.controlIsEnabled = false;
				restoreButton.spriteText.Color = Color.gray;
			}

			ClementsQuestButton.controlIsEnabled = true;
			ClementsQuestButton.spriteText.Color = Color.white;
		}
		else
		{
			skullsButton.controlIsEnabled = false;
			skullsButton.spriteText.Color = Color.gray;
			if( restoreButton != null )
			{
				restoreButton.controlIsEnabled = true;
				restoreButton.spriteText.Color = Color.white;
			}

			ClementsQuestButton.controlIsEnabled = false;
			ClementsQuestButton.spriteText.Color = Color.gray;
		}

		if( Stats.Halloween )
		{
			HalloweenToggleStatusText.Text = "Enabled";
		}
		else
		{
			HalloweenToggleStatusText.Text = "Disabled";
		}

		// Any Marathon achievement progress above zero unlocks the Halloween toggle and hides its
		// unlock hint. At zero the hint stays as the scene left it.
		int MarathonSkulls = CoreStuff.Instance.GetAchievementProgress( AchievementManager.EAchievementNames.ACH_Marathon );
		if( MarathonSkulls > 0 )
		{
			HalloweenUnlockText.SetActive( false );
			HalloweenToggleButton.controlIsEnabled = true;
			HalloweenToggleButton.spriteText.Color = Color.white;
			HalloweenToggleText.Color = Color.white;
			HalloweenToggleStatusText.Color = Color.white;
		}
		else
		{
			HalloweenToggleButton.controlIsEnabled = false;
			HalloweenToggleButton.spriteText.Color = Color.gray;
			HalloweenToggleText.Color = Color.gray;
			HalloweenToggleStatusText.Color = Color.gray;
		}

		if( restoreButton != null )
		{
			// Runs after the ownership branch, so the restore button is hidden in both cases.
			restoreButton.gameObject.SetActive( false );
		}
	}

	public void Leaderboards()
	{
		GameManager.OpenHighScores( panelManager, name );
	}

	public void Credits()
	{
		GameManager.Transition( "Credits" );
	}

	public void ClementsQuest()
	{
		GameManager.Transition( "Fuck" );
	}

	/// <summary>
	/// Flips the flag and its label together, then saves only the Halloween setting.
	/// </summary>
	public void ToggleHalloween()
	{
		if( Stats.Halloween )
		{
			Stats.Halloween = false;
			HalloweenToggleStatusText.Text = "Disabled";
		}
		else
		{
			Stats.Halloween = true;
			HalloweenToggleStatusText.Text = "Enabled";
		}
		Stats.SaveHalloween();
	}

	public void Skull()
	{
		GameManager.skullPanel.SetActive( true );
		// Each panel opener resets the gamepad's current button state after showing its panel.
		GlobalGamepadHandler.Instance.SetCurrentButtonStateNormal();
	}

	public void Achievements()
	{
		GameManager.achievementPanel.SetActive( true );
		GlobalGamepadHandler.Instance.SetCurrentButtonStateNormal();

	}

	public void Tombstones()
	{
		GameManager.tombstonePanel.SetActive( true );
		GlobalGamepadHandler.Instance.SetCurrentButtonStateNormal();
	}

	public void Restore()
	{
		// The popup is shown before the restore request.
		storePopup.SetActive( true );
		IAPManager.RestorePurchases();
	}
}
