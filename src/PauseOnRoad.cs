using UnityEngine;

public class PauseOnRoad : MonoBehaviour
{
    /// <summary>
    /// Static instance set in Awake; if more than one exists, the last one awakened wins.
    /// </summary>
    private static PauseOnRoad _inst;

    public static PauseOnRoad Inst
    {
        get { return _inst; }
    }

    public void Awake()
    {
        _inst = this;
    }


    public GameObject embarkPanel;

    private void Update()
    {
        // Check if the start button has been pressed on the gamepad
        if (ControllerProfiles.getInstance().GetButtonDown(0,  GamepadUtil.GamepadButton.Start) ||
            ControllerProfiles.getInstance().GetButtonDown(1, GamepadUtil.GamepadButton.Start))
        {
            TryPause();
        }
    }

    public void TryPause()
    {
        // Pausing is refused during a scene transition, while already paused, or while the embark
        // panel is open.
        if (Stats.Distance >= 0 && GameManager.transitionObject == null && !GameManager.Paused && !embarkPanel.activeInHierarchy)
        {
            Debug.Log("pause on road");
            GameManager.pauseMenu.SetActive(true);
            GameManager.Paused = true;
            Time.timeScale = 0f; // Pause all game animations (although uaf, a, gps, and camera keep tweening)
        }
    }
}
