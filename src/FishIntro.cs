/*
 * Intro screen for fishing that rewrites its instruction text to suit the active control type.
 * Next then activates the Fishing object and hides this screen.
 */
using UnityEngine;

public class FishIntro : MonoBehaviour
{
    #region Public Members
    public GameObject Fishing;

    public SpriteText instructions;
    #endregion

    #region Private Methods
    private void Awake()
    {
        switch ( ControllerProfiles.getInstance().ControllerType )
        {
            case ControlType.Controller:
            case ControlType.Keyboard:
                // Replace is case-sensitive, so the capitalised and lower-case words are swapped
                // separately; mobile keeps the original wording.
                instructions.Text = instructions.Text.Replace( "Tap", "Press any button" );
                instructions.Text = instructions.Text.Replace( "tap", "press any button" );
                break;
            case ControlType.Mobile:
                // nothing for now
                break;
            case ControlType.Mouse:
                instructions.Text = instructions.Text.Replace( "Tap", "Click" );
                instructions.Text = instructions.Text.Replace( "tap", "click" );
                break;
        }
    }

    private void Next()
    {
        Fishing.SetActive(true);
        gameObject.SetActive(false);
    }
    #endregion
}
