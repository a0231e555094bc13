using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A master list of Enums that are used to identify specific gamepad buttons and axes.
/// They are mostly byproducts of multiple gamepad handlers being assembled and a lack 
/// of an interface that requires standard enums between them.
/// </summary>
public class GamepadUtil {

	/*!
	 * Adds all IGamepadInputDispatcher derived classes to a list, without instantiating those classes.
	 * @return	A copy of the master list of IGamepadInputDispatchers. 
	 */
	public static List<IGamepadInputDispatcher> getAllGamepadInputDispatchers() {
		// A new list is built on each call, but it holds the shared ControllerProfiles instance,
		// so listeners added through it are kept.
		List<IGamepadInputDispatcher> GamepadInputList = new List<IGamepadInputDispatcher>();

		GamepadInputList.Add(ControllerProfiles.getInstance());	// for new universal GamepadInputHandler

		return GamepadInputList;
	}

	/*!
	 * Adds a gamepad button event delegate to the cached list of all GamepadInputDispatchers.
	 * @param buttonDelegate	The method in a GamepadInputListener that will be called.
	 */
	public static void registerDelegateForAllGamepadButtonEvents(GamepadButtonEventDelegate buttonDelegate) {
		List<IGamepadInputDispatcher> GamepadInputList = getAllGamepadInputDispatchers();
		foreach (IGamepadInputDispatcher GamepadInput in GamepadInputList) {
			GamepadInput.addGamepadButtonListener(buttonDelegate);
		}
	}

	/*!
	 * Adds a gamepad axis input event delegate to the cached list of all GamepadInputDispatchers.
	 * @param axisDelegate	The method in a GamepadInputListener that will be called.
	 */
	public static void registerDelegateForAllGamepadAxisInput(GamepadAxisInputDelegate axisDelegate) {
		List<IGamepadInputDispatcher> GamepadInputList = getAllGamepadInputDispatchers();
		foreach (IGamepadInputDispatcher GamepadInput in GamepadInputList) {
			GamepadInput.addGamepadAxisListener(axisDelegate);
		}
	}

	/*!
	 * Adds a gamepad button event delegate and a gamepad axis input event delegate to the cached list of all GamepadInputDispatchers.
	 * @param buttonDelegate	The method in a GamepadInputListener that will be called.
	 * @param axisDelegate	The method in a GamepadInputListener that will be called.
	 */
	public static void registerDelegateForAllGamepadButtonAndAxisInput(GamepadButtonEventDelegate buttonDelegate, GamepadAxisInputDelegate axisDelegate) {
		// Both delegates are added to each dispatcher together; pair this with the unregister
		// method below and pass the same delegate instances.
		List<IGamepadInputDispatcher> GamepadInputList = getAllGamepadInputDispatchers();
		foreach (IGamepadInputDispatcher GamepadInput in GamepadInputList) {
			GamepadInput.addGamepadButtonListener(buttonDelegate);
			GamepadInput.addGamepadAxisListener(axisDelegate);
		}
	}

	/*!
	 * Removes a gamepad button event delegate and a gamepad axis input event delegate to the cached list of all GamepadInputDispatchers.
	 * @param buttonDelegate	The method in a GamepadInputListener that will be removed.
	 * @param axisDelegate	The method in a GamepadInputListener that will be removed.
	 */
	public static void unregisterDelegateForAllGamepadButtonAndAxisInput(GamepadButtonEventDelegate buttonDelegate, GamepadAxisInputDelegate axisDelegate) {
		// Removal matches delegates by target and method, so passing a new lambda leaves the
		// original listener subscribed.
		List<IGamepadInputDispatcher> GamepadInputList = getAllGamepadInputDispatchers();
		foreach (IGamepadInputDispatcher GamepadInput in GamepadInputList) {
			GamepadInput.removeGamepadButtonListener(buttonDelegate);
			GamepadInput.removeGamepadAxisListener(axisDelegate);
		}
	}

	/*!
	 * This function determines if we are in a driving level or not.
	 */
	public static bool isDrivingLevel(LevelManager levelMgr) {
		// Returns true for the four listed combat types, or when the current combat template is a
		// chase. The template is checked for null first, so having no template only means the
		// level's own type decides.
		return (levelMgr.CombatType == LevelManager.CombatTypeOverride.Combat_Chase 
			 || levelMgr.CombatType == LevelManager.CombatTypeOverride.Combat_BossDeer
			 || levelMgr.CombatType == LevelManager.CombatTypeOverride.Combat_HitAndRun
			 || levelMgr.CombatType == LevelManager.CombatTypeOverride.Combat_BanditBus
			 || (Stats.CurrentCombatTemplate != null && Stats.CurrentCombatTemplate.CombatType == LevelManager.CombatTypeOverride.Combat_Chase));
	}

	/*!
	 * This function shuffles an IList T randomly
	 */
	public static IList<T> Shuffle<T>(IList<T> list) {
		// In-place Fisher–Yates shuffle: each slot n swaps with a random index in 0..n.
		// Random.Range's int overload excludes its upper bound, hence n + 1. Lists with 0 or 1
		// items are returned unchanged.
		int n = list.Count;
		while (n > 1) {
			n--;
			int k = UnityEngine.Random.Range(0, n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
		// Returns the same list it was given, not a copy.
		return list;
	}

	/*!
	 *	An enum that is used to identify an axis on a gamepad.
	 */
	public enum GamepadAxis {
		/// <summary>
		/// Unrecognized is the first value, so it is the default of this enum.
		/// </summary>
		Unrecognized,
		LeftThumbstickHorizontal,
		LeftThumbstickVertical,
		RightThumbstickHorizontal,
		RightThumbstickVertical,
		DpadHorizontal,
		DpadVertical,
		ShoulderAnalogTriggerLeft,
		ShoulderAnalogTriggerRight,
		/// <summary>
		/// No axis: a cheat-code step that waits on a button.
		/// </summary>
		None
	};

	/*!
	 *	An enum that is used to identify a button on a gamepad.
	 */
	public enum GamepadButton {
		/// <summary>
		/// Unrecognized is the first value, so it is the default of this enum.
		/// </summary>
		Unrecognized,
		DpadUp,
		DpadRight,
		DpadDown,
		DpadLeft,
		FaceButtonTop,
		FaceButtonRight,
		FaceButtonBottom,
		FaceButtonLeft,
		ShoulderButtonLeftNear,
		ShoulderButtonRightNear,
		ShoulderButtonLeftFar,
		ShoulderButtonRightFar,
		LeftThumbstickAsButton,
		RightThumbstickAsButton,
		Start,
		Select,
		DpadPressedAsButton,
		/// <summary>
		/// No button: a cheat-code step that waits on an axis.
		/// </summary>
		None
	};

	/**
	 * The type of event when a button is pressed, usually JustPressed or JustReleased.
	 */
	public enum GamepadButtonEventType {
		NoInput,
		JustPressed,
		JustReleased
	};

	/**
     * Called when gamepad button input is active.
	 */
	public delegate void GamepadButtonEventDelegate( GamepadButton button, GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex );

	/**
	 * Called when gamepad axis input is active.
	 */
	public delegate void GamepadAxisInputDelegate( GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex );

}
