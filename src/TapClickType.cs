/*
 * Once on Awake, sets the attached SpriteText to a typing prompt for the control type; controllers
 * and keyboards share the "Select" wording, mobile says tap and mouse says click.
 */
using UnityEngine;

public class TapClickType : MonoBehaviour {
    
	
	void Awake()
    {
        switch (ControllerProfiles.getInstance().ControllerType)
        {
            case ControlType.Controller:
                GetComponent<SpriteText>().Text = "Select to type";
                break;
            case ControlType.Keyboard:
                GetComponent<SpriteText>().Text = "Select to type";
                break;
            case ControlType.Mobile:
                GetComponent<SpriteText>().Text = "Tap to type";
                break;
            case ControlType.Mouse:
                GetComponent<SpriteText>().Text = "Click to type";
                break;
        }
    }
}
