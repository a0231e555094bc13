/*
 * Builds per-player copies of a gamepad profile's button and axis mappings. Each joystick key code
 * name gets the 1-based player number inserted after its first eight characters, and each joystick
 * axis name gets it after the first three. Key names are then parsed back into KeyCode values.
 * ButtonMapping holds one button's key, axis name, split-axis setting and alternate key, plus
 * per-mapping axis state.
 */
using UnityEngine;
using System;   // serializable
using System.Collections.Generic;  // list

[Serializable]
public class GamepadProfile
{
	public string name;
	
	/// <summary>
	/// The input button mappings for menus
	/// </summary>
	public ButtonMapping[] inputButtonMappings;
	
	public AxisMapping[] inputAxisMappings;
	
	public ButtonMapping[] SanitizeButtonMappingsForPlayerIndex(int index)
	{
		List<ButtonMapping> maps = new List<ButtonMapping>();
		
		for(int i = 0; i < this.inputButtonMappings.Length; i++)
		{
			ButtonMapping currentMapping = this.inputButtonMappings[i];
			
			string keyCodeString = currentMapping.key.ToString();
			if(keyCodeString.Contains("Joystick"))
			{
				// Inserting at 8 puts the number right after "Joystick", so for index 0
				// JoystickButton0 becomes Joystick1Button0; Enum.Parse throws if the resulting
				// name is not a KeyCode.
				keyCodeString = keyCodeString.Insert(8, (index+1).ToString());
			}
			
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), keyCodeString);
			
			string alternateKeyCodeString = currentMapping.alternate.ToString();
			if(alternateKeyCodeString.Contains("Joystick"))
			{
				alternateKeyCodeString = alternateKeyCodeString.Insert(8, (index+1).ToString());
			}
			
			KeyCode alternate = (KeyCode)Enum.Parse(typeof(KeyCode), alternateKeyCodeString);
			
			string axisName = currentMapping.axisName;
			// Unlike key names, axis names are plain strings and are not checked against any enum
			// here.
			if(axisName.Contains("Joy"))
			{
				// For index 1, this inserts "2" after the third character.
				axisName = axisName.Insert(3, (index+1).ToString());	
			}
			
			// Each entry is a new object, so the profile's own arrays are left unchanged.
			ButtonMapping newMap = new ButtonMapping(currentMapping.enumVal, key, axisName, currentMapping.splitAxis, alternate);
			
			maps.Add(newMap);
		}		
		
		return maps.ToArray();
	}
	
	public AxisMapping[] SanitizeAxisMappingsForPlayerIndex(int index)
	{
		List<AxisMapping> maps = new List<AxisMapping>();
		
		for(int i = 0; i < this.inputAxisMappings.Length; i++)
		{
			AxisMapping current = this.inputAxisMappings[i];
			
			string axisName = current.axisName;
			if(axisName.Contains("Joy"))
			{
				axisName = axisName.Insert(3, (index+1).ToString());	
			}
			
			string alternateKeyCodeString = current.alt.ToString();
			if(alternateKeyCodeString.Contains("Joystick"))
			{
				alternateKeyCodeString = alternateKeyCodeString.Insert(8, (index+1).ToString());
			}
			
			KeyCode alternateKey = (KeyCode)Enum.Parse(typeof(KeyCode), alternateKeyCodeString);
			
			string alternateKeyCodeString2 = current.alt2.ToString();
			if(alternateKeyCodeString2.Contains("Joystick"))
			{
				alternateKeyCodeString2 = alternateKeyCodeString2.Insert(8, (index+1).ToString());
			}
			
			KeyCode alternateKey2 = (KeyCode)Enum.Parse(typeof(KeyCode), alternateKeyCodeString2);			
			
			// Split and inverted settings are copied as they are; only names and key codes depend
			// on the player index.
			AxisMapping newMap = new AxisMapping(current.enumVal, axisName, current.split, current.inverted, alternateKey, alternateKey2);
			
			maps.Add(newMap);
		}
		
		return maps.ToArray();
	}
}

/// <summary>
/// A simple class for storing Unity button mapping data
/// </summary>
[Serializable]
public class ButtonMapping
{
	public GamepadUtil.GamepadButton enumVal;
	public KeyCode key;
	public string axisName;
	public float previousVal;
	public KeyCode alternate;
	
	public bool axisPressed = false;
	public bool axisReleased = false;
	
	public SplitAxis splitAxis = SplitAxis.None;
	
	public ButtonMapping(GamepadUtil.GamepadButton buttonVal, KeyCode keyCode, string axis = "", SplitAxis split = SplitAxis.None, KeyCode alternateKey = KeyCode.None)
	{
		this.enumVal = buttonVal;
		this.key = keyCode;
		this.axisName = axis;
		this.splitAxis = split;
		// previousVal starts at zero on every new mapping, including the per-player copies.
		this.previousVal = 0;
		this.alternate = alternateKey;
	}
		
}
