using UnityEngine;

/// <summary>
/// Handles aiming, firing on release, and grid movement in the combat scene.
/// </summary>
public class CombatGamepadHandler : MonoBehaviour, IGamepadInputListener 
{
	public LevelManager levelManager;
	private Player _player;
	
	// -- Adjustable values --
	public float axisMoveFactor = 1.0f;
	public float fireSpeedFactor = 1.0f;
	public float thumbstickDeadZoneFactor = 0.05f;
	public float aimAccumulationPerSecond = 0.5f;
	
	// -- Aiming data -- 
	private Vector2 accumulatedAimingDirection = Vector2.zero;
	private Vector2 lastFrameAimingDirection = Vector2.zero;
	private Vector2 thisFrameAimingDirection = Vector2.zero;
	
	#region Accessors
	/// <summary>
	/// Gets the player from the level manager the first time it is needed, and keeps it. It returns
	/// null while either one is missing.
	/// </summary>
	public Player player
	{
		get
		{
			if(this._player == null && this.levelManager != null)
			{
				_player = this.levelManager.PlayerInst as Player;
			}
			return _player;
		}
	}
	#endregion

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
	
	void LateUpdate ()
	{
		// Gamepad input is handled elsewhere during driving levels.
		if(GamepadUtil.isDrivingLevel(this.levelManager)) return;

		// The time to do something besides fire...
		// First, check if the user stopped aiming
		if(this.wasAimingStickJustReleased())
		{
			this.onAimingReleased();
		} // or, if the user is just aiming ...
		else if(!this.isAimingStickInDeadzoneThisFrame())
		{
			if(LevelManager.CanShoot)
			{
				this.onHeldAimInDirection(this.thisFrameAimingDirection);
			}

		}
		
		// The current frame becomes the last frame before it is cleared, so release and flip
		// checks can compare the two.
		this.lastFrameAimingDirection = this.thisFrameAimingDirection;
		this.thisFrameAimingDirection = Vector2.zero;
	}

	private bool wasAimingStickJustReleased()
	{
		// Remember a direction change for [ 0.0f / 1.0f ]-range order is also a release!
		// E.G. - 1.0f -> -1.0f or -1.0f -> 1.0f (ignore the zero state)
		if(didAimingStickJustFlipOnBothAxes())
		{
			return true;
		}
		// From user moves the stick back to the center...
		if(this.isAimingStickInDeadzoneThisFrame() && !this.wasAimingStickInDeadzoneLastFrame())
		{
			return true;
		}
		return false;
	}

	private bool didAimingStickJustFlipOnBothAxes()
	{
		return this.didAimingStickJustFlipOnXAxis() && this.didAimingStickJustFlipOnYAxis();
	}
	private bool didAimingStickJustFlipOnXAxis()
	{
		return (this.lastFrameAimingDirection.x > 0.0f && this.thisFrameAimingDirection.x < 0.0f) ||
				(this.lastFrameAimingDirection.x < 0.0f && this.thisFrameAimingDirection.x > 0.0f);
	}
	private bool didAimingStickJustFlipOnYAxis()
	{
		return (this.lastFrameAimingDirection.y > 0.0f && this.thisFrameAimingDirection.y < 0.0f) ||
				(this.lastFrameAimingDirection.y < 0.0f && this.thisFrameAimingDirection.y > 0.0f);
	}
	private bool wasAimingStickInDeadzoneLastFrame()
	{
		return this.isDirectionInDeadZone(this.lastFrameAimingDirection);
	}
	private bool isAimingStickInDeadzoneThisFrame()
	{
		return this.isDirectionInDeadZone(this.thisFrameAimingDirection);
	}
	private bool isDirectionInDeadZone(Vector2 direction)
	{
		return Mathf.Abs(direction.x) < this.thumbstickDeadZoneFactor && Mathf.Abs(direction.y) < this.thumbstickDeadZoneFactor;
	}
	
	private void onHeldAimInDirection(Vector2 aimingDirection)
	{
		this.player.bAiming = true;

		// Aiming accumulates to the current direction - aimAccumulationPerSecond accounts for this
		this.accumulatedAimingDirection = Vector2.Lerp(this.accumulatedAimingDirection, this.thisFrameAimingDirection, this.aimAccumulationPerSecond * Time.deltaTime);
		Vector2 normalizedX = this.accumulatedAimingDirection;
		normalizedX.Normalize();
		this.showDots();
		this.updateDots(normalizedX);
		this.player.UpdateFacing(normalizedX);
	}
	
	private void onAimingReleased()
	{
		this.fireInHeldDirection();
		this.player.bAiming = false;
		this.hideDots();

		// Reset aiming values
		this.accumulatedAimingDirection = Vector2.zero;
	}
	
