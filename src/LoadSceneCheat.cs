/*
 * Gamepad cheat that loads the scene named in sceneNameToLoad, or only logs a warning if that name
 * is empty.
 */
using UnityEngine;
using System.Collections;	// ienumerator

public class LoadSceneCheat : GamepadCheatCode
{
	public string sceneNameToLoad;
	
	protected override void executeCheat()
	{
		if(string.IsNullOrEmpty(this.sceneNameToLoad))
		{
			Debug.LogWarning("Can't execute load-scene cheat; sceneNameToLoad is uninitialized!");
			
			return;
		}
		
		Application.LoadLevel(this.sceneNameToLoad);
	}
}
