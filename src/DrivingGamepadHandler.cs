/*
 * Turns gamepad stick and d-pad movement into a steering target for the player's car on driving
 * levels. Start registers both callbacks with GamepadUtil and OnDestroy removes them. The car
 * component is looked up through the level manager on first use and then cached. Each axis event
 * past the dead zone nudges the car's MoveTarget. The target is then kept within one
 * axisMoveFactor of the car's local position and inside fixed road bounds.
 */
using UnityEngine;

public class DrivingGamepadHandler : MonoBehaviour, IGamepadInputListener {
	public LevelManager levelManager;
	private PlayerCar _playerCar;
	public float axisMoveFactor = 1f;
	public float fireSpeedFactor = 1f;
	public float thumbstickDeadZoneFactor = 0.05f;

	public PlayerCar playerCar {
		get {
			// The lookup is retried on every access until it succeeds, so a missing levelManager
			// just yields null.
			if (_playerCar == null && levelManager != null) {
				_playerCar = levelManager._PlayerCar.GetComponent<PlayerCar>();
			}
			return _playerCar;
		}
	}

	void Start () {
		// Returning here skips registration, so this handler never receives any input.
		if ((levelManager == null)) {
			Debug.LogError ("LevelManager is null! Bailing out!");
			return;
		}

		GamepadUtil.registerDelegateForAllGamepadButtonAndAxisInput (
			onGamepadButtonEvent, onGamepadAxisInput);
	}
		
	void OnDestroy() {
		GamepadUtil.unregisterDelegateForAllGamepadButtonAndAxisInput (
			onGamepadButtonEvent, onGamepadAxisInput);
	}

	/// <summary>
	/// Buttons have no effect on driving; only the level check runs.
	/// </summary>
	public void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex) {
		if (!GamepadUtil.isDrivingLevel (levelManager)) {
			return;
		}
	}

	public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex) {
		if (playerCar == null) {
			return;
		}
		if (!GamepadUtil.isDrivingLevel (levelManager)) {
			return;
		}
		bool isValidAxisForMove = false;
		// Starting from the current target makes successive axis events accumulate.
		Vector3 tempVector = playerCar.MoveTarget;
		switch (axis) {
		case GamepadUtil.GamepadAxis.LeftThumbstickHorizontal:
		case GamepadUtil.GamepadAxis.RightThumbstickHorizontal:
		case GamepadUtil.GamepadAxis.DpadHorizontal:
			// Values inside the dead zone leave the target unchanged; with the default 0.05, an
			// axis value of 0.03 is ignored.
			if (Mathf.Abs(axisValue) > thumbstickDeadZoneFactor) {
				isValidAxisForMove = true;
				tempVector.x += axisValue * axisMoveFactor;
			}
			break;
		case GamepadUtil.GamepadAxis.LeftThumbstickVertical:
		case GamepadUtil.GamepadAxis.RightThumbstickVertical:
		case GamepadUtil.GamepadAxis.DpadVertical:
			if (Mathf.Abs(axisValue) > thumbstickDeadZoneFactor) {
				isValidAxisForMove = true;
				tempVector.y += axisValue * axisMoveFactor * -1; // invert Y!
			}
			break;
		}

		if (isValidAxisForMove) {
			Vector3 localPosition = playerCar.GetLocalPosition();
			
			// For example, with the car at x = 100, a factor of 1 and a target of 101.8, the
			// target is clamped to 101.
			tempVector.x = Mathf.Clamp (tempVector.x, localPosition.x - axisMoveFactor, localPosition.x + axisMoveFactor);
			tempVector.y = Mathf.Clamp (tempVector.y, localPosition.y - axisMoveFactor, localPosition.y + axisMoveFactor);
	
			//we need this so we don't hit the edges of the road!
			tempVector.x = Mathf.Clamp(tempVector.x, -86f, 1300f);
			tempVector.y = Mathf.Clamp(tempVector.y, -280f, 200f);
			playerCar.MoveTarget = tempVector;
		}
	}


}
