/*
 * Bridges the Ouya SDK to the game's GamepadUtil listener delegates as a single instance that
 * persists across scene loads. Button events arrive through two SDK listeners. Non-d-pad keys are
 * forwarded at once, while d-pad presses also set flags in currentDpadStates. Each Update polls
 * player1's analog axes, remaps them through getFilteredAxisValue and broadcasts them. It then
 * turns the four d-pad flags into DpadHorizontal and DpadVertical axis values. Listeners join or
 * leave through the add/remove methods, and the static map helpers convert SDK enums into
 * GamepadUtil values.
 */
using UnityEngine;
using System.Collections.Generic;

public class OuyaGamepadHandler : MonoBehaviour, IGamepadInputDispatcher 
{
	/// <summary>
	/// Passed as gamepadTypeID with every button and axis event this class sends.
	/// </summary>
	public const string GAMEPAD_TYPE_ID = "Ouya";
	
	// -- Singleton access --
	private static OuyaGamepadHandler singletonInstance;
	
	// -- Button / Axis Event Lists --
	private GamepadUtil.GamepadButtonEventDelegate onGamepadButtonEvent;
	/// <summary>
	/// Multicast delegate that is null while no axis listener is registered; Update checks it and
	/// then skips all polling, including the d-pad emulation.
	/// </summary>
	private GamepadUtil.GamepadAxisInputDelegate onGamepadAxisInput;
	
	// -- Ouya-specific shizz --
	private OuyaSDK.InputButtonListener<OuyaSDK.InputButtonEvent> anyButtonListener;
	
	// -- Directional channels --
	public List<InputAxisFactorMapping> axisFactors;
	/// <summary>
	/// Holds the four d-pad keys, each true while that key is held; it is created in Start and
	/// updated by the SDK button listener.
	/// </summary>
	private Dictionary<OuyaSDK.KeyEnum,bool> currentDpadStates;
	
	/// <summary>
	/// Serializable so the axisFactors list can be edited as plain entries in the Unity Inspector.
	/// </summary>
	[System.Serializable]
	public class InputAxisFactorMapping
	{
		public OuyaSDK.AxisEnum ouyaAxis;
		/// <summary>
		/// Multiplied into the raw axis value before the range remapping, so -1 flips an axis and 1
		/// leaves it unchanged.
		/// </summary>
		public float factor = 1.0f;
	}

	private enum ButtonState
	{
		Down,
		Up
	}

	/// <summary>
	/// Logs an error when no instance exists but still returns null, so callers must handle a null
	/// result.
	/// </summary>
	public static OuyaGamepadHandler getInstance()
	{
		if (OuyaGamepadHandler.singletonInstance == null) 
		{
			Debug.LogError("No instance of OuyaGamepadHandler has been set!");
		}
		return OuyaGamepadHandler.singletonInstance;
	}
	
