/*
 * Handles the pause menu's buttons. Opening the options, achievements, tombstones or help panel
 * hides the pause menu without clearing GameManager.Paused. BackButton resumes play, and LoadTitle
 * resets the time scales before moving to the title scene. The share option is shown only when the
 * platform supports Twitter and the player setting allows it.
 */
using System;
using System.Security;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public GameObject shareObject;
    public GameObject twitterButton;
    public GameObject rateButton;
    public GameObject rateText;
    public GameObject quitButton;
    public GameObject optionsButton;
    public GameObject tombstoneButton;
    public GameObject achievementButton;
    public GameObject mainMenuButton;
    public GameObject returnButton;
    public GameObject helpButton;
    public GameObject websiteJunk;

    private void OnEnable()
    {
        rateButton.SetActive(false);
        rateText.SetActive(false);
        shareObject.SetActive(Platform.HasTwitter() && Stats.Twitter);
    }

    public void LoadTitle()
    {
        // A pause started on the road sets Time.timeScale to 0, so both time scales are reset to 1
        // around the transition.
        RadiationDripManager.RecycleAll();
        Time.timeScale = 1;
        GameManager.Transition("Title");
        GameManager.pauseMenu.SetActive(false);
        GameManager.Paused = false;
        GameManager.GameTimeScale = 1f;
    }

    public string SocialString()
    {
        // Reads five entries of Stats.players, so all five must be present.
        return Stats.players[0].playerName + " is attempting to survive the zombie apocalypse with " + Stats.players[1].playerName +
               ", " + Stats.players[2].playerName + ", " + Stats.players[3].playerName + " and " + Stats.players[4].playerName + ".";
    }

    public void Twitter()
    {
        string sTweet = SocialString() + " #OrganTrail";

        // The text is encoded with Uri.EscapeDataString so that spaces and the # of the hashtag
        // survive when appended to the base URL.
        Application.OpenURL(CoreStuff.TwitterBaseURL + System.Uri.EscapeDataString(sTweet));
    }

    public void RateOurGame()
    {
    }

    /// <summary>
    /// These four handlers swap the pause menu for another panel and leave Paused as it is.
    /// </summary>
    public void Options()
    {
        GameManager.options.SetActive(true);
        GameManager.pauseMenu.SetActive(false);
    }

    public void Achievements()
    {
        GameManager.achievementPanel.SetActive(true);
        GameManager.pauseMenu.SetActive(false);
    }

    public void Tombstones()
    {
        GameManager.tombstonePanel.SetActive(true);
        GameManager.pauseMenu.SetActive(false);
    }

    public void Help()
    {
        GameManager.helpMenu.SetActive(true);
        GameManager.pauseMenu.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Website()
    {
        // Development builds open the debug screen instead of the website.
        if (Debug.isDebugBuild)
        {
            GameManager.OpenDebug();
        }
        else
        {
            Application.OpenURL("http://www.studio.example/");
        }
    }

    public void BackButton()
    {
        if (GPS.Instance != null)
        {
            GPS.Instance.PauseMenuClosed();
        }
        // The level manager is re-enabled, the game time scale restored and the music resumed only
        // when a Pause instance exists. The menu is hidden and unpaused either way.
        if (Pause.Inst != null)
        {
            Pause.Inst.levelManager.SetActive(true);
			GameManager.GameTimeScale = 1f;
            AudioManager.Instance.ResumeMusic();
        }

        GameManager.pauseMenu.SetActive(false);
        GameManager.Paused = false;
    }

}
