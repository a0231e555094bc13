/*
 * Lets a gamepad scroll a PointOfInterest's scroll list and blocks the global gamepad cursor while
 * its scroll warning is active. Delegates are registered with GamepadUtil in Start and removed in
 * OnDestroy; axis input past a dead zone is scaled and passed to ScrollWheel, with accepted axes
 * chosen by stick mode.
 */
using UnityEngine;

public class PointOfInterestGamepadHandler : MonoBehaviour, IGamepadInputListener {

	public PointOfInterest manager;
	
	/// <summary>
	/// Lets Update add or remove the blocking object only once per change in the warning's
	/// visibility.
	/// </summary>
	bool _blockingGlobalCursor = false;	
	float thumbstickDeadZoneFactor = 0.25f;
	float scrollFactor = -0.001f; //use in onGamepadAxisInput to scroll the inner list

	void Start(){
		GamepadUtil.registerDelegateForAllGamepadButtonAndAxisInput(onGamepadButtonEvent, onGamepadAxisInput);
	}

	void OnDestroy(){
		GamepadUtil.unregisterDelegateForAllGamepadButtonAndAxisInput(onGamepadButtonEvent, onGamepadAxisInput);
	}

	void Update() {
		if(!_blockingGlobalCursor && manager.scrollWarning.activeInHierarchy){
			GlobalGamepadHandler.addBlockingGameObject(this.gameObject);
			_blockingGlobalCursor = true;
		}else if(_blockingGlobalCursor && !manager.scrollWarning.activeInHierarchy){	
			GlobalGamepadHandler.removeBlockingGameObject(this.gameObject);
			_blockingGlobalCursor = false;
		}
	}

	public void onGamepadButtonEvent( GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex ) {

	}
	
	public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex){
		// Destroying the GameObject leads to OnDestroy, which unregisters these delegates.
		if(manager == null){
			Destroy(this.gameObject);
			return;
		}
		// Values under 0.25 in magnitude are ignored; 0.8 becomes 0.8 × -0.001 = -0.0008,
		// reversing the axis sign.
		if(Mathf.Abs(axisValue) < thumbstickDeadZoneFactor){
			return;
		}
		// Scroll the inner list
		if(gamepadIndex == 0 && Stats.StickMode == 0 || gamepadIndex == 1 && Stats.StickMode2 == 0){
			if (axis == GamepadUtil.GamepadAxis.RightThumbstickVertical || axis == GamepadUtil.GamepadAxis.DpadVertical) {
				manager.scrollList.ScrollWheel(axisValue * scrollFactor);
			}
		}else if(gamepadIndex == 0 && Stats.StickMode == 1 || gamepadIndex == 1 && Stats.StickMode2 == 1){
			if (axis == GamepadUtil.GamepadAxis.LeftThumbstickVertical || axis == GamepadUtil.GamepadAxis.RightThumbstickVertical || axis == GamepadUtil.GamepadAxis.DpadVertical) {
				manager.scrollList.ScrollWheel(axisValue * scrollFactor);
			}
		}
		else if (gamepadIndex == 0 && Stats.StickMode == 2|| gamepadIndex == 1 && Stats.StickMode2 == 2){
			if (axis == GamepadUtil.GamepadAxis.RightThumbstickVertical || axis == GamepadUtil.GamepadAxis.DpadVertical) {
				manager.scrollList.ScrollWheel(axisValue * scrollFactor);
			}
		}
		else if(gamepadIndex == 0 && Stats.StickMode == 3){
			if (axis == GamepadUtil.GamepadAxis.LeftThumbstickVertical || axis == GamepadUtil.GamepadAxis.DpadVertical) {
				manager.scrollList.ScrollWheel(axisValue * scrollFactor);
			}
		}
		else if(gamepadIndex == 1 && Stats.StickMode == 3){
			if (axis == GamepadUtil.GamepadAxis.RightThumbstickVertical || axis == GamepadUtil.GamepadAxis.DpadVertical) {
				manager.scrollList.ScrollWheel(axisValue * scrollFactor);
			}
		}
	}
}
