// Stand-in for the OUYA SDK's OuyaInputManager: an idle controller (no button events, every axis 0).
using System.Collections.Generic;

public static class OuyaInputManager
{
	public static float GetAxis(string ouyaMapping, OuyaSDK.OuyaPlayer player)
	{
		return 0f;
	}

	public static class OuyaButtonEvent
	{
		public delegate void ButtonEventHandler(OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState);

		static readonly List<ButtonEventHandler> listeners = new List<ButtonEventHandler>();

		public static void addButtonEventListener(ButtonEventHandler listener)
		{
			listeners.Add(listener);
		}
	}
}
