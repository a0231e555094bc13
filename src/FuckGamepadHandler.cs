/*
 * Runs a left/right mini-game from gamepad and mouse, and manages its pause and game-over menus.
 * setGameplayPaused swaps which buttons are visible, between the left/right controls and the
 * retry/quit/continue menu. It also sets Time.timeScale and registers this object as blocking menu
 * input only while play runs. So _isBlockingMenuInput also acts as the "playing" flag that gates
 * move input. Update checks each frame for a loss or a win and repeats the held-button weight.
 * Once the game is over, unpausing is refused.
 */
using UnityEngine;

/// <summary>
/// Mini-game input: buttons and sticks press left or right, Start toggles the pause menu, and a
/// mouse click while paused closes it.
/// </summary>
public class FuckGamepadHandler : MonoBehaviour, IGamepadInputListener {
	public FuckStats fuckStats;
	public CarControls carControls;
	public GameObject quitButton;
	public GameObject continueButton;
	public GameObject pauseButton;
	private bool _isBlockingMenuInput = false;
	private bool _isGameplayPaused = false;
	private bool _isGameOver = false;
	/// <summary>
	/// Sum of the directions of held buttons; Update repeats it every frame while it is non-zero,
	/// and any release resets it to zero.
	/// </summary>
	private float persistentWeight;

	public float axisMoveFactor = 1f;
	public float fireSpeedFactor = 1f;
	public float thumbstickDeadZoneFactor = 0.05f;

	public LeftFuckButton left;
	public RightFuckButton right;

	private bool suppressPausingButtonInputForOneFrame;


	void Start () {	
		GamepadUtil.registerDelegateForAllGamepadButtonAndAxisInput(
			onGamepadButtonEvent, onGamepadAxisInput);
		// Starting unpaused shows the left/right controls and begins blocking menu input.
		setGameplayPaused (false);
	}

	void OnDestroy() {
		GamepadUtil.unregisterDelegateForAllGamepadButtonAndAxisInput (
			onGamepadButtonEvent, onGamepadAxisInput);
	}


	private void startBlockingMenuInput() {
		_isBlockingMenuInput = true;
		GlobalGamepadHandler.addBlockingGameObject(this.gameObject);
	}

	private void stopBlockingMenuInput() {
		_isBlockingMenuInput = false;
		GlobalGamepadHandler.removeBlockingGameObject(this.gameObject);
	}

	private void toggleGameplayPaused() {
		setGameplayPaused (!_isGameplayPaused);
	}

	private void forceMenuButtonsOnLoss() {
		this.left.gameObject.SetActive(false);
		this.right.gameObject.SetActive(false);
		// On a loss, quit and continue visibility are left unchanged; only the cursor is moved,
		// onto retry.
		GlobalGamepadHandler.forceCursorOntoWidget (fuckStats.retryButton.GetComponentInChildren<AutoSpriteControlBase> ());
	}

	private void setGameplayPaused(bool shouldPause) {
		if (_isGameOver && shouldPause == false) {
			//ignore it if the game is over; a finished game stays paused
			shouldPause = true;
		}
		if (shouldPause == true) {
			fuckStats.retryButton.SetActive (true);
			quitButton.SetActive (true);
			if (_isGameOver) {
				continueButton.SetActive (false);
				GlobalGamepadHandler.forceCursorOntoWidget (
					quitButton.GetComponentInChildren<AutoSpriteControlBase>());
			} else {
				continueButton.SetActive (true);
				GlobalGamepadHandler.forceCursorOntoWidget (continueButton.GetComponentInChildren<AutoSpriteControlBase>());
			}
			// Update still runs at time scale zero, which is why the mouse click check below works
			// while paused.
			Time.timeScale = 0;
			stopBlockingMenuInput ();
			this.left.gameObject.SetActive(false);
			this.right.gameObject.SetActive(false);
		} else {
			this.left.gameObject.SetActive(true);
			this.right.gameObject.SetActive(true);
			fuckStats.retryButton.SetActive (false);
			quitButton.SetActive (false);
			continueButton.SetActive (false);
			Time.timeScale = 1;
			startBlockingMenuInput ();
		}
		_isGameplayPaused = shouldPause;
	}

