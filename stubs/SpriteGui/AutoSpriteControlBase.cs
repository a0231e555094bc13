// Stand-in for the 2D sprite/GUI asset's AutoSpriteControlBase: a clickable control with its text, enabled flag, target method and the gamepad-cursor fields the game reads.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class AutoSpriteControlBase : AutoSpriteBase
{
	public static bool bUsingController;

	public string text = "";
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	public AutoSpriteControlBase gamepadCursorControlUp, gamepadCursorControlDown, gamepadCursorControlLeft, gamepadCursorControlRight;
	public bool isEnabledForGamepad = true, isBackButton, shouldReturnHere, ignoreWhenBehind;
	public bool shouldShowGamepadCursor = true, shouldHideGamepadCursor;
	public int targetOnEnableImportance;
	public float yOffset;
	[NonSerialized] public float enableTime;

	[SerializeField] private SpriteText label;
	private static Type gamepadHandlerType;

	public SpriteText spriteText
	{
		get
		{
			if (label == null)
			{
				SpriteText[] found = GetComponentsInChildren<SpriteText>(true);
				if (found.Length > 0) label = found[0];
			}
			return label;
		}
	}

	public string Text
	{
		get { return spriteText != null ? spriteText.Text : text; }
		set
		{
			text = value ?? "";
			if (spriteText != null) spriteText.Text = text;
		}
	}

	// Stand-in only: what a tap on the control does (the gamepad ray and mouse taps in UIManager come here too).
	public virtual void Click()
	{
		if (controlIsEnabled) InvokeMethod();
	}

	/// <summary>
	/// Calls the method at once, during the click, as a parameterless method looked up through the
	/// base types; the asset hands it to MonoBehaviour.Invoke, which schedules the call instead.
	/// </summary>
	protected void InvokeMethod()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
		MethodInfo method = null;
		for (Type t = scriptWithMethodToInvoke.GetType(); method == null && t != null; t = t.BaseType)
			method = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
		if (method == null) { Debug.LogError("Trying to Invoke method: " + scriptWithMethodToInvoke.GetType().Name + "." + methodToInvoke + " couldn't be called."); return; }
		try { method.Invoke(scriptWithMethodToInvoke, null); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}

	protected virtual void OnEnable()
	{
		enableTime = Time.realtimeSinceStartup;
		TellGamepadHandler("AddControl");
	}

	protected virtual void OnDisable() { TellGamepadHandler("RemoveControl"); }

	// The game's GlobalGamepadHandler lives in the game's assembly: reach its static Instance by name.
	private void TellGamepadHandler(string method)
	{
		if (gamepadHandlerType == null)
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				if ((gamepadHandlerType = asm.GetType("GlobalGamepadHandler")) != null) break;
		if (gamepadHandlerType == null) return;
		const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic;
		UnityEngine.Object handler = gamepadHandlerType.GetProperty("Instance", any | BindingFlags.Static)?.GetValue(null) as UnityEngine.Object;
		if (handler == null) return;
		try { gamepadHandlerType.GetMethod(method, any | BindingFlags.Instance)?.Invoke(handler, new object[] { this }); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}
}
