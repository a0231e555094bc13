/*
 * Gamepad cheat that sends the configured message to messageObject, optionally activating it and
 * its children first; a null object or an empty message only logs a warning.
 */
using UnityEngine;
using System.Collections;	// ienumerator

public class SendMessageCheat : GamepadCheatCode
{
	public GameObject messageObject;
	public string message;
	public bool preActivateMessageObject;
	
	protected override void executeCheat()
	{
		if(null == this.messageObject)
		{
			Debug.LogWarning("Can't execute load-scene cheat; messageObject is null!");
			
			return;
		}
		
		if(string.IsNullOrEmpty(this.message))
		{
			Debug.LogWarning("Can't execute load-scene cheat; message is empty!");
			
			return;
		}
		
		if(this.preActivateMessageObject)
		{
			this.messageObject.SetActiveRecursively(true);
		}
		
		// No error is raised if nothing handles the message.
		this.messageObject.SendMessage(this.message, SendMessageOptions.DontRequireReceiver);
	}
}