	void Update() {

		// A loss counts only while play is running; stopBlockingMenuInput makes this branch fire
		// once, not every frame.
		if (isMenuInputBlocked () && fuckStats.deadCounter >= 6) {
			_isGameOver = true;
			stopBlockingMenuInput();
			forceMenuButtonsOnLoss ();
		} else if (fuckStats.winText.activeSelf == true) {
			_isGameOver = true;
			// The win text stays active, so this guard keeps the pause from being reapplied every
			// frame.
			if (_isGameplayPaused == false) {
				setGameplayPaused(true);
			}
		}

		if (persistentWeight != 0) {
			onMoveInput (persistentWeight);
		}

		// Clicking anywhere while paused toggles pause, including clicks on the menu buttons.
		if (Input.GetMouseButtonDown (0) && _isGameplayPaused) {
			toggleGameplayPaused();
		}
	}

	private bool isMenuInputBlocked() {
		return _isBlockingMenuInput;
	}
	

	public void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex) {
		// Outside play, only Start gets past this gate, and below, Start is then ignored once the
		// game is over.
		if (isMenuInputBlocked () == false && button != GamepadUtil.GamepadButton.Start) {
			return;
		}

		if (suppressPausingButtonInputForOneFrame) {
			//this is to consume the corresponding button up event after the pause while playing button up event!
			suppressPausingButtonInputForOneFrame = false;
			return;
		}

		switch (button) {
		case GamepadUtil.GamepadButton.DpadLeft:
		case GamepadUtil.GamepadButton.FaceButtonBottom:
		case GamepadUtil.GamepadButton.ShoulderButtonLeftNear:
		case GamepadUtil.GamepadButton.ShoulderButtonLeftFar:
			if (eventType == GamepadUtil.GamepadButtonEventType.JustPressed) {
				startPersistantMoveInput(-1);
			} else if (eventType == GamepadUtil.GamepadButtonEventType.JustReleased) {
				endPersistantMoveInput();
			}
			break;
		case GamepadUtil.GamepadButton.DpadRight:
		case GamepadUtil.GamepadButton.FaceButtonRight:
		case GamepadUtil.GamepadButton.ShoulderButtonRightNear:
		case GamepadUtil.GamepadButton.ShoulderButtonRightFar:
			if (eventType == GamepadUtil.GamepadButtonEventType.JustPressed) {
				startPersistantMoveInput(1);
			} else if (eventType == GamepadUtil.GamepadButtonEventType.JustReleased) {
				endPersistantMoveInput();
			}
			break;
		case GamepadUtil.GamepadButton.Start:
			if (_isGameOver == false && eventType == GamepadUtil.GamepadButtonEventType.JustPressed) {
				onPauseButtonPressedDuringGameplay();
			}
			break;
		}

	}

	public void startPersistantMoveInput(float dirX) {
		// Directions add up, so holding left and right gives 0 and no movement, while two left
		// buttons give -2, still left, since only the sign is used.
		persistentWeight += dirX;
	}

	public void endPersistantMoveInput() {
		persistentWeight = 0;
	}


	public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex) {
		if (isMenuInputBlocked () == false) {
			return;
		}
		// A value exactly equal to the threshold still counts as movement.
		if (Mathf.Abs(axisValue) < thumbstickDeadZoneFactor) {
			return;
		}
		switch (axis) {
		case GamepadUtil.GamepadAxis.LeftThumbstickHorizontal:
		case GamepadUtil.GamepadAxis.RightThumbstickHorizontal:
		case GamepadUtil.GamepadAxis.DpadHorizontal:
			onMoveInput(axisValue);
			break;
		}
	}

	private void onMoveInput(float horizontalImpulse) {
		// Only the sign matters; zero would count as right, but Update never passes zero.
		if (horizontalImpulse < 0) {
			carControls.PressLeft();
		} else {
			carControls.PressRight();
		}
	}

	public void onPauseButtonPressedDuringGameplay() {
		toggleGameplayPaused ();
	}

	public void onContinueButtonClicked() {
		// Clicks while already playing are ignored.
		if(_isGameplayPaused == false) {
			return;
		}

		setGameplayPaused (false);
		// This swallows the next button event that passes the gate, whatever the button.
		suppressPausingButtonInputForOneFrame = true;
	}
}
