/*
 * On Awake with a controller, swaps the touch aiming instruction in the attached SpriteText for a
 * stick instruction chosen by Stats.StickMode.
 */
using UnityEngine;

public class TapShootReplace : MonoBehaviour {
	
	void Awake()
    {
        if (ControllerProfiles.getInstance().ControllerType == ControlType.Controller)
        {
            SpriteText text = GetComponent<SpriteText>();

            // Modes 0 and 2 map to the right stick and 1 and 3 to the left; other modes, or text
            // without the matched phrase, stay unchanged.
            if (Stats.StickMode == 0 || Stats.StickMode == 2)
            {
                text.Text = text.Text.Replace("Pull back to aim. Release to Shoot", "Start aiming with the right stick. Press any button to fire.");
            }
            else if (Stats.StickMode == 1 || Stats.StickMode == 3)
            {
                text.Text = text.Text.Replace("Pull back to aim. Release to Shoot.", "Start aiming with the left stick. Press any button to fire.");
            }
        }
    }
}
