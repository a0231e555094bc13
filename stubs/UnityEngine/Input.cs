// Stand-in for UnityEngine.Input: a device state that stays idle unless a test sets it (the Set* members are the stand-in's own).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLastFrame = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly HashSet<string> buttons = new HashSet<string>(), buttonsLastFrame = new HashSet<string>();
		private static readonly HashSet<string> buttonsPressed = new HashSet<string>(), buttonsReleased = new HashSet<string>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return pressed.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return released.Contains(KeyCode.Mouse0 + button); }
		/// <summary>
		/// A button name that was never set gives false here; Unity throws for a button missing
		/// from the input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonsPressed.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttonsReleased.Contains(buttonName); }
		/// <summary>
		/// An axis name that was never set gives 0 here, unlike Unity, which throws for an axis
		/// missing from the input settings; set values come back unsmoothed.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static string[] GetJoystickNames() { return new string[0]; }

		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
		public static void SetButton(string buttonName, bool down) { if (down) buttons.Add(buttonName); else buttons.Remove(buttonName); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void BeginFrame()
		{
			Changes(held, heldLastFrame, pressed, released);
			Changes(buttons, buttonsLastFrame, buttonsPressed, buttonsReleased);
		}
		private static void Changes<T>(HashSet<T> now, HashSet<T> before, HashSet<T> down, HashSet<T> up)
		{
			down.Clear(); down.UnionWith(now); down.ExceptWith(before);
			up.Clear(); up.UnionWith(before); up.ExceptWith(now);
			before.Clear(); before.UnionWith(now);
		}
		internal static void Reset()
		{
			foreach (var set in new[] { held, heldLastFrame, pressed, released }) set.Clear();
			foreach (var set in new[] { buttons, buttonsLastFrame, buttonsPressed, buttonsReleased }) set.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
