/*
 * Writes screen diagnostics each frame into a SpriteText on the same object, comparing the 1280 x
 * 768 world size with live screen sizes and the screen's top-right corner in world units, doubled.
 */
using UnityEngine;

public class MobileDebug : MonoBehaviour 
{
	public UITextField textField;
	
	private SpriteText text;
	private float width;
	private float height;
	
	private void OnDestroy()	
	{
		textField	= null;
		text 		= null;
	}
	
	private void Start() 
	{
		text 	= gameObject.GetComponent<SpriteText>();
		// Width keeps the 1280:768 ratio at the real height: 1280 * 1080 / 768 = 1800.
		width 	= 1280 * (Screen.height / 768f);
		height	= 768;
	}
	
	public void Update() 
	{
		if(text != null)
		{
 			Vector3 screenPoint = GameManager.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
			
			text.Text	= "World Resolution: 1280 x 768" + 
						  "\nMy Screen Resolution: " + width + " x " + height + 
						  "\nUpdate Screen Resolution: " + Screen.width + " x " + Screen.height +
						  "\n\tScreen.currentResolution: " + Screen.currentResolution.width + " x " + Screen.currentResolution.height + 
						  "\nScreen to World Point: " + screenPoint.x * 2.0f + " x " + screenPoint.y * 2.0f;
		}
	}
	
	public void ActivateText()
	{
		textField.gameObject.SetActiveRecursively(true);	
	}
}
