using UnityEngine;
using System.Collections.Generic;	// for lists
using System;	// For exceptions

//! This GamepadHandler uses the old-style unity-side input manager.
public class GenericGamepadHandler : MonoBehaviour, IGamepadInputDispatcher
{
    /// <summary>
    /// Passed as gamepadTypeID with every event raised by this handler.
    /// </summary>
    public const string GAMEPAD_TYPE_ID = "Generic";

    [Serializable]  // Designers need to be able to serialize the mappings
    public class InputButtonMapping
    {
        public string inputManagerName;
        public GamepadUtil.GamepadButton buttonEnum;
    }

    [Serializable]  // Designers need to be able to serialize the mappings
    public class InputAxisMapping
    {
        public string inputManagerName;
        public GamepadUtil.GamepadAxis axisEnum;
        public float factor = 1.0f;    // Designer needs to be able to invert mappings.
    }

    public List<InputButtonMapping> inputButtonMappings;
    public List<InputAxisMapping> inputAxisMappings;

	GamepadUtil.GamepadButtonEventDelegate onGamepadButtonEvent;
	GamepadUtil.GamepadAxisInputDelegate onGamepadAxisInput;

	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject, so this always points at
	/// the first instance.
	/// </summary>
	private static GenericGamepadHandler instance; // A private static singleton instance of this object (one instance means no need for individual references)

	/*!
	 * This function returns a singleton instance of this object.
	 */
	public static GenericGamepadHandler getInstance() {
		// Only logs when no instance exists and still returns null, so callers must check the
		// result.
		if (instance == null) {
			Debug.LogError("No instance of GenericGamepadHandler has been set!");
		}
		return instance;
	}

	/*!
	 * This function adds a gamepad button event delegate.
	 * @param buttonListener	The method in a GamepadInputListener that will be called.
	 */
	public void addGamepadButtonListener(GamepadUtil.GamepadButtonEventDelegate buttonListener) {
		onGamepadButtonEvent += buttonListener;
	}
	/*!
	 * This function removes a gamepad button event delegate.
	 * @param buttonListener	The method in a GamepadInputListener that will be removed.
	 */
	public void removeGamepadButtonListener(GamepadUtil.GamepadButtonEventDelegate buttonListener) {
		onGamepadButtonEvent -= buttonListener;
	}

	/*!
	 * This function adds a gamepad axis event delegate.
	 * @param axisListener	The method in a GamepadInputListener that will be called.
	 */
	public void addGamepadAxisListener(GamepadUtil.GamepadAxisInputDelegate axisListener) {
		onGamepadAxisInput += axisListener;
	}
	/*!
	 * This function removes a gamepad axis event delegate.
	 * @param axisListener	The method in a GamepadInputListener that will be removed.
	 */
	public void removeGamepadAxisListener(GamepadUtil.GamepadAxisInputDelegate axisListener) {
		onGamepadAxisInput -= axisListener;
	}

	private void Awake() {
		if (instance != null) {
            // This is only a debug message.  It highlights a prefab problem.  We didn't tell this one to destroy itself!
			Debug.LogError ("There can be only one instance of this class! Self-destructing.");
			Destroy (gameObject);
		} else {
			instance = this;
		}
	}

	void Start () {
	}

    // Because some gamepads do pass up events properly to the Input Manager, that just polling in Update
	// is not enough. We need to to reactively raise input events as we get them from the framework.
	public void ButtonEventHandlerImpl(OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState) {
		if (onGamepadButtonEvent!=null) {
			onGamepadButtonEvent(OuyaGamepadHandler.mapOuyaKeyCodeToGamepadButtonEnum(button),
			                     OuyaGamepadHandler.mapOuyaKeyActionToGamepadButtonEventEnum(buttonState),
			                     GAMEPAD_TYPE_ID, OuyaGamepadHandler.mapOuyaPlayerToGamepadIndex(player));
		}
    }

    void Update()
    {
		// Skips all polling while a UI text field has focus, so typed keys are not also sent out
		// as gamepad input.
		if (UIManager.instance != null && UIManager.instance.FocusObject != null && 
		    typeof(UITextField).IsAssignableFrom(UIManager.instance.FocusObject.GetType()) == true)
      	{
      	  // User is typing in a text field; we shouldn't poll to send this input.
          return;
      	}

        // All polled events report gamepad index 0; this handler does not tell controllers apart.
        int joyID = 0;

		// The null checks are needed because invoking a delegate with no listeners throws.
		if (onGamepadButtonEvent != null) {
			/// Everything is essentially a button, some of them are variant... Left and Right Trigger (which is an axis usually) need to be handled this way.
			foreach (InputButtonMapping item in inputButtonMappings) {
				// Down is checked before Up, so if both happen in the same frame only JustPressed
				// is sent.
				if (Input.GetButtonDown(item.inputManagerName)) {
					onGamepadButtonEvent(item.buttonEnum, GamepadUtil.GamepadButtonEventType.JustPressed, GAMEPAD_TYPE_ID, joyID);
				} else if (Input.GetButtonUp (item.inputManagerName)) {
					onGamepadButtonEvent(item.buttonEnum, GamepadUtil.GamepadButtonEventType.JustReleased, GAMEPAD_TYPE_ID, joyID);
				}
			}
		}

		if (onGamepadAxisInput!=null) {
            /// Only use axis. if a value is supposed to be a button, it should be mapped there.
            foreach (InputAxisMapping item in inputAxisMappings)
            {
                float axisValue = Input.GetAxis(item.inputManagerName);
				// NaN readings are skipped. Every other value, including zero, is sent every
				// frame, scaled by factor; a factor of -1 inverts the axis.
				if (!float.IsNaN(axisValue)) {
                	onGamepadAxisInput(item.axisEnum, axisValue * item.factor, GAMEPAD_TYPE_ID, joyID);
				}
            }
		}
    }

}
