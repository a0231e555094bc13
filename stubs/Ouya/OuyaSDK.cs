// Stand-in for the OUYA SDK's OuyaSDK: its key, axis, action and player names and button listeners; no OUYA is attached, so no event is ever raised.
using System;
using System.Collections.Generic;

public static class OuyaSDK
{
	public enum KeyEnum
	{
		NONE,
		BUTTON_O,
		BUTTON_U,
		BUTTON_Y,
		BUTTON_A,
		BUTTON_LB,
		BUTTON_RB,
		BUTTON_LT,
		BUTTON_RT,
		BUTTON_L3,
		BUTTON_R3,
		BUTTON_DPAD_UP,
		BUTTON_DPAD_RIGHT,
		BUTTON_DPAD_DOWN,
		BUTTON_DPAD_LEFT,
		BUTTON_DPAD_CENTER,
		BUTTON_START,
		BUTTON_SYSTEM
	}

	public enum AxisEnum
	{
		NONE,
		AXIS_LSTICK_X,
		AXIS_LSTICK_Y,
		AXIS_RSTICK_X,
		AXIS_RSTICK_Y,
		AXIS_LTRIGGER,
		AXIS_RTRIGGER
	}

	public enum InputAction
	{
		None,
		KeyDown,
		KeyUp
	}

	public enum OuyaPlayer
	{
		/// <summary>
		/// Only player1 exists in this stub; the OUYA SDK names more players, one for each
		/// controller it can pair.
		/// </summary>
		player1
	}

	public class InputButtonListener<T>
	{
		public Action<T> onSuccess;
	}

	public class InputButtonEvent
	{
		readonly InputAction action;
		readonly KeyEnum keyCode;
		readonly OuyaPlayer player;

		public InputButtonEvent(InputAction action, KeyEnum keyCode, OuyaPlayer player)
		{
			this.action = action;
			this.keyCode = keyCode;
			this.player = player;
		}

		public InputAction getKeyAction() { return action; }
		public KeyEnum getKeyCode() { return keyCode; }
		public OuyaPlayer getPlayer() { return player; }
	}

	static readonly List<InputButtonListener<InputButtonEvent>> buttonListeners = new List<InputButtonListener<InputButtonEvent>>();

	public static void registerInputButtonListener(InputButtonListener<InputButtonEvent> listener)
	{
		buttonListeners.Add(listener);
	}
}
