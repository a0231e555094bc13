/*
 * Sets a continue prompt on the attached SpriteText to suit the active control type. With a
 * controller and an assigned button, it rewrites the prompt every frame according to the button's
 * state. bSkip turns every prompt into a skip prompt.
 */
using UnityEngine;

public class TapClickContinue : MonoBehaviour {
    public UIButton button;
    public bool bSkip = false;
    private void Awake()
    {
        switch (ControllerProfiles.getInstance().ControllerType)
        {
            case ControlType.Controller:
                GetComponent<SpriteText>().Text = "Press any button to continue";
                break;
            case ControlType.Keyboard:
                GetComponent<SpriteText>().Text = "Press any button to continue";
                break;
            case ControlType.Mobile:
                GetComponent<SpriteText>().Text = "Tap anywhere to continue";
                break;
            case ControlType.Mouse:
                GetComponent<SpriteText>().Text = "Click anywhere to continue";
                break;
        }

        // This runs after the switch so it applies to whichever text was chosen; for any other
        // control type, the label's existing text is changed.
        if (bSkip)
        {
            GetComponent<SpriteText>().Text = GetComponent<SpriteText>().Text.Replace("continue", "skip");
        }
    }

    private void Update()
    {
        if (button && ControllerProfiles.getInstance().ControllerType == ControlType.Controller)
        {
            if (button.controlState == UIButton.CONTROL_STATE.DOWN)
            {
                GetComponent<SpriteText>().Text = "Press any button to continue";
            }
            else
            {
                GetComponent<SpriteText>().Text = "Press here to continue";
            }
        }

        // This must run every frame because the controller branch above writes "continue" back
        // each time.
        if (bSkip)
        {
            GetComponent<SpriteText>().Text = GetComponent<SpriteText>().Text.Replace("continue", "skip");
        }
    }
}
