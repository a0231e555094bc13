using UnityEngine;

/// <summary>
/// The game's text button. Everything its callers use (Text, spriteText, SetSize, width, height,
/// the click target and the gamepad fields) comes from UIButton.
/// </summary>
public class BTButton : UIButton
{
}
