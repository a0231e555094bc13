using UnityEngine;
using System.Collections;

public class BlinkSprite : MonoBehaviour 
{
	// Hold reference to sprite
	public AutoSpriteBase sprite;
	// Set how frequently to "blink"
	public float blinkTime = 1f;
	public bool	bBlinking = true;
	
	//------------------------------------
	// Initialize necessary variables
	//------------------------------------
	public void Start() 
	{	
		//Kickoff a coroutine
		StartCoroutine(Blink());
	}
	//-------------------------------------
	//Coroutine: toggle visibility to "blink"
	//-------------------------------------
	public IEnumerator Blink()
	{
		//Continue to blink
		while(bBlinking)
		{
			//hide the sprite for blinkTime seconds
			yield return new WaitForSeconds(blinkTime);
			sprite.Hide(true);
			yield return new WaitForSeconds(blinkTime);
			sprite.Hide(false);
		}
	}
}
