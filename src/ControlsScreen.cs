/*
 * Drives the controls options screen, showing and cycling the input settings held in Stats: the
 * keyboard or mouse choice and two controller stick modes. OnEnable copies the current Stats
 * values into the button labels, each toggle method advances one value and relabels its button in
 * step, and Done returns to the options screen. Mode 3 (shared co-op) applies to the first
 * controller only and hides the second controller's button in favour of the shared text.
 */
using System;
using UnityEngine;

public class ControlsScreen : MonoBehaviour
{
    private const string TWIN_STICK = "Twin Stick";
    private const string SINGLE_STICK_L = "Single Stick (L)";
    private const string SINGLE_STICK_R = "Single Stick (R)";
    private const string SHARED_COOP = "Shared Co-op";
    private const string KEYBOARD_MOUSE = "Keyboard + Mouse";
    private const string MOUSE_ONLY = "Mouse Only";

    public GameObject controllerObj;
    public UIButton controllerBtn;
    public UIButton controllerBtn2;
    public GameObject sharedText;
    public GameObject keyboardObj;
    public UIButton keyboardBtn;

    public void OnEnable()
    {
        if (Stats.MouseOnly)
            keyboardBtn.Text = MOUSE_ONLY;
        else
            keyboardBtn.Text = KEYBOARD_MOUSE;

        // StickMode 0, 1 and 2 map to twin stick, left single stick and right single stick; any
        // other value is shown as shared co-op.
        if (Stats.StickMode == 0)
            controllerBtn.Text = TWIN_STICK;
        else if (Stats.StickMode == 1)
            controllerBtn.Text = SINGLE_STICK_L;
        else if (Stats.StickMode == 2)
            controllerBtn.Text = SINGLE_STICK_R;
        else
        {
            controllerBtn.Text = SHARED_COOP;
            sharedText.SetActive(true);
        }

        // The second controller's button is hidden only for mode 3; otherwise it shows its own
        // mode, with any value above 1 shown as right single stick.
        if (Stats.StickMode == 3)
        {
            controllerBtn2.gameObject.SetActive(false);
            sharedText.SetActive(true);
        }
        else if (Stats.StickMode2 == 0)
            controllerBtn2.Text = TWIN_STICK;
        else if (Stats.StickMode2 == 1)
            controllerBtn2.Text = SINGLE_STICK_L;
        else
            controllerBtn2.Text = SINGLE_STICK_R;
    }

    public void Done()
    {
        GameManager.controls.SetActive(false);
        GameManager.options.SetActive(true);

        // Stick mode changes from the toggles are saved only here, whereas the mouse setting is
        // saved on each toggle.
        Stats.SaveTwinStick();
    }

    public void ToggleControls()
    {
        if (Stats.MouseOnly)
        {
            Stats.MouseOnly = false;
            keyboardBtn.Text = KEYBOARD_MOUSE;
        }
        else
        {
            Stats.MouseOnly = true;
            keyboardBtn.Text = MOUSE_ONLY;
        }
        Stats.SaveMouseOnly();
    }

    /// <summary>
    /// Cycles 0, 1, 2, 3 and back to 0; entering 3 hides the second controller's button and shows
    /// the shared text, and leaving 3 reverses both, so the objects stay in step with the mode.
    /// </summary>
    public void ToggleController()
    {
        if (Stats.StickMode == 0)
        {
            Stats.StickMode = 1;
            controllerBtn.Text = SINGLE_STICK_L;
        }
        else if (Stats.StickMode == 1)
        {
            Stats.StickMode = 2;
            controllerBtn.Text = SINGLE_STICK_R;
        }
        else if (Stats.StickMode == 2)
        {
            Stats.StickMode = 3;
            controllerBtn.Text = SHARED_COOP;
            controllerBtn2.gameObject.SetActive(false);
            sharedText.SetActive(true);
        }
        else
        {
            Stats.StickMode = 0;
            controllerBtn.Text = TWIN_STICK;
            controllerBtn2.gameObject.SetActive(true);
            sharedText.SetActive(false);
        }
    }

    /// <summary>
    /// Cycles 0, 1, 2 and back to 0; shared co-op is not offered for the second controller.
    /// </summary>
    public void ToggleController2()
    {
        if (Stats.StickMode2 == 0)
        {
            Stats.StickMode2 = 1;
            controllerBtn2.Text = SINGLE_STICK_L;
        }
        else if (Stats.StickMode2 == 1)
        {
            Stats.StickMode2 = 2;
            controllerBtn2.Text = SINGLE_STICK_R;
        }
        else
        {
            Stats.StickMode2 = 0;
            controllerBtn2.Text = TWIN_STICK;
        }
    }
}
