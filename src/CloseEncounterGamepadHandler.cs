/*
 * Turns gamepad input into aiming and firing calls on a CloseEncounter. Axis callbacks add stick
 * and d-pad values into thisFrameAimingDirection during the frame. LateUpdate then reads that sum,
 * passes it on as a held aim when it is outside the dead zone and the encounter allows input, and
 * resets it to zero. Face and shoulder buttons request a shot.
 */
using UnityEngine;

public class CloseEncounterGamepadHandler : MonoBehaviour, IGamepadInputListener 
{
	public CloseEncounter encounterManager;

	// -- Adjustable values --
	public float axisMoveFactor = 1.0f;
	public float thumbstickDeadZoneFactor = 0.05f;

	// -- Aiming data -- 
	private Vector2 thisFrameAimingDirection = Vector2.zero;

	void Start ()
	{
		GamepadUtil.GamepadButtonEventDelegate buttonDelegate = new GamepadUtil.GamepadButtonEventDelegate(this.onGamepadButtonEvent);
		GamepadUtil.GamepadAxisInputDelegate axisInputDelegate = new GamepadUtil.GamepadAxisInputDelegate(this.onGamepadAxisInput);
		GamepadUtil.registerDelegateForAllGamepadButtonAndAxisInput(buttonDelegate, axisInputDelegate);

		// Pretend that the user is heading towards the right
		encounterManager.OnAimInDirection(new Vector2(-1.0f, 0.0f), true);
	}

	void OnDestroy ()
	{
		GamepadUtil.GamepadButtonEventDelegate buttonDelegate = new GamepadUtil.GamepadButtonEventDelegate(this.onGamepadButtonEvent);
		GamepadUtil.GamepadAxisInputDelegate axisInputDelegate = new GamepadUtil.GamepadAxisInputDelegate(this.onGamepadAxisInput);
		GamepadUtil.unregisterDelegateForAllGamepadButtonAndAxisInput(buttonDelegate, axisInputDelegate);
	}

	/// <summary>
	/// Unity runs LateUpdate after every Update in the frame, so axis values that a dispatcher such
	/// as OuyaGamepadHandler sends from its Update are already summed here.
	/// </summary>
	void LateUpdate ()
	{
		sanityCheckExistence();
		if(!this.isAimingStickInDeadzoneThisFrame())
		{
			if(CloseEncounter.CanShoot && encounterManager.canUpdateInput())
			{
				this.onHeldAimInDirection(this.thisFrameAimingDirection);
			}

		}
		// Cleared even when nothing was sent on, so input never carries over into the next frame's
		// sum.
		this.thisFrameAimingDirection = Vector2.zero;
	}
	
	private void sanityCheckExistence()
	{
		if(this.encounterManager == null)
		{
			Object.Destroy(this.gameObject);
			return;
		}
	}

	private bool isAimingStickInDeadzoneThisFrame()
	{
		return this.isDirectionInDeadZone(this.thisFrameAimingDirection);
	}
	/// <summary>
	/// True only when both components are below the threshold: with 0.05, (0.03, 0.04) is in the
	/// dead zone but (0.06, 0) is not.
	/// </summary>
	private bool isDirectionInDeadZone(Vector2 direction)
	{
		return Mathf.Abs(direction.x) < this.thumbstickDeadZoneFactor && Mathf.Abs(direction.y) < this.thumbstickDeadZoneFactor;
	}
	
	private void onHeldAimInDirection(Vector2 aimingDirection)
	{
		if ( !CloseEncounter.CanShoot || !encounterManager.canUpdateInput() )
			return;
		// *** TEMPORARY FORCE TO THE RIGHT
		Vector2 aimRightDirection = aimingDirection;
		// Only the stick's y value survives, so an input of (0.8, -0.3) is sent as (-1, -0.3).
		aimRightDirection.x = -1;
		encounterManager.OnAimInDirection( aimRightDirection, true );
	}

	private void fireInHeldDirection()
	{
		if ( !CloseEncounter.CanShoot || !encounterManager.canUpdateInput() )
			return;
		encounterManager.OnShotReady();
	}
	
	// -- IGamepadInputListener impl start --
	public void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex)
	{
		this.sanityCheckExistence();

		// eventType is not checked, so both the press and the release of one of these buttons
		// reach fireInHeldDirection.
		switch(button)
		{
			
			// --  Fire --
			case GamepadUtil.GamepadButton.FaceButtonTop: 
			case GamepadUtil.GamepadButton.FaceButtonRight: 
			case GamepadUtil.GamepadButton.FaceButtonBottom: 
			case GamepadUtil.GamepadButton.FaceButtonLeft:
			case GamepadUtil.GamepadButton.ShoulderButtonLeftNear:
			case GamepadUtil.GamepadButton.ShoulderButtonRightNear:
			case GamepadUtil.GamepadButton.ShoulderButtonLeftFar:
			case GamepadUtil.GamepadButton.ShoulderButtonRightFar:
				this.fireInHeldDirection();
				break;
			default:
				break;
		}
	}
	
	public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex)
	{
		this.sanityCheckExistence();

		switch(axis)
		{
		// Thumbsticks and d-pad = AIMING
		case GamepadUtil.GamepadAxis.LeftThumbstickHorizontal: 
		case GamepadUtil.GamepadAxis.RightThumbstickHorizontal: 
		case GamepadUtil.GamepadAxis.DpadHorizontal: 
			// Both sticks and the d-pad add into the same sum, so a left stick value of 0.6 plus a
			// d-pad value of 1.0 gives x = 1.6.
			this.thisFrameAimingDirection.x += axisValue;
			break;
		case GamepadUtil.GamepadAxis.LeftThumbstickVertical: 
		case GamepadUtil.GamepadAxis.RightThumbstickVertical: 
		case GamepadUtil.GamepadAxis.DpadVertical: 
			// Vertical values are negated before summing, so an axis value of 1.0 subtracts 1.0
			// from y.
			this.thisFrameAimingDirection.y += axisValue * -1.0f;
			break;

		default:
			break;
		}

	}
	// -- IGamepadInputListener impl end --
}
