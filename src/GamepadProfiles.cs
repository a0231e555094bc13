/*
 * Holds fixed input profiles that tie abstract gamepad buttons and axes to Unity key codes and
 * input-manager axis names, plus a helper that picks a connected joystick's name by player index.
 * Two keyboard profiles are built in static fields and exposed through properties, while the
 * controller profiles live in the Profiles dictionary keyed by a joystick name string. The static
 * field initializers run first, then the static constructor fills Profiles, all before any member
 * is first used. GetPlayerJoystick reads the names Unity reports on each call and returns
 * NO_JOYSTICK when the requested slot is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GamepadProfiles
{	

	/// <summary>
	/// Space and Escape are the bottom and right face buttons, Escape also drives Start, and WASD
	/// drive the dpad with an arrow key as the last argument of each dpad button entry. Each
	/// direction appears both as a button entry and as half of an axis entry. S takes the Positive
	/// half of DpadVertical and W the Negative half, and the left thumbstick axes repeat this
	/// layout without arrow keys.
	/// </summary>
	private readonly static  GamepadProfile _keyboard = new GamepadProfile(){
			name = "Keyboard",
			inputButtonMappings = new ButtonMapping[]{
				new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonBottom, KeyCode.Space, string.Empty, SplitAxis.None, KeyCode.None),
				new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonRight, KeyCode.Escape, string.Empty, SplitAxis.None, KeyCode.None),
				

				new ButtonMapping(GamepadUtil.GamepadButton.DpadUp, KeyCode.W, string.Empty, SplitAxis.None, KeyCode.UpArrow),
				new ButtonMapping(GamepadUtil.GamepadButton.DpadLeft, KeyCode.A, string.Empty, SplitAxis.None, KeyCode.LeftArrow),
				new ButtonMapping(GamepadUtil.GamepadButton.DpadDown, KeyCode.S, string.Empty, SplitAxis.None, KeyCode.DownArrow),
				new ButtonMapping(GamepadUtil.GamepadButton.DpadRight, KeyCode.D, string.Empty, SplitAxis.None, KeyCode.RightArrow),
				new ButtonMapping(GamepadUtil.GamepadButton.Start, KeyCode.Escape, string.Empty, SplitAxis.None, KeyCode.None)
			},
			inputAxisMappings = new AxisMapping[]{
				new AxisMapping(GamepadUtil.GamepadAxis.DpadHorizontal, string.Empty, SplitAxis.Negative, false, KeyCode.A, KeyCode.LeftArrow),
				new AxisMapping(GamepadUtil.GamepadAxis.DpadHorizontal, string.Empty, SplitAxis.Positive, false, KeyCode.D, KeyCode.RightArrow),
				new AxisMapping(GamepadUtil.GamepadAxis.DpadVertical, string.Empty, SplitAxis.Positive, false, KeyCode.S, KeyCode.DownArrow),
				new AxisMapping(GamepadUtil.GamepadAxis.DpadVertical, string.Empty, SplitAxis.Negative, false, KeyCode.W, KeyCode.UpArrow),

				new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickHorizontal, string.Empty, SplitAxis.Positive, false, KeyCode.D, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickHorizontal, string.Empty, SplitAxis.Negative, false, KeyCode.A, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickVertical, string.Empty, SplitAxis.Positive, false, KeyCode.S, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickVertical, string.Empty, SplitAxis.Negative, false, KeyCode.W, KeyCode.None)
			}
		};

	/// <summary>
	/// Uses right Shift, right Control and IJKL, none of which appear in the first keyboard
	/// profile. Unlike that profile, it has no Start entry and no second key for any direction.
	/// </summary>
	private readonly static  GamepadProfile _keyboard2 = new GamepadProfile(){
			name = "Keyboard2",
			inputButtonMappings = new ButtonMapping[]{
				new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonBottom, KeyCode.RightShift, string.Empty, SplitAxis.None, KeyCode.None),
				new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonRight, KeyCode.RightControl, string.Empty, SplitAxis.None, KeyCode.None),

				new ButtonMapping(GamepadUtil.GamepadButton.DpadUp, KeyCode.I, string.Empty, SplitAxis.None, KeyCode.None),
				new ButtonMapping(GamepadUtil.GamepadButton.DpadLeft, KeyCode.J, string.Empty, SplitAxis.None, KeyCode.None),
				new ButtonMapping(GamepadUtil.GamepadButton.DpadDown, KeyCode.K, string.Empty, SplitAxis.None, KeyCode.None),
				new ButtonMapping(GamepadUtil.GamepadButton.DpadRight, KeyCode.L, string.Empty, SplitAxis.None, KeyCode.None)
			},
			inputAxisMappings = new AxisMapping[]{
				new AxisMapping(GamepadUtil.GamepadAxis.DpadHorizontal, string.Empty, SplitAxis.Negative, false, KeyCode.J, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.DpadHorizontal, string.Empty, SplitAxis.Positive, false, KeyCode.L, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.DpadVertical, string.Empty, SplitAxis.Positive, false, KeyCode.K, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.DpadVertical, string.Empty, SplitAxis.Negative, false, KeyCode.I, KeyCode.None),

				new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickHorizontal, string.Empty, SplitAxis.Positive, false, KeyCode.L, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickHorizontal, string.Empty, SplitAxis.Negative, false, KeyCode.J, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickVertical, string.Empty, SplitAxis.Positive, false, KeyCode.K, KeyCode.None),
				new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickVertical, string.Empty, SplitAxis.Negative, false, KeyCode.I, KeyCode.None)
			}
		};

	/// <summary>
	/// The default string comparer is case-sensitive, so a key must match a joystick name exactly,
	/// spacing included. The keyboard profiles are not stored here.
	/// </summary>
	public static Dictionary<string, GamepadProfile> Profiles;
	
	/// <summary>
	/// Returned by GetPlayerJoystick when no named joystick fills the requested slot.
	/// </summary>
	public const string NO_JOYSTICK = "None";


	/// <summary>
	/// Runs once, after both keyboard field initializers and before the class is first used.
	/// Dictionary.Add throws on a repeated key, and an exception here leaves the whole type
	/// unusable, so each new controller entry needs a distinct name key.
	/// </summary>
	static GamepadProfiles(){
		Profiles = new Dictionary<string, GamepadProfile>();
		// In this profile and the next, both far shoulder buttons read the same input axis, split
		// into its Positive and Negative halves. The face buttons, near shoulder buttons and Start
		// use joystick button codes instead. In all three controller profiles, DpadVertical is the
		// only axis entry with the boolean argument set to true.
		Profiles.Add("Controller (Valve Streaming Gamepad)", new GamepadProfile(){
				name = "Steam Controller",
				inputButtonMappings = new ButtonMapping[]{
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonBottom, KeyCode.JoystickButton0, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonRight, KeyCode.JoystickButton1, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonLeft, KeyCode.JoystickButton2, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonTop, KeyCode.JoystickButton3, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonLeftNear, KeyCode.JoystickButton4, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonRightNear, KeyCode.JoystickButton5, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.Start, KeyCode.JoystickButton7, string.Empty, SplitAxis.None, KeyCode.None),

					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonLeftFar, KeyCode.None, "Joy Axis 3", SplitAxis.Positive, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonRightFar, KeyCode.None, "Joy Axis 3", SplitAxis.Negative, KeyCode.None)
				},
				inputAxisMappings = new AxisMapping[]{
					new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickHorizontal, "Joy Axis 1", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickVertical, "Joy Axis 2", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.RightThumbstickHorizontal, "Joy Axis 4", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.RightThumbstickVertical, "Joy Axis 5", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.DpadHorizontal, "Joy Axis 6", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.DpadVertical, "Joy Axis 7", SplitAxis.None, true, KeyCode.None, KeyCode.None)
				}
			}
			);
		
		// Its mappings match the previous entry argument for argument, and only the key and the
		// name differ. A change made to one profile is not carried over to the other.
		Profiles.Add("Xbox 360",  new GamepadProfile(){
				name = "Xbox360 Wired",
				inputButtonMappings = new ButtonMapping[]{
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonBottom, KeyCode.JoystickButton0, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonRight, KeyCode.JoystickButton1, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonLeft, KeyCode.JoystickButton2, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonTop, KeyCode.JoystickButton3, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonLeftNear, KeyCode.JoystickButton4, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonRightNear, KeyCode.JoystickButton5, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.Start, KeyCode.JoystickButton7, string.Empty, SplitAxis.None, KeyCode.None),

					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonLeftFar, KeyCode.None, "Joy Axis 3", SplitAxis.Positive, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonRightFar, KeyCode.None, "Joy Axis 3", SplitAxis.Negative, KeyCode.None)
				},
				inputAxisMappings = new AxisMapping[]{
					new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickHorizontal, "Joy Axis 1", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickVertical, "Joy Axis 2", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.RightThumbstickHorizontal, "Joy Axis 4", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.RightThumbstickVertical, "Joy Axis 5", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.DpadHorizontal, "Joy Axis 6", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.DpadVertical, "Joy Axis 7", SplitAxis.None, true, KeyCode.None, KeyCode.None)
				}
			}
			);

		// Differs from the two profiles above in several places. The bottom, right and left face
		// buttons use joystick buttons 1, 2 and 0, and Start uses button 9. Each far shoulder
		// button reads the Positive half of its own axis. The right stick and dpad sit on higher
		// axis numbers.
		Profiles.Add("Wireless Controller", new GamepadProfile(){
				name = "Dualshock 4",
				inputButtonMappings = new ButtonMapping[]{
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonBottom, KeyCode.JoystickButton1, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonRight, KeyCode.JoystickButton2, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonLeft, KeyCode.JoystickButton0, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.FaceButtonTop, KeyCode.JoystickButton3, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonLeftNear, KeyCode.JoystickButton4, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonRightNear, KeyCode.JoystickButton5, string.Empty, SplitAxis.None, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.Start, KeyCode.JoystickButton9, string.Empty, SplitAxis.None, KeyCode.None),

					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonLeftFar, KeyCode.None, "Joy Axis 4", SplitAxis.Positive, KeyCode.None),
					new ButtonMapping(GamepadUtil.GamepadButton.ShoulderButtonRightFar, KeyCode.None, "Joy Axis 5", SplitAxis.Positive, KeyCode.None)
				},
				inputAxisMappings = new AxisMapping[]{
					new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickHorizontal, "Joy Axis 1", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.LeftThumbstickVertical, "Joy Axis 2", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.RightThumbstickHorizontal, "Joy Axis 3", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.RightThumbstickVertical, "Joy Axis 6", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.DpadHorizontal, "Joy Axis 7", SplitAxis.None, false, KeyCode.None, KeyCode.None),
					new AxisMapping(GamepadUtil.GamepadAxis.DpadVertical, "Joy Axis 8", SplitAxis.None, true, KeyCode.None, KeyCode.None)
				}
			}
			);
		

	}

	/// <summary>
	/// Returns the name of the index-th connected joystick, counting only non-empty names, or
	/// NO_JOYSTICK if there is none. For example, if Unity reports an empty name followed by one
	/// controller name, index 0 gives that controller name and index 1 gives NO_JOYSTICK.
	/// </summary>
	public static string GetPlayerJoystick(uint index) {
		string joystickName = NO_JOYSTICK;

		// Read fresh on every call rather than cached, and the raw list is logged each time.
		var joysticks = Input.GetJoystickNames();
		Debug.Log("We found "+ joysticks.Length +" controllers attached.");
		// Logs the unfiltered list, so empty entries appear here at their original positions.
		for (int i = 0; i < joysticks.Length; i++) {
			Debug.Log("Controller " + i + ": " + joysticks[i]);
		}
		// seems unity has a habit of putting in empty space sometimes in place
		// of controller names... 
		List<string> filteredJoysticks = new List<string>();
		// Dropping empty names shifts later entries down, so index counts only named joysticks and
		// not Unity's raw slots.
		for (int i = 0; i < joysticks.Length; i++) {
			// Only null and empty strings are removed; a name made of spaces is kept and counts as
			// a joystick.
			if (!string.IsNullOrEmpty(joysticks[i])) {
				filteredJoysticks.Add(joysticks[i]);
			}
		}
		joysticks = filteredJoysticks.ToArray();

		// Length is an int and index a uint, so both widen to long for the comparison. A very
		// large index therefore fails the test instead of wrapping.
		if (joysticks.Length >  index) {
			joystickName = joysticks[index];
		}

		return joystickName;
		
	}

	/// <summary>
	/// Returns the profile built by the field initializer. The keyboard profiles are not in
	/// Profiles, so callers can reach them only through these properties.
	/// </summary>
	public static GamepadProfile Keyboard{
		get{ return _keyboard;}
	}
	public static GamepadProfile Keyboard2{
		get{ return _keyboard2;}
	}
}
