/*
 * Each frame, rewrites the tap wording in the attached SpriteText for the current control type.
 * Without bJustTap, a controller gets a fixed aiming line chosen by Stats.StickMode, and mouse and
 * keyboard turn "Tap"/"tap" into "Click"/"click". With bJustTap, a controller only turns double
 * tap into select twice. Mobile text stays as authored.
 */
using UnityEngine;

public class TapClickReplace : MonoBehaviour {

    public bool bJustTap = false;
    private void Update()
    {
        SpriteText text = GetComponent<SpriteText>();

        if (!bJustTap)
        {
            switch (ControllerProfiles.getInstance().ControllerType)
            {
                case ControlType.Controller:
                    // StickMode 0 and 2 both name the right stick and 1 names the left; any other
                    // value leaves the text unchanged.
                    switch (Stats.StickMode)
                    {
                        case 0:
                            text.Text = "Pull back with the right stick to start aiming. Press any button to fire.";
                            break;
                        case 1:
                            text.Text = "Pull back with the left stick to start aiming. Press any button to fire.";
                            break;
                        case 2:
                            text.Text = "Pull back with the right stick to start aiming. Press any button to fire.";
                            break;
                    }
                    break;
                case ControlType.Mobile:
                    break;
                case ControlType.Mouse:
                case ControlType.Keyboard:
                    // This repeats every frame, but once no "Tap" is left the replaces find
                    // nothing, so later frames do not change the text.
                    text.Text = text.Text.Replace("Tap", "Click");
                    text.Text = text.Text.Replace("tap", "click");
                    break;
            }
        }
        else
        {
            switch (ControllerProfiles.getInstance().ControllerType)
            {
                case ControlType.Controller:
                    // Only the double tap phrase is replaced, so a plain "tap" elsewhere stays as
                    // it is for controllers.
                    text.Text = text.Text.Replace("Double tap", "Select twice");
                    text.Text = text.Text.Replace("double tap", "select twice");
                    break;
                case ControlType.Mobile:
                    break;
                case ControlType.Mouse:
                case ControlType.Keyboard:
                    text.Text = text.Text.Replace("Tap", "Click");
                    text.Text = text.Text.Replace("tap", "click");
                    break;
            }
        }
    }
}
