using UnityEngine;
using System.Collections.Generic;	//list
using System;	//serializable


// Allows designers to place components in the unity editor that watches for a series of button/axis inputs on any
// gamepad. Need to supply a list of GamepadButtonOrAxisDirection entries.
//
// A component of this type will advance it's internal tracking for which input it's waiting on next whenever a respecive
// button press or axis-value event happens, and then that's cleared out after a configurable amount of time with no input.
// Once the sequence is successful (that is, all GamepadButtonOrAxisDirections are set off in turn; button presses or 
// axes values being in the respective positive/negative direction counts, but axes values never resetting), then
// executeCheat() is called. Subclasses override it to send messages to respective objects in the scene,
// load levels directly, etc.
public abstract class GamepadCheatCode : MonoBehaviour, IGamepadInputListener
{
	// Button/Axis inputs needed IN ORDER to perform the sequence.
	public List<GamepadButtonOrAxisDirection> inputSequence;
	
	// Whether or not this object won't be destroyed on scene change events.
	public bool dontDestroyOnLoad = true;
	
	// If this many seconds passes without any follow-up input when waiting to advance the cheat sequence,
	// resets the sequence to beginning.
	public float resetWaitSeconds = 5.0f;

	/// <summary>
	/// NaN means no sequence in progress, so the timeout check is skipped.
	/// </summary>
	private float lastProgressTimestamp = float.NaN;
    private int currentSequenceProgressIndex;
	
	// Overridable method to handle successful button/input sequence.
	protected abstract void executeCheat();
	
	
	#region unity events

	// Register for all events so we can watch for appropriate gamepad input
	protected virtual void Start()
	{
		// Listens to every gamepad; gamepadIndex is ignored, so any pad can advance the sequence.
		GamepadUtil.registerDelegateForAllGamepadButtonAndAxisInput(this.onGamepadButtonEvent, this.onGamepadAxisInput);
		
		this.currentSequenceProgressIndex = 0;
		
		if(this.dontDestroyOnLoad)
		{
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	private void OnDestroy()
	{
		GamepadUtil.unregisterDelegateForAllGamepadButtonAndAxisInput(this.onGamepadButtonEvent, this.onGamepadAxisInput);
	}
	
	
	protected virtual void Update()
	{
		// We only need to handle this here because it's possible that the player is waiting between input of the sequence,
		// and they don't press anything (which means it'd never reset). So we poll for this; we don't specifically look for
		// button release or whatever, since it can be finicky with axis inputs.
		if(this.enoughTimeHasPassedWithoutInputToReset())
		{
			this.resetSequence();
		}
	}
	
	#endregion
	
	
	#region interface event handlers

	// Called when any button event happens on gamepad.
	public void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, 
									 string gamepadTypeID, int gamepadIndex)
	{
		// If any button at all is released, check if it's the one needed to advance the sequence:
		GamepadButtonOrAxisDirection waitingInput = this.getCurrentWaitingOnInput();
		// inputSequence must be non-empty, since the indexer throws otherwise.
		if(null == waitingInput)
		{
			return;
		}
		
		// Does it even matter?
		if(eventType != GamepadUtil.GamepadButtonEventType.JustReleased || GamepadUtil.GamepadButton.None == waitingInput.button)
		{
			return;
		}
		
		if(button == waitingInput.button)
		{
			this.advanceSequenceProgress();
		}
	}
	
	// Called when any axis input happens on gamepad.
	public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex)
	{
		// If any axis has non-zero input, check if it's the one needed to advance the sequence:
		GamepadButtonOrAxisDirection waitingInput = this.getCurrentWaitingOnInput();
		if(null == waitingInput || GamepadUtil.GamepadAxis.None == waitingInput.axis)
		{
			return;
		}
		
		// Requires a full deflection of 1 or -1; partial tilts are ignored.
		if(axis == waitingInput.axis &&
			((waitingInput.needAxisDirectionPositive && axisValue >= 1.0f) ||
			(!waitingInput.needAxisDirectionPositive && axisValue <= -1.0f)))
		{
			this.advanceSequenceProgress();
		}
	}
	
	#endregion
	
	
	#region sequence progress management

	private GamepadButtonOrAxisDirection getCurrentWaitingOnInput()
	{
		// Index is reset to 0 at completion, so it stays within range while the list is non-empty.
		return this.inputSequence[this.currentSequenceProgressIndex];
	}
	
	private void advanceSequenceProgress()
	{
		this.currentSequenceProgressIndex++;
		
		// After getting our next input, if we've reached the end of the sequence, we're done and are a success.
		// Otherwise, just update our timestamp.
		if(this.currentSequenceProgressIndex >= this.inputSequence.Count)
		{
			// Reset follows the cheat so the sequence can be entered again.
			this.executeCheat();
			this.resetSequence();
		}
		else
		{
			// Too long without progress?
			this.lastProgressTimestamp = Time.realtimeSinceStartup;
		}
	}
	
	private bool enoughTimeHasPassedWithoutInputToReset()
	{
		if(float.IsNaN(this.lastProgressTimestamp))
		{
			return false;
		}
		
		return Time.realtimeSinceStartup >= this.lastProgressTimestamp + this.resetWaitSeconds;
	}
	
	// Reset to initial state of sequence; we're waiting on sequence's beginning input.
	private void resetSequence()
	{
		this.currentSequenceProgressIndex = 0;
		this.lastProgressTimestamp = float.NaN;
	}
	
	#endregion
	
	
	// Button and GamepadUtil.GamepadButton or GamepadUtil.GamepadAxis can not be both None.
	// If axis is set, then needAxisDirectionPositive determines which sign of the axis's value is required to consider this to
	// be a success.
	[System.Serializable]
	public class GamepadButtonOrAxisDirection
	{
		public GamepadUtil.GamepadButton button;
		public GamepadUtil.GamepadAxis axis;
		public bool needAxisDirectionPositive = true;
	}
}
