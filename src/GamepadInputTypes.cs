/*
 * Declares shared input vocabulary: axis splitting, joystick families, axis and analog kinds,
 * control schemes, dispatcher and listener interfaces built on GamepadUtil delegates, and a touch
 * record.
 */
using UnityEngine;
public enum SplitAxis {
	Positive,
	Negative,
	None
}
public enum JoystickType
{
	ps3,
	ps2,
	xbox,
	ouya,
	usb,
	none
}
public enum AxisTypes {
	Horizontal,
	Vertical,
	DPadH,
	DPadV,
	none
}
public enum AnalogTypes {
	Left,
	Right,
	DPad,
	LTRT,
	none
}
public enum ControlType
{
	Mobile, 
	Mouse, 
	Controller,
	Keyboard
}
/// <summary>
/// Button and axis listeners register separately; each add has a matching remove for detaching.
/// </summary>
public interface IGamepadInputDispatcher
{
	void addGamepadButtonListener(GamepadUtil.GamepadButtonEventDelegate buttonListener);
	void removeGamepadButtonListener(GamepadUtil.GamepadButtonEventDelegate buttonListener);

	void addGamepadAxisListener(GamepadUtil.GamepadAxisInputDelegate axisListener);
	void removeGamepadAxisListener(GamepadUtil.GamepadAxisInputDelegate axisListener);
}

/// <summary>
/// Callbacks carry the gamepad type ID and index so events from several pads can be told apart.
/// </summary>
public interface IGamepadInputListener
{
	void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex);
	void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex);
}

public struct TouchItem
{
	public Vector2 position;
	public Vector2 deltaPosition;
	public TouchPhaseEnum phase;
}

public enum TouchPhaseEnum
{
	BEGAN,
	MOVED,
	STATIONARY,
	ENDED,
	CANCELED
}
