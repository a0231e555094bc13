/*
 * Once on Awake, replaces "Tap"/"tap" in the attached SpriteText's authored text with the movement
 * input for the current control type; mobile text is left untouched.
 */
using UnityEngine;

public class TapClickWASDReplace : MonoBehaviour {
	// Use this for initialization
	void Awake () 
    {
        SpriteText text = GetComponent<SpriteText>();

        switch (ControllerProfiles.getInstance().ControllerType)
        {
            case ControlType.Controller:
                // StickMode 2 means the right stick; every other mode, including values outside 0
                // to 2, means the left.
                if (Stats.StickMode != 2)
                {
                    text.Text = text.Text.Replace("Tap", "Use left stick");
                    text.Text = text.Text.Replace("tap", "use left stick");
                }
                else
                {
                    text.Text = text.Text.Replace("Tap", "Use right stick");
                    text.Text = text.Text.Replace("tap", "use right stick");
                }
                break;
            case ControlType.Mobile:
                break;
            case ControlType.Mouse:
            case ControlType.Keyboard:
                // With Stats.MouseOnly the instruction becomes a click, otherwise it names the
                // keys; each casing is replaced separately, so capitalisation at the start of a
                // sentence is kept.
                if (Stats.MouseOnly)
                {
                    text.Text = text.Text.Replace("Tap", "Click");
                    text.Text = text.Text.Replace("tap", "click");
                }
                else
                {
                    text.Text = text.Text.Replace("Tap", "Use WASD or arrow keys");
                    text.Text = text.Text.Replace("tap", "use WASD or arrow keys");
                }
                break;
        }
	
	}
}