	void Awake ()
	{
		// A second handler destroys its own GameObject, and only the first one is kept alive
		// across scene loads.
		if (OuyaGamepadHandler.singletonInstance != null)
		{
			Debug.LogError("There can be only one OrganTrailOuyaGamepadHandler! Self-destructing.");
			GameObject.Destroy(this.gameObject);
			return;
		}
		OuyaGamepadHandler.singletonInstance = this;
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Start ()
	{
		currentDpadStates = new Dictionary<OuyaSDK.KeyEnum, bool>();
		// Seeds all four d-pad keys as released. This lets ContainsKey in forwardDpadButtonEvent
		// and processDpadButtonAsAxisDirection recognize them before any press.
		foreach (OuyaSDK.KeyEnum dpadKeyName in new List<OuyaSDK.KeyEnum>{
			OuyaSDK.KeyEnum.BUTTON_DPAD_UP,
			OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT,
			OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN,
			OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT
		}) {
			currentDpadStates[dpadKeyName] = false;
		}
			
		this.anyButtonListener = new OuyaSDK.InputButtonListener<OuyaSDK.InputButtonEvent>
		{
			onSuccess = (OuyaSDK.InputButtonEvent inputEvent) => 
			{
				OuyaSDK.KeyEnum ouyaKeyCode = inputEvent.getKeyCode();
				// Check for channel-ized buttons first
				switch(ouyaKeyCode) 
				{
				case OuyaSDK.KeyEnum.BUTTON_DPAD_UP: 
				case OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN: 
				case OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT:
				case OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT:
					// KeyDown marks the key held; any other action, such as KeyUp, marks it
					// released.
					currentDpadStates[ouyaKeyCode] = (inputEvent.getKeyAction() == OuyaSDK.InputAction.KeyDown) ? true : false;
					break;
				default:
					this.ButtonEventHandlerImpl(inputEvent.getPlayer(), ouyaKeyCode, inputEvent.getKeyAction());
					break;
				}
			}
		};
		OuyaSDK.registerInputButtonListener(this.anyButtonListener);
		// Non-d-pad buttons come in through the OUYA SDK listener above, so only d-pad buttons are
		// forwarded from this listener.
		OuyaInputManager.OuyaButtonEvent.addButtonEventListener(forwardDpadButtonEvent);
	}

	/// <summary>
	/// Passes on only the four keys seeded in currentDpadStates, so this listener contributes d-pad
	/// button events and nothing else.
	/// </summary>
	private void forwardDpadButtonEvent( OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState )
	{
		if(currentDpadStates.ContainsKey(button))
		{
			ButtonEventHandlerImpl(player, button, buttonState);
		}
	}

	/// <summary>
	/// Converts the key, action and player to GamepadUtil values and broadcasts them; the event is
	/// dropped when no button listener is registered.
	/// </summary>
	public void ButtonEventHandlerImpl( OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState )
	{
		if(onGamepadButtonEvent != null)
		{
			this.onGamepadButtonEvent(
				OuyaGamepadHandler.mapOuyaKeyCodeToGamepadButtonEnum(button),
				OuyaGamepadHandler.mapOuyaKeyActionToGamepadButtonEventEnum(buttonState),
				OuyaGamepadHandler.GAMEPAD_TYPE_ID,
				OuyaGamepadHandler.mapOuyaPlayerToGamepadIndex(player));
		}
	}
	
	protected virtual void Update ()
	{
		// Handle analog axis events
		if(onGamepadAxisInput != null)
		{
			// Only player1 is polled for axes and d-pad state.
			OuyaSDK.OuyaPlayer player = OuyaSDK.OuyaPlayer.player1;
			foreach(OuyaSDK.AxisEnum axisEnum in System.Enum.GetValues(typeof(OuyaSDK.AxisEnum)))
			{
				// NONE maps to no input string, so it is skipped before polling.
				if(axisEnum == OuyaSDK.AxisEnum.NONE)
				{
					continue;
				}
				string inputDeviceString = mapOuyaAxisEnumToOuyaInputString(axisEnum);
				float axisValue = OuyaInputManager.GetAxis( inputDeviceString, player );

				// NaN readings are dropped, but finite readings, including 0 at rest, are sent
				// every frame.
				if(!float.IsNaN(axisValue))
				{
					onGamepadAxisInput(
						OuyaGamepadHandler.mapOuyaAxisCodeToGamepadAxisEnum(axisEnum),
						getFilteredAxisValue(axisValue, axisEnum),
						OuyaGamepadHandler.GAMEPAD_TYPE_ID,
						OuyaGamepadHandler.mapOuyaPlayerToGamepadIndex(player));
				} 
			}
			
			// Handle left/right inputs by prodding for the state and pretending they are an axis update
			OuyaSDK.OuyaPlayer dpadOuyaPlayer = OuyaSDK.OuyaPlayer.player1;
			// Each key sends its own call, and an unpressed key sends 0. A listener that sums
			// values (CloseEncounterGamepadHandler) sees only left held as -1 + 0 = -1 and both
			// held as 0. The up key sends -1, which that listener negates to +1 on y.
			processDpadButtonAsAxisDirection(OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT, GamepadUtil.GamepadAxis.DpadHorizontal, dpadOuyaPlayer, -1.0f);
			processDpadButtonAsAxisDirection(OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT, GamepadUtil.GamepadAxis.DpadHorizontal, dpadOuyaPlayer, 1.0f);
			processDpadButtonAsAxisDirection(OuyaSDK.KeyEnum.BUTTON_DPAD_UP, GamepadUtil.GamepadAxis.DpadVertical, dpadOuyaPlayer, -1.0f);
			processDpadButtonAsAxisDirection(OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN, GamepadUtil.GamepadAxis.DpadVertical, dpadOuyaPlayer, 1.0f);

		}
	}

	/// <summary>
	/// Piecewise-linear remap that stretches each half of the range so that ±0.5 lands near
	/// ±0.70707. For example, 0.25 gives InverseLerp 0.5 and a result of 0.353535, and 0.75 gives
	/// 0.853535.
	/// </summary>
	protected float getFilteredAxisValue(float axisVal, OuyaSDK.AxisEnum ouyaAxisEnum)
	{
		float filteredVal = axisVal * this.getAxisMappingFactor(ouyaAxisEnum);
		// Identify input range:
		// -1.0 - -0.50   <-----> -1.000 - -0.70707
		if(filteredVal < -0.5)
		{
			// InverseLerp clamps to 0..1, so scaled values beyond -1 (for example -3 after a
			// factor) come out as -1.
			filteredVal = Mathf.Lerp(-1.0f, -0.70707f, Mathf.InverseLerp(-1.0f, -0.5f, filteredVal));
		} // -0.50 - 0.0   <-----> -0.70707 - 0.0
		else if( filteredVal > -0.5f && filteredVal < 0.0f )
		{
			filteredVal = Mathf.Lerp(-0.70707f, 0f, Mathf.InverseLerp(-0.5f, -0.0f, filteredVal));
		} // 0.0 - 0.5     <-----> 0.0 - 0.70707
		else if (  filteredVal > 0.0f && filteredVal < 0.5f  )
		{
			filteredVal = Mathf.Lerp(0.0f, 0.70707f, Mathf.InverseLerp(0.0f, 0.5f, filteredVal));
		} // 0.5 - 1.0     <-----> 0.70707 - 1.0
		else if(filteredVal > 0.5f)
		{
			// Likewise, values above 1 are clamped and come out as 1.
			filteredVal = Mathf.Lerp(0.70707f, 1.0f, Mathf.InverseLerp(0.5f, 1.0f, filteredVal));
		}
		return filteredVal;
	}

	/// <summary>
	/// Sends one axis update per call, with axisValueIfUnpressed (0 by default) when the key is
	/// released. An untracked key logs an error and sends nothing.
	/// </summary>
	protected void processDpadButtonAsAxisDirection(OuyaSDK.KeyEnum dpadKeyEnum, GamepadUtil.GamepadAxis axisToEmulate, OuyaSDK.OuyaPlayer ouyaPlayer, float axisValueIfPressed, float axisValueIfUnpressed = 0.0f)
	{
		if(!currentDpadStates.ContainsKey(dpadKeyEnum))
		{
			Debug.LogError("No d-pad state tracked for key enum: " + dpadKeyEnum);
			return;
		}
		
		if(currentDpadStates[dpadKeyEnum])
		{
			this.onGamepadAxisInput(
				axisToEmulate,
				axisValueIfPressed,
				OuyaGamepadHandler.GAMEPAD_TYPE_ID,
				OuyaGamepadHandler.mapOuyaPlayerToGamepadIndex(ouyaPlayer));
		}
		else
		{
			this.onGamepadAxisInput(
				axisToEmulate,
				axisValueIfUnpressed,
				OuyaGamepadHandler.GAMEPAD_TYPE_ID,
				OuyaGamepadHandler.mapOuyaPlayerToGamepadIndex(ouyaPlayer));
		}
		
	}

	/// <summary>
	/// The first entry whose ouyaAxis matches wins; an axis with no entry uses 1.
	/// </summary>
	protected float getAxisMappingFactor(OuyaSDK.AxisEnum axisEnum)
	{
		foreach(InputAxisFactorMapping mapping in this.axisFactors)
		{
			if(mapping.ouyaAxis == axisEnum)
			{
				return mapping.factor;
			}
		}
		return 1.0f;
	}
	
	// -- IGamepadInputDispatcher impl start --
	public void addGamepadButtonListener(GamepadUtil.GamepadButtonEventDelegate buttonListener)
	{
		// Delegate +=, so adding the same method twice makes it run twice per event, and each -=
		// removes one occurrence.
		onGamepadButtonEvent += buttonListener;
	}
	
	public void removeGamepadButtonListener(GamepadUtil.GamepadButtonEventDelegate buttonListener)
	{
		onGamepadButtonEvent -= buttonListener;
	}
	
	public void addGamepadAxisListener(GamepadUtil.GamepadAxisInputDelegate axisListener)
	{
		onGamepadAxisInput += axisListener;
	}
	
	public void removeGamepadAxisListener(GamepadUtil.GamepadAxisInputDelegate axisListener)
	{
		onGamepadAxisInput -= axisListener;
	}
	// -- IGamepadInputDispatcher impl end --
	
	// -------------------------------------------------------------
	// -- Begin Helper Methods ---------------------------------------
	// -------------------------------------------------------------
	
	protected string mapOuyaAxisEnumToOuyaInputString(OuyaSDK.AxisEnum axisEnum)
	{
		// The returned strings are the axis names handed to OuyaInputManager.GetAxis in Update;
		// NONE and unknown axes give null.
		switch(axisEnum)
		{
		// Triggers
		case OuyaSDK.AxisEnum.AXIS_LTRIGGER:
			return "LT";
		case OuyaSDK.AxisEnum.AXIS_RTRIGGER:
			return "RT";
		
		// Joysticks
		case OuyaSDK.AxisEnum.AXIS_LSTICK_X:
			return "LX";
		case OuyaSDK.AxisEnum.AXIS_LSTICK_Y:
			return "LY";
		case OuyaSDK.AxisEnum.AXIS_RSTICK_X:
			return "RX";
		case OuyaSDK.AxisEnum.AXIS_RSTICK_Y:
			return "RY";
		// Do nothing
		case OuyaSDK.AxisEnum.NONE:
			return null;
		default:
			Debug.LogWarning("Unrecognized Ouya axis enum couldn't be mapped: " + axisEnum);
			return null;
		}
	}

	/// <summary>
	/// Keys with no case here, such as BUTTON_LT or BUTTON_SYSTEM, map to Unrecognized, and NONE
	/// maps to Select.
	/// </summary>
	public static GamepadUtil.GamepadButton mapOuyaKeyCodeToGamepadButtonEnum(OuyaSDK.KeyEnum ouyaKey)
	{
		switch(ouyaKey)
		{
		// D-Pad
		case OuyaSDK.KeyEnum.BUTTON_DPAD_UP:
			return GamepadUtil.GamepadButton.DpadUp;
		case OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT:
			return GamepadUtil.GamepadButton.DpadRight;
		case OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN:
			return GamepadUtil.GamepadButton.DpadDown;
		case OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT:
			return GamepadUtil.GamepadButton.DpadLeft;

		// Face buttons
		case OuyaSDK.KeyEnum.BUTTON_Y:
			return GamepadUtil.GamepadButton.FaceButtonTop;
		case OuyaSDK.KeyEnum.BUTTON_A:
			// CreditsGamepadHandler reacts to FaceButtonRight, which comes from BUTTON_A through
			// this case.
			return GamepadUtil.GamepadButton.FaceButtonRight;
		case OuyaSDK.KeyEnum.BUTTON_O:
			return GamepadUtil.GamepadButton.FaceButtonBottom;
		case OuyaSDK.KeyEnum.BUTTON_U:
			return GamepadUtil.GamepadButton.FaceButtonLeft;
		
		// Shoulders
		case OuyaSDK.KeyEnum.BUTTON_LB:
			return GamepadUtil.GamepadButton.ShoulderButtonLeftNear;
		case OuyaSDK.KeyEnum.BUTTON_RB:
			return GamepadUtil.GamepadButton.ShoulderButtonRightNear;

		// Thumbstick
			
		case OuyaSDK.KeyEnum.BUTTON_L3:
			return GamepadUtil.GamepadButton.LeftThumbstickAsButton;
		case OuyaSDK.KeyEnum.BUTTON_R3:
			return GamepadUtil.GamepadButton.RightThumbstickAsButton;

		// d-pad center
		case OuyaSDK.KeyEnum.BUTTON_DPAD_CENTER:
			return GamepadUtil.GamepadButton.DpadPressedAsButton;

		// SYSTEM
		case OuyaSDK.KeyEnum.BUTTON_START:
			return GamepadUtil.GamepadButton.Start;
		case OuyaSDK.KeyEnum.NONE:
			return GamepadUtil.GamepadButton.Select;
		}
		return GamepadUtil.GamepadButton.Unrecognized;
	}

	/// <summary>
	/// Returns the enum's underlying integer, which listeners receive as gamepadIndex.
	/// </summary>
	public static int mapOuyaPlayerToGamepadIndex(OuyaSDK.OuyaPlayer ouyaPlayer)
	{
		// Since both of these are value types this should work - Backed by int.
		return (int) ouyaPlayer;
	}

	/// <summary>
	/// KeyDown maps to JustPressed and KeyUp to JustReleased; any other action yields NoInput.
	/// </summary>
	public static GamepadUtil.GamepadButtonEventType mapOuyaKeyActionToGamepadButtonEventEnum(OuyaSDK.InputAction ouyaButtonActionType)
	{
		switch(ouyaButtonActionType)
		{
		case OuyaSDK.InputAction.KeyDown:
			return GamepadUtil.GamepadButtonEventType.JustPressed;
		case OuyaSDK.InputAction.KeyUp:
			return GamepadUtil.GamepadButtonEventType.JustReleased;
		}
		return GamepadUtil.GamepadButtonEventType.NoInput;
	}
	
	/// <summary>
	/// The two analog triggers map to trigger axes, which CloseEncounterGamepadHandler ignores
	/// through its default case. Unknown axes log a warning and return Unrecognized.
	/// </summary>
	public static GamepadUtil.GamepadAxis mapOuyaAxisCodeToGamepadAxisEnum(OuyaSDK.AxisEnum ouyaAxis)
	{
		switch(ouyaAxis)
		{
		// Thumbsticks
		case OuyaSDK.AxisEnum.AXIS_LSTICK_X:
			return GamepadUtil.GamepadAxis.LeftThumbstickHorizontal;
		case OuyaSDK.AxisEnum.AXIS_LSTICK_Y:
			return GamepadUtil.GamepadAxis.LeftThumbstickVertical;
		case OuyaSDK.AxisEnum.AXIS_RSTICK_X:
			return GamepadUtil.GamepadAxis.RightThumbstickHorizontal;
		case OuyaSDK.AxisEnum.AXIS_RSTICK_Y:
			return GamepadUtil.GamepadAxis.RightThumbstickVertical;

		// Shoulder triggers
		case OuyaSDK.AxisEnum.AXIS_LTRIGGER:
			return GamepadUtil.GamepadAxis.ShoulderAnalogTriggerLeft;
		case OuyaSDK.AxisEnum.AXIS_RTRIGGER:
			return GamepadUtil.GamepadAxis.ShoulderAnalogTriggerRight;
		}
		Debug.LogWarning("Unrecognized Ouya axis, couldn't map to internal gamepad axis: " + ouyaAxis);
		return GamepadUtil.GamepadAxis.Unrecognized;
	}
	
	/// <summary>
	/// Gives short names for system, d-pad, face, trigger, shoulder and thumbstick keys; any other
	/// key yields null.
	/// </summary>
	public static string mapOuyaKeyEnumToOuyaInputName(OuyaSDK.KeyEnum keyEnum)
	{
		switch(keyEnum)
		{
		// System
		case OuyaSDK.KeyEnum.BUTTON_SYSTEM:
			return "SYS";

		// D-Pad
		case OuyaSDK.KeyEnum.BUTTON_DPAD_CENTER:
			return "DPC";
		case OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN:
			return "DPD";
		case OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT:
			return "DPL";
		case OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT:
			return "DPR";
		case OuyaSDK.KeyEnum.BUTTON_DPAD_UP:
			return "DPU";

		// Face buttons
		case OuyaSDK.KeyEnum.BUTTON_O:
			return "O";
		case OuyaSDK.KeyEnum.BUTTON_U:
			return "U";
		case OuyaSDK.KeyEnum.BUTTON_Y:
			return "Y";
		case OuyaSDK.KeyEnum.BUTTON_A:
			return "A";
		
		// Shoulder Triggers
		case OuyaSDK.KeyEnum.BUTTON_LT:
			return "LT";
		case OuyaSDK.KeyEnum.BUTTON_RT:
			return "RT";
		
		// Shoulders
		case OuyaSDK.KeyEnum.BUTTON_LB:
			return "LB";
		case OuyaSDK.KeyEnum.BUTTON_RB:
			return "RB";
		
		// Thumbstick Buttons
		case OuyaSDK.KeyEnum.BUTTON_L3:
			return "L3";
		case OuyaSDK.KeyEnum.BUTTON_R3:
			return "R3";

		}
		return null;
	}
	
}