	private void fireInHeldDirection()
	{
		// Orientation
		Vector2 normalized = this.accumulatedAimingDirection;
		// Normalizing a zero vector leaves it at zero, which is what the check below relies on.
		normalized.Normalize();
		normalized *= this.fireSpeedFactor;

		// if normalized is <0,0>, then the user hasn't fired...
		if(normalized.x == 0.0f && normalized.y == 0.0f)
		{
			return;
		}
		
		this.player.FireProjectile(normalized);
	}
	
	private void showDots()
	{
		this.player.dots.SetActive(true);
	}
	
	private void hideDots()
	{
		this.player.dots.SetActive(false);
	}
	
	private void updateDots(Vector2 direction)
	{
		this.player.UpdateDots(direction);
	}
	
	// -- IGamepadInputListener impl start --
	public void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex)
	{
		if(this.player == null) return;
		// This is taken care of on a global key-listening level
		if(GamepadUtil.isDrivingLevel(this.levelManager)) return;

		if(button == GamepadUtil.GamepadButton.ShoulderButtonLeftNear) // down
		{
			// The shoulder buttons adjust the aim rate at runtime, by 0.005 per event. Both press
			// and release count, so one tap changes the rate by 0.01.
			aimAccumulationPerSecond -= 0.005f;
			print("Checkpoint 4200: " + aimAccumulationPerSecond);
		}
		else if(button == GamepadUtil.GamepadButton.ShoulderButtonRightNear) // up
		{
			aimAccumulationPerSecond += 0.005f;
			print("Checkpoint 4210: " + aimAccumulationPerSecond);
		}
		
	}
	
	public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex)
	{
		if(this.player == null) return;
		// This is taken care of on a global key-listening level
		if(GamepadUtil.isDrivingLevel(this.levelManager)) return;
			

		// Separate movement for the player when in "grid mode"...
		bool isDpadInput = false;
		// Movement starts from the current target, and each axis event adds its own offset to it.
		Vector3 triggerVector3Movement = player.MoveTarget;

		if( player.controlMode == Player.ControlMode.Control_Full )
		{

			switch(axis)
			{
			// Right thumbstick = AIMING
			case GamepadUtil.GamepadAxis.RightThumbstickHorizontal: 
				this.thisFrameAimingDirection.x += axisValue;
				break;
			case GamepadUtil.GamepadAxis.RightThumbstickVertical:
				this.thisFrameAimingDirection.y += axisValue * -1.0f;
				break;
				
				
			// non-aiming input -- Left thumbstick = POINT movement. Also override D-Pad under same circumstance, since only one can be active simultaneously
			case GamepadUtil.GamepadAxis.LeftThumbstickHorizontal: 
			case GamepadUtil.GamepadAxis.DpadHorizontal: 
				// Values at or below the dead zone are ignored. Because of this, the d-pad's 0
				// events for a released direction do not move the target.
				if(Mathf.Abs(axisValue) > this.thumbstickDeadZoneFactor)
				{
					isDpadInput = true;
					triggerVector3Movement.x += axisValue * this.axisMoveFactor;
				}
				break;
			case GamepadUtil.GamepadAxis.LeftThumbstickVertical: 
			case GamepadUtil.GamepadAxis.DpadVertical: 
				if(Mathf.Abs(axisValue) > this.thumbstickDeadZoneFactor)
				{
					isDpadInput = true;
					triggerVector3Movement.y += axisValue * this.axisMoveFactor * -1.0f;
				}	
				break;
			}
		}
		else // Fallback: Only follow aiming for the player
		{
			switch(axis)
			{
				// Thumbsticks = AIMING
			case GamepadUtil.GamepadAxis.LeftThumbstickHorizontal: 
			case GamepadUtil.GamepadAxis.RightThumbstickHorizontal: 
				this.thisFrameAimingDirection.x += axisValue;
			
				break;
			case GamepadUtil.GamepadAxis.LeftThumbstickVertical: 
			case GamepadUtil.GamepadAxis.RightThumbstickVertical: 
				this.thisFrameAimingDirection.y += axisValue * -1.0f;
			
				break;
			}
		}

		if(isDpadInput)
		{
			if(player.bAiming)
			{
				// While the player is aiming, any movement input sets the target to the player's
				// current position instead of moving it.
				player.MoveTarget = player.GetLocalPosition();
			}
			else
			{
				// If the player is doing direct manipulation, keep the target within one step of the current position
				Vector3 playerCurrentPosition = player.GetLocalPosition();
				// Keeps the target within axisMoveFactor of the player's current position on each
				// axis, so holding a direction cannot push it further ahead.
				triggerVector3Movement.x = Mathf.Clamp(triggerVector3Movement.x, playerCurrentPosition.x - axisMoveFactor, playerCurrentPosition.x + axisMoveFactor);
				triggerVector3Movement.y = Mathf.Clamp(triggerVector3Movement.y, playerCurrentPosition.y - axisMoveFactor, playerCurrentPosition.y + axisMoveFactor);
				
				player.MoveTarget = triggerVector3Movement;
			}
		}
	}
	// -- IGamepadInputListener impl end --
}
