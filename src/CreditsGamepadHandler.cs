using UnityEngine;

/// <summary>
/// Handles credits-scene input: moving the car up and down, and restarting on a button release.
/// </summary>
public class CreditsGamepadHandler : MonoBehaviour, IGamepadInputListener {
public Credits levelManager;
	private bool collisionFixed;
	private int collisionForceStopMovement;
	
	// -- Adjustable values --
	public float axisMoveFactor = 1.0f;
	public float thumbstickDeadZoneFactor = 0.05f;

	// Use this for initialization
	void Start () 
	{
		if(this.levelManager == null)
		{
			Debug.LogError("LevelManager is null! Bailing out!");
			return;
		}

		GamepadUtil.GamepadButtonEventDelegate buttonDelegate = new GamepadUtil.GamepadButtonEventDelegate(this.onGamepadButtonEvent);
		GamepadUtil.GamepadAxisInputDelegate axisInputDelegate = new GamepadUtil.GamepadAxisInputDelegate(this.onGamepadAxisInput);
		GamepadUtil.registerDelegateForAllGamepadButtonAndAxisInput(buttonDelegate, axisInputDelegate);
	}

	void OnDestroy ()
	{
		GamepadUtil.GamepadButtonEventDelegate buttonDelegate = new GamepadUtil.GamepadButtonEventDelegate(this.onGamepadButtonEvent);
		GamepadUtil.GamepadAxisInputDelegate axisInputDelegate = new GamepadUtil.GamepadAxisInputDelegate(this.onGamepadAxisInput);
		GamepadUtil.unregisterDelegateForAllGamepadButtonAndAxisInput(buttonDelegate, axisInputDelegate);
	}
	
	public void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex)
	{
		// The restart only happens on release, so one press triggers it once.
		if(button == GamepadUtil.GamepadButton.FaceButtonRight
			&& eventType == GamepadUtil.GamepadButtonEventType.JustReleased)
		{
			// Lazy is as lazy does
			GameManager.StartOver();
			GameManager.Transition("Title");

		}
	}
	
	public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex)
	{

		// When we get our first axis input for the gamepad
		if(!this.collisionFixed)
		{
			// On the first axis event, this runs before the null check below. If levelManager is
			// not set, it throws.
			Vector3 carPosition = this.levelManager.car.transform.localPosition;
			
			// Simulate a click at the current car position
			GlobalGamepadHandler.Instance.doCursorClick();

			// Sets the target to where the car already is and stops it, so the simulated click
			// does not move it.
			this.levelManager.moveTarget = carPosition;
			this.levelManager.bMoving = false;
			this.collisionFixed = true;
		}

		if(this.levelManager == null)
		{
			return;
		}


		bool isDpadInput = false;
		
		// Because <0,0> is also the car's position, we want to default to it's current position and sum dpad and trigger vectors together
		Vector3 triggerVector3Movement = this.levelManager.moveTarget;
		
			
		switch(axis)
		{
		case GamepadUtil.GamepadAxis.LeftThumbstickVertical: 
		case GamepadUtil.GamepadAxis.RightThumbstickVertical: 
		case GamepadUtil.GamepadAxis.DpadVertical: 
			if(Mathf.Abs(axisValue) > this.thumbstickDeadZoneFactor)
			{
				isDpadInput = true;
				// Vertical input is inverted. Horizontal axes are ignored in this scene.
				triggerVector3Movement.y += axisValue * this.axisMoveFactor * -1.0f;
			}	
			break;
		}

		
		// Must be d-pad move
		if(isDpadInput)
		{
			Vector3 carPosition = this.levelManager.car.transform.localPosition;
			
			// Only allow vertical movment - x movement must be synced, hard locked
			triggerVector3Movement.x = carPosition.x;
			
			// Keeps the target within axisMoveFactor of the car's current y position.
			triggerVector3Movement.y = Mathf.Clamp(triggerVector3Movement.y, carPosition.y - axisMoveFactor, carPosition.y + axisMoveFactor);

			// Never leave the track! Y bounds: { 110 . . . -330 }
			triggerVector3Movement.y = Mathf.Clamp(triggerVector3Movement.y, -330f, 110f) ;

			
			this.levelManager.moveTarget = triggerVector3Movement;

			// resume movement!
			this.levelManager.bMoving = true;
		}
	}
}
