/*
 * Runs the on-road HUD. On enable it marks the game as on the road, hides buttons that the
 * tutorial or non-endless mode leaves out, and refreshes health. The menu button first asks the
 * GPS to stop and animates dots until OpenMenu runs and resets its text.
 */
using UnityEngine;

public class RoadPanel : MonoBehaviour
{
    public HealthBars healthBars;
    public StatDisplay statDisplay;
	public BetterPanelManager MainPanelManager;
	public GameObject menuPanel;
	public GameObject pauseButton;
	public GameObject skullButton;
    public UIButton menuButton;
	public GameObject statsButton;

	bool _animateMenuButton = false;
	float _ambDelay = .2f;
	float _ambLast = 0;
	
	private void OnEnable()
	{
		if(Stats.bTutorial)
		{
			menuButton.gameObject.SetActive(false);
			statsButton.SetActive(false);
			pauseButton.SetActive(false);
		}
		GameManager.OnRoad = true;
		// A value of -1 counts as no recorded move, so the first road visit sets LastMove to the
		// current game time.
		if(GPS.Instance != null && GPS.Instance.LastMove == -1)
		{
			GPS.Instance.LastMove = GameManager.GameTime;
		}
		GameManager.LogToPlayerPrefs("Pre update health display");
		healthBars.UpdateHealthDisplay();
		GameManager.LogToPlayerPrefs("Post update health display");

		if(!Stats.Endless)
		{
			skullButton.SetActive(false);
		}
		
		if(!Stats.bTutorial)
		{
			FreeDemoManager.onRoadLoadedPostTutorial();
		}
	}

    private void OnDisable()
    {
		GameManager.OnRoad = false;
		menuButton.Text = "Stop";
		_animateMenuButton = false;
    }

    /// <summary>
    /// This only signals the GPS to stop; OpenMenu does the actual transition.
    /// </summary>
    public void MenuButton()
	{
		GPS.Instance.AskToStop();
		WantToOpenMenu();
	}

	public void OpenMenu()
	{
		GameManager.LogToPlayerPrefs("Opening roadpanel menu");
		GPS.Instance.Stopping = false;
		menuButton.Text = "Stop";
		_animateMenuButton = false;
		GameManager.Transition (MainPanelManager, menuPanel);
		SkullInfo.Instance.ResetProgress(eSkull.Travel_No_Stop);
	}
	public void PauseButton()
	{
		if(!GameManager.Paused)
		{
			GameManager.pauseMenu.SetActive(true);
            GameManager.Paused = true;
            Time.timeScale = 0;
		}
	}
	
	public void SkullButton()
	{
		GameManager.skullPanel.SetActive(true);
		Time.timeScale = 0;
	}
	
	public void WantToOpenMenu()
	{
		// The dot cycle starts at "...", so the first tick shows "....".
		_animateMenuButton = true;
		_ambLast = GameManager.GameTime;
		menuButton.Text = "...";
	}
	
	private void Update()
	{
		// Every 0.2 s of game time the text cycles . → .. → ... → .... → . and any other text
		// starts over at one dot.
		if(_animateMenuButton && _ambLast + _ambDelay < GameManager.GameTime)
		{
			switch(menuButton.Text)
			{
			case ".":
				menuButton.Text = "..";
				_ambLast = GameManager.GameTime;
				break;
			case "..":
				menuButton.Text = "...";
				_ambLast = GameManager.GameTime;
				break;
			case "...":
				menuButton.Text = "....";
				_ambLast = GameManager.GameTime;
				break;
			case "....":
				menuButton.Text = ".";
				_ambLast = GameManager.GameTime;
				break;
			default:
				menuButton.Text = ".";
				_ambLast = GameManager.GameTime;
				break;
			}
		}
	}
	private void FixedUpdate()
	{
		// This runs every fixed step, so it overrides the hiding in OnEnable. The pause button
		// shows only outside the tutorial and when no controller is in use.
		pauseButton.SetActive(!Stats.bTutorial && ControllerProfiles.getInstance().ControllerType != ControlType.Controller); 
	}
    
    public void UpdateDisplay()
	{
        // Refreshes only one display: the health bars if active, otherwise the stat display.
        if(healthBars.gameObject.active)
        {
            healthBars.UpdateHealthDisplay();
        }
        else if(statDisplay.gameObject.active)
        {
            statDisplay.UpdateStatDisplay();
        }
	}
}
