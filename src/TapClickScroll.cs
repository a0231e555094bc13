/*
 * Each frame, sets the assigned label to the scroll hint for the current control type: right stick
 * for controllers, drag for mobile, and scroll for mouse and keyboard.
 */
using UnityEngine;

public class TapClickScroll : MonoBehaviour {

    public SpriteText text;

    void Update()
    {
        switch (ControllerProfiles.getInstance().ControllerType)
        {
            case ControlType.Controller:
                text.Text = "Use Right Stick To Scroll";
                break;
            case ControlType.Mobile:
                text.Text = "Drag To See More";
                break;
            case ControlType.Mouse:
            case ControlType.Keyboard:
                text.Text = "Scroll To See More";
                break;
        }
    }
}
