/*
 * Acts as a pause trigger reachable through a static instance. Pressing Start on gamepad 0 calls
 * TryPause, which pauses outside the tutorial while the level object is active.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

    private static Pause _inst;
    public static Pause Inst
    {
        get
        {
            return _inst;
        }
    }

    public GameObject levelManager;

	public void Awake () {
        // Each Awake overwrites the instance, so the most recently awakened Pause wins.
        _inst = this;	
	}
	
	public void Update () {
	    if(ControllerProfiles.getInstance().GetButtonDown(0, GamepadUtil.GamepadButton.Start))
        {
            TryPause();
        }
	}

    public void TryPause()
    {
        // Because the level object is deactivated, a second press does nothing until something
        // reactivates it.
        if (!Stats.bTutorial && levelManager.activeSelf)
        {
            // Pausing hides the level, freezes game time, shows the pause menu and pauses the
            // music.
            levelManager.SetActive(false);
            GameManager.GameTimeScale = 0f;
            GameManager.pauseMenu.SetActive(true);
            AudioManager.Instance.PauseMusic();
        }
    }
}
