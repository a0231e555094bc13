/*
 * Drives a single persistent on-screen cursor for gamepad and keyboard UI navigation, snapping it
 * onto registered controls instead of moving it freely. Start registers onGamepadButtonEvent and
 * onGamepadAxisInput for all pads. An axis push picks a neighbouring control, through that
 * control's explicit direction links or a nearest-in-direction search, and further axis moves are
 * then held back until an Update passes with no axis input. Button presses click the current
 * control through a momentary ray offset on UIManager, or toggle a slider into drag mode where
 * horizontal input changes its value. Update chooses a default control from importance values, and
 * LateUpdate shows, positions or hides the cursor object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//**********************************************************************************************
// Handles the input that happens for every context in the game, not just a specific game scene.
// This is the authority on where the cursor is on screen.

public class GlobalGamepadHandler : MonoBehaviour, IGamepadInputListener
{
    /// <summary>
    /// Read by shouldDrawCursor: when true the cursor shows unless the control sets
    /// shouldHideGamepadCursor; when false it shows only if the control sets
    /// shouldShowGamepadCursor.
    /// </summary>
    public bool bCursorMode;
    public float axisMoveFactor = 1.0f;
    /// <summary>
    /// Scene object shown as the cursor; DrawCursor activates and places it, and UpdateCursor
    /// deactivates it.
    /// </summary>
    public GameObject cursor;
    /// <summary>
    /// Subtracted from cursorPosition in DrawCursor, so a positive x shifts the drawn cursor left
    /// of the target point.
    /// </summary>
    public Vector2    cursorOffset;             // Controls how the cursor points relative to the cursorPosition.
    /// <summary>
    /// canClickNow compares against this: after a click at realtime 11.0 with a value of 0.2, the
    /// next click is refused until realtime exceeds 11.2.
    /// </summary>
    public float      clickCooldownSecs; // Max time we allow an axis-press-based click to repeatedly call buttons.  This is faster than physical button mashin on purpose.
    /// <summary>
    /// Added to the current realtime by SetAutoMoveCooldown, which runs after
    /// SetHighestPriorityControl moves the cursor on its own, so a press landing right after such a
    /// jump is ignored.
    /// </summary>
    public float      autoMoveCooldownSecs;
    /// <summary>
    /// Holds an absolute realtime, now plus autoMoveCooldownSecs, before which canClickNow returns
    /// false.
    /// </summary>
    private float currentAutoMoveCooldownStart;
    /// <summary>
    /// Compared with the absolute axis value, so with 0.05 an input of -0.03 is dropped while -0.06
    /// is handled.
    /// </summary>
    public float thumbstickDeadZoneFactor = 0.05f; // Determines how far the thumbsticks have to move before they start making noise.
    public float hideCursorAfterIdleSecs = 1.0f;
    /// <summary>
    /// With 0.5 and a rightward move, a control 100 right gives 50² = 2500, while one 40 right and
    /// 60 up gives 20² + 60² = 4000, so the first is nearer; at 1.0 it is 10000 against 5200 and
    /// the second wins.
    /// </summary>
    public float dpadCursorDirectionalWeight = 1.0f; // D-pad directional control moves excessively fast for most UI, so use this to dampen the effect.
    /// <summary>
    /// Steps ToBeSet, Setting, SetThisFrame, Neutral across successive Updates; AddControl and
    /// RemoveControl start it, and the pick happens on the second Update.
    /// </summary>
    private eSetFirstButtonState firstButtonState = eSetFirstButtonState.Neutral;

    /// <summary>
    /// Every control passed to AddControl; getAllClickableControls fills it from the scene when it
    /// is empty.
    /// </summary>
    private List<AutoSpriteControlBase> _activeControls = new List<AutoSpriteControlBase>();
    /// <summary>
    /// Target point of the cursor; written by moveCursorToPoint, and DrawCursor draws the cursor
    /// object here minus cursorOffset.
    /// </summary>
    private Vector3 cursorPosition = Vector3.zero;
    private const float SLIDER_DRAG_FACTOR = 3.5f;
    private Vector2 lastSliderPosition = Vector2.zero;
    /// <summary>
    /// Set by DrawCursor and moveCursorToPoint, cleared by HideCursor; in slider drag the first
    /// axis event after hiding only sets it back instead of changing the value.
    /// </summary>
    private bool _cursorVisible = false;
    /// <summary>
    /// Written one frame late by SetLastControl; SetHighestPriorityControl returns here when the
    /// control sets shouldReturnHere, and ReturnToLastControl jumps here.
    /// </summary>
    private AutoSpriteControlBase _lastCursorOverControl = null;
    private AutoSpriteControlBase _baseCurrent = null; // Do NOT call this directly.
    /// <summary>
    /// Controls with targetOnEnableImportance above zero, candidates for the default selection;
    /// created in Start, and Update reads its Count every frame.
    /// </summary>
    private List<AutoSpriteControlBase> _OnEnableControls;
    /// <summary>
    /// Set after every directional move; while true, axis events only mark the dirty flags and
    /// cannot move the cursor again.
    /// </summary>
    private bool _waitingForAxisReset = false;
    private float lastTimeCursorMoved;
    /// <summary>
    /// This and the y flag are set by axis events arriving during the wait and cleared in every
    /// Update after being checked; an Update that finds both false ends the wait.
    /// </summary>
    private bool  _xAxisIsDirty = false;
    private bool  _yAxisIsDirty = false;
    private bool  flashCursorNextFrame = false;
    /// <summary>
    /// Static and shared; while it holds at least one object, isBlocked is true and all axis and
    /// button input is dropped before handling.
    /// </summary>
    private static List<GameObject> blockers;

    public static GlobalGamepadHandler Instance { get { return _instance;}}

    /// <summary>
    /// Every read and write of the selected control goes through this property rather than
    /// _baseCurrent.
    /// </summary>
    private AutoSpriteControlBase _currentCursorOverControl
    {
        get { return _baseCurrent; }
        set { _baseCurrent = value; }
    }


    /// <summary>
    /// The two-step delay lets controls finish enabling before the highest-priority one is picked.
    /// </summary>
    private enum eSetFirstButtonState
    {
        Neutral,
        ToBeSet,
        Setting,
        SetThisFrame
    }


    /// <summary>
    /// Only switchState changes this; DraggingSlider routes axis input to the slider value and
    /// buttons to leaving drag mode.
    /// </summary>
    private State _currentState = State.Normal;
                            /// <summary>
                            /// Realtime of the last accepted click, including slider toggles; it
                            /// starts at 0, so the first click needs realtime beyond
                            /// clickCooldownSecs.
                            /// </summary>
                            private float lastTimeCursorClicked;
    private enum State
    {
        Normal,
        DraggingSlider
    }

    /// <summary>
    /// Set by the first instance to run Start and read through Instance and the static helpers.
    /// </summary>
    static GlobalGamepadHandler _instance = null;






    /// <summary>
    /// The first instance claims the singleton; a later one logs, disables itself and destroys its
    /// GameObject before registering anything, so input reaches one handler only.
    /// </summary>
    private void Start()
    {
        if (_instance != null)
        {
            Debug.LogError("Another instance already exists! Killing ourselves!");
            enabled = false;
            Destroy(gameObject);
            return;    
        }   
        _instance = this;

        // Connects both handlers for every pad and axis; each handler does its own filtering by
        // platform, blockers and state.
        GamepadUtil.registerDelegateForAllGamepadButtonAndAxisInput(onGamepadButtonEvent, onGamepadAxisInput);

        _OnEnableControls = new List<AutoSpriteControlBase>();
        // Keeps the handler, its control lists and selection alive across scene loads, so controls
        // from a new scene register with this same object.
        DontDestroyOnLoad(gameObject);
    }

    
    
    private void OnDestroy()
    {
    }






    /// <summary>
    /// Per-frame upkeep: end the axis wait, advance the deferred default pick, replace a selection
    /// that can no longer be clicked, and keep the cursor point on the selected control or slider
    /// knob.
    /// </summary>
    private void Update()
    {
        if (GameManager.b3DMode && ControllerProfiles.getInstance().ControllerType == ControlType.Mouse)
        {
            //for debugging in editor so i can click in 3d mode.
            Vector2 pos = GameManager.MainCamera.ScreenToWorldPoint(Input.mousePosition);
            // Mouse in 3D mode puts the cursor at the mouse's world point shifted +10 x and -20 y
            // at z -490, and none of the gamepad logic below runs that frame.
            cursor.transform.position = new Vector3(pos.x + 10.0f, pos.y - 20.0f, -490.0f);
            cursor.SetActive(true);
        }
        else
        {
        // The check comes before clearing, so flags set by this frame's axis events keep the wait
        // alive: holding the stick keeps it going, and only a frame with no events under the wait
        // ends it.
        if (isWaitingOnAxisInputReset() && _xAxisIsDirty == false && _yAxisIsDirty == false)
        {
            doAxisInputReset();
        }
        // Clears the flags so next frame's events alone decide whether the wait continues.
        _xAxisIsDirty = _yAxisIsDirty = false;


        // To make sure we set our first button when all our controls are enabled and not
        // obscuring them as they do in OnEnable...
        if (firstButtonState == eSetFirstButtonState.ToBeSet)
        {
            // First Update after the request only advances; the pick waits one more frame.
            firstButtonState = eSetFirstButtonState.Setting;
        }
        else if (firstButtonState == eSetFirstButtonState.Setting)
        {
            firstButtonState = eSetFirstButtonState.SetThisFrame;
            // SetThisFrame lasts one Update before returning to Neutral.
            SetHighestPriorityControl();
        }
        else if (firstButtonState == eSetFirstButtonState.SetThisFrame)
        {
            firstButtonState = eSetFirstButtonState.Neutral;
        }


        // Assign a default control if there is no valid pointing candidate.
        if (_currentCursorOverControl == null && _OnEnableControls.Count > 0)
        {
            // Runs every frame while nothing is selected and default candidates exist, so a
            // selection reappears once one of them becomes clickable.
            SetHighestPriorityControl();
        }
        else if (_currentCursorOverControl != null && !isControlClickableByGamepadOrDisabled(_currentCursorOverControl))
        {
            //Our current control is now invalid!  Gotta find the new control!
            {
                // Before dropping the lost control, remembers it as the last one (recorded a frame
                // later) so SetHighestPriorityControl can return to it if it has shouldReturnHere.
                if (_currentCursorOverControl != null) StartCoroutine(SetLastControl(_currentCursorOverControl));
            }
            _currentCursorOverControl = null;
            // Called after clearing the selection, so SetCurrentButtonStateNormal inside it finds
            // no control to reset.
            HideCursor();
        }
        if (_currentCursorOverControl != null)
        {
            if (isInSliderMovingMode() == false)
            {
                // Re-snapping every frame keeps the cursor on controls that move or animate.
                moveCursorToControl(_currentCursorOverControl);
            }
            else
            {
                //We're x-axis dragging the slider.  Move the CURSOR to the x-position of the slider so it looks pretty.
                Transform knobTransform           = _currentCursorOverControl.GetComponent<UISlider>().GetKnob().transform;
                // Follows the knob horizontally but keeps the current y, so the cursor slides
                // along the slider's row.
                moveCursorToPoint(new Vector2(knobTransform.position.x, cursorPosition.y), false);
            }
        }
        }
    
    }


    /// <summary>
    /// Drawing in LateUpdate uses the cursor point settled by this frame's Update and input.
    /// </summary>
    private void LateUpdate()
    {
        // Visibility and placement are decided here rather than in the input handlers.
        UpdateCursor();
    }

    private bool isInSliderMovingMode()
    {
        return (getState() == State.DraggingSlider);
    }


    public static bool isBlocked()
    {
        // An unused list, never created, counts as no blockers.
        if (blockers == null) return false;
        return blockers.Count > 0;
    }

    /// <summary>
    /// Duplicates are not checked; the same object added twice needs two removals before isBlocked
    /// becomes false.
    /// </summary>
    public static void addBlockingGameObject(GameObject newBlocker)
    {
        if (blockers == null)
        {
            blockers = new List<GameObject>();
        }
        blockers.Add(newBlocker);
    }

    public static void removeBlockingGameObject(GameObject newBlocker)
    {
        if (blockers == null) return;
        // List.Remove drops one occurrence only; removing an object never added changes nothing.
        blockers.Remove(newBlocker);
    }

    /// <summary>
    /// External hook to place the cursor: null hides it when an instance exists, and with no
    /// instance the call does nothing.
    /// </summary>
    public static void forceCursorOntoWidget(AutoSpriteControlBase forceWidget)
    {
        if (forceWidget == null)
        {
            if (GlobalGamepadHandler.Instance != null) GlobalGamepadHandler.Instance.HideCursor();    
            return;
        }        
        if (_instance == null)
        { 
            return;
        }


        // Goes through moveCursorToControl, so the old button returns to Normal, the new one shows
        // Over and the switch-tab manager is told.
        GlobalGamepadHandler.Instance.moveCursorToControl(forceWidget);
    }

    private void DrawCursor()
    {
        // Turns on UIManager's ray focus while the cursor shows; HideCursor turns it back off.
        UIManager.instance.focusWithRay = true;
        _cursorVisible = true;
        cursor.SetActive(true);
        // The Vector2 difference becomes a Vector3 with z 0, so the next line restores z to -490.
        cursor.transform.position = getCursorPosition() - cursorOffset;
        cursor.transform.position = new Vector3(cursor.transform.position.x, cursor.transform.position.y, -490);
    }

    /// <summary>
    /// Does not deactivate the cursor object; UpdateCursor does that in LateUpdate when
    /// shouldDrawCursor is false.
    /// </summary>
    private void HideCursor()
    {
        UIManager.instance.focusWithRay = false;
        _cursorVisible = false;
        SetCurrentButtonStateNormal();
    }
    
    /// <summary>
    /// Both casts are tried on the same control, so a control that is both types gets both resets;
    /// other control types are left alone.
    /// </summary>
    public void SetCurrentButtonStateNormal()
    {
        UIButton button = _currentCursorOverControl as UIButton;
        if (button != null)
        {
            button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }

        UIStateToggleBtn stateBtn = _currentCursorOverControl as UIStateToggleBtn;
        if (stateBtn != null)
        {
            stateBtn.SetLayerState(false);
        }
    }


    /// <summary>
    /// Mirror of SetCurrentButtonStateNormal; moveCursorToControl calls it after every selection
    /// change to light up the new control.
    /// </summary>
    public void SetCurrentButtonStateOver()
    {
        UIButton button = _currentCursorOverControl as UIButton;
        if (button != null)
        {
            button.SetControlState(UIButton.CONTROL_STATE.OVER);
        }

        UIStateToggleBtn stateBtn = _currentCursorOverControl as UIStateToggleBtn;
        if (stateBtn != null)
        {
            stateBtn.SetLayerState(true);
        }
    }



    //*****************************************************************************
    //*****************************************************************************
    //*****************************************************************************

    public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex)
    {
        // Filters run in order: platform ignore, controller switch, blockers, dead zone,
        // right-stick mode, then vertical inversion and the axis wait.
        if (Platform.IgnoreControllerInput() == true)
            return;

        // The first input after switching to a controller only selects the default control and is
        // consumed, so it doesn't also move the cursor.
        if (ControllerProfiles.getInstance().changedToControllerThisFrame)
        {
            SetHighestPriorityControl();
            return;
        }

        if (isBlocked())
        {
            return;
        }
        
        if (Mathf.Abs(axisValue) < thumbstickDeadZoneFactor)
        {
            return;
        }

        // While a PointOfInterest exists, right-stick vertical input uses pad 0's StickMode or pad
        // 1's StickMode2: 0 and 1 drop it, 2 lets it through, and 3 drops it for pad 0; other
        // values and pad indices pass.
        if (axis == GamepadUtil.GamepadAxis.RightThumbstickVertical && PointOfInterest.Inst != null)
        {
            if ((gamepadIndex == 0 && Stats.StickMode == 0) ||
                (gamepadIndex == 1 && Stats.StickMode2 == 0))
            {
                return;
            }
            else if ((gamepadIndex == 0 && Stats.StickMode == 1) || (gamepadIndex == 1 && Stats.StickMode2 == 1))
            {
                return;
            }
            else if ((gamepadIndex == 0 && Stats.StickMode == 2) || (gamepadIndex == 1 && Stats.StickMode2 == 2))
            {
                //We don't change anything here, they're custom defined, not zero or one
            }
            else if (gamepadIndex == 0 && Stats.StickMode == 3)
            {
                //purposely killing ourselves here - do NOT move the cursor around if they set it this way.
                return;
            }

        }
        
        
        //Invert axis values to be more mathematically friendly to the game.
        if (axis == GamepadUtil.GamepadAxis.DpadVertical ||
            axis == GamepadUtil.GamepadAxis.LeftThumbstickVertical ||
            axis == GamepadUtil.GamepadAxis.RightThumbstickVertical)
        {
            // After inversion a positive vertical value selects the Up link and controls with
            // larger y in moveCursorInDirection.
            axisValue *= -1.0f;
        }

        // During the wait the event is consumed after marking its axis dirty, which keeps the wait
        // going while the stick is still held.
        if (_waitingForAxisReset)
        {
            switch (axis)
            {
                case GamepadUtil.GamepadAxis.LeftThumbstickHorizontal:
                case GamepadUtil.GamepadAxis.RightThumbstickHorizontal:
                case GamepadUtil.GamepadAxis.DpadHorizontal:
                    setXAxisInputDirty();
                    break;

                case GamepadUtil.GamepadAxis.LeftThumbstickVertical:
                case GamepadUtil.GamepadAxis.RightThumbstickVertical:
                case GamepadUtil.GamepadAxis.DpadVertical:
                    setYAxisInputDirty();
                    break;
            }
            return;
        }

        // Each event carries one axis, so exactly one of the deltas passed on is zero.
        switch (axis)
        {
            case GamepadUtil.GamepadAxis.LeftThumbstickHorizontal:
            case GamepadUtil.GamepadAxis.RightThumbstickHorizontal:
            case GamepadUtil.GamepadAxis.DpadHorizontal:
                onValidAxisInput(axisValue, 0.0f);
                break;
            case GamepadUtil.GamepadAxis.LeftThumbstickVertical:
            case GamepadUtil.GamepadAxis.RightThumbstickVertical:
            case GamepadUtil.GamepadAxis.DpadVertical:
                onValidAxisInput(0.0f, axisValue);
                break;
        }
    }


    private void onValidAxisInput(float xDelta, float yDelta)
    {

        if (Mathf.Abs(xDelta) < thumbstickDeadZoneFactor || Mathf.Abs(yDelta) < thumbstickDeadZoneFactor)
        {
            updateLastTimeCursorMoved();
        }

        // State decides the meaning of the axis: cursor navigation in Normal, value change in
        // DraggingSlider.
        switch (getState())
        {
            case State.Normal:
                onValidAxisInputNormal(xDelta, yDelta);
                break;
            case State.DraggingSlider:
                onValidAxisInputDraggingSlider(xDelta, yDelta);
                break;
        }
    }


    private void onValidAxisInputNormal(float xDelta, float yDelta)
    {
        // Guard against a caller outside the state dispatch in onValidAxisInput.
        if (getState() != State.Normal)
        {
            Debug.LogError("This function is for the Normal state, we are in: " + getState());
            return;
        }

        moveCursorInDirection(xDelta, yDelta);
    }

    /// <summary>
    /// Horizontal input nudges the selected slider's value; vertical input arrives with xDelta 0
    /// and leaves it unchanged.
    /// </summary>
    private void onValidAxisInputDraggingSlider(float xDelta, float yDelta)
    {
        if (getState() != State.DraggingSlider)
        {
            Debug.LogError("This function is for the DraggingSlider state, we are in: " + getState());
            return;
        }

        UISlider slider = getCurrentCursorOverControl() as UISlider;
        if (slider == null)
        {
            Debug.LogWarning("Unexpectedly switching out of DragSlider state because we have no slider!");
            // Without a slider or knob to drive, the handler drops back to Normal so axis input
            // moves the cursor again.
            switchState(State.Normal);
            return;
        }

        UIScrollKnob knob = slider.GetKnob();
        if (knob == null)
        {
            Debug.LogWarning("Unexpectedly switching out of DragSlider state because we have no knob!");
            switchState(State.Normal);
            return;
        }

        if (!_cursorVisible)
        {
            // The first input after the cursor was hidden only reveals it, so the value doesn't
            // change while the user can't see the cursor.
            _cursorVisible = true;
        }
        else
        {
            //Prevent switch-over-drag
            if (xDelta < 0.0f && slider.Value <= 0.0f) return;
            // Stops pushing past the 0..1 ends; a push back inward still applies.
            if (xDelta > 0.0f && slider.Value >= 1.0f) return;
            // Uses unscaled time so dragging works with timeScale at 0; full deflection at 60 fps
            // adds 1 × 0.5 × 0.0167 ≈ 0.0083 per frame, about two seconds end to end.
            slider.Value += xDelta * 0.5f * Time.unscaledDeltaTime; 
        }
    }

    public void updateLastTimeCursorMoved()
    {
        // Uses realtime since startup, which keeps running when timeScale is 0.
        lastTimeCursorMoved = Time.realtimeSinceStartup;
    }

    public void setXAxisInputDirty()
    {
        _xAxisIsDirty = true;
    }

    public void setYAxisInputDirty()
    {
        _yAxisIsDirty = true;
    }

    private void doAxisInputReset()
    {
        // Only Update calls this, after a frame with no axis input under the wait.
        _waitingForAxisReset = false;
    }
    
    public void resetUntilNextAxisReset()
    {
        // Marking both axes dirty stops this frame's Update from ending the wait at once; at least
        // one more Update without axis events is needed.
        _xAxisIsDirty = true;
        _yAxisIsDirty = true;
        _waitingForAxisReset = true;
    }

    public bool isWaitingOnAxisInputReset()
    {
        return _waitingForAxisReset;
    }


    //*****************************************************************************
    //*****************************************************************************
    //*****************************************************************************
    public void onGamepadButtonEvent(GamepadUtil.GamepadButton button, 
                                     GamepadUtil.GamepadButtonEventType eventType, 
                                     string gamepadTypeID,
                                     int gamepadIndex)
    {
        // Unlike axis input, the controller-switch check comes before the platform ignore check
        // here.
        if (ControllerProfiles.getInstance().changedToControllerThisFrame)
        {
            SetHighestPriorityControl();
            return;
        }

        if (Platform.IgnoreControllerInput() == true)
            return;

        if (isBlocked())
        {
            return;
        }

        // Only JustPressed events act, so holding a button does not repeat clicks.
        if (eventType != GamepadUtil.GamepadButtonEventType.JustPressed)
        {
            return;
        }


        // State decides whether a press clicks (Normal) or leaves slider drag (DraggingSlider).
        switch (getState())
        {
            case State.Normal:
                onGamepadButtonNormal(button, eventType);
                break;
            case State.DraggingSlider:
                onGamepadButtonSlider(button, eventType);
                break;
        }
    }





    public void onGamepadButtonNormal(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType) 
    {
        if (Platform.IgnoreControllerInput() == true)
            return;
        // In the Credits level presses in Normal state are ignored.
        if (GameManager.LoadedLevel == "Credits")
        {
            return;
        }

        switch (button)
        {
            case GamepadUtil.GamepadButton.FaceButtonRight:
                //Move the cursor to the single clickable control (if there is only one), and click it.
                List<AutoSpriteControlBase> clickableControls = getAllClickableControls();
                if (clickableControls.Count == 1)
                {
                    // With exactly one clickable control it is clicked first; the back button
                    // search below still runs, and the cursor ends on a visible back button if one
                    // exists, each click gated by canClickNow.
                    moveCursorToControl(clickableControls[0]);
                    doCursorClick();
                }

                AutoSpriteControlBase backButton = getVisibleBackButton();
                if (backButton != null)
                {
                    moveCursorToControl(backButton);
                    doCursorClick();
                }

                break;
            case GamepadUtil.GamepadButton.FaceButtonTop:
            case GamepadUtil.GamepadButton.FaceButtonBottom:
            case GamepadUtil.GamepadButton.FaceButtonLeft:
            case GamepadUtil.GamepadButton.ShoulderButtonLeftNear:
            case GamepadUtil.GamepadButton.ShoulderButtonRightNear:
                // These buttons click whatever is selected, snapping first when only one control
                // is clickable; buttons not listed do nothing in Normal state.
                clickableControls = getAllClickableControls();
                if (clickableControls.Count == 1)
                {
                    moveCursorToControl(clickableControls[0]);
                }

                doCursorClick();
                updateLastTimeCursorMoved();
                break;
        }
    }

    /// <summary>
    /// Every listed button ends drag mode whatever its usual role; unlisted buttons are ignored
    /// while dragging.
    /// </summary>
    public void onGamepadButtonSlider(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType)
    {
        if (Platform.IgnoreControllerInput() == true)
            return;

        switch (button)
        {
            //All buttons except the arrow keys.
            case GamepadUtil.GamepadButton.FaceButtonTop:
            case GamepadUtil.GamepadButton.FaceButtonRight:
            case GamepadUtil.GamepadButton.FaceButtonBottom:
            case GamepadUtil.GamepadButton.FaceButtonLeft:
            case GamepadUtil.GamepadButton.ShoulderButtonLeftNear:
            case GamepadUtil.GamepadButton.ShoulderButtonRightNear:
            case GamepadUtil.GamepadButton.ShoulderButtonLeftFar:
            case GamepadUtil.GamepadButton.ShoulderButtonRightFar:
            case GamepadUtil.GamepadButton.LeftThumbstickAsButton:
            case GamepadUtil.GamepadButton.RightThumbstickAsButton:
            case GamepadUtil.GamepadButton.Start:
            case GamepadUtil.GamepadButton.Select:
            case GamepadUtil.GamepadButton.DpadPressedAsButton:
                endSliderMode();
                break;
        }
    }



    /// <summary>
    /// Public way out of drag mode; switchState snaps the cursor to the knob before leaving.
    /// </summary>
    public void endSliderMode()
    {
        switchState(State.Normal);
    }








    //*****************************************************************************
    //*****************************************************************************
    //*****************************************************************************


    public void doCursorClick()
    {
        // The shared gate for every click path, covering click spacing and the pause after an
        // automatic move.
        if (canClickNow() == false)
        {
            return;
        }

        UISlider slider = getCurrentCursorOverControl() as UISlider;

        // A slider isn't clicked through the ray; a press toggles drag mode on and off instead.
        if (slider != null)
        {
            //Now move the slider knob instead.
            if (getState() == State.DraggingSlider)
            {
                switchState(State.Normal);
            }
            else
            {
                switchState(State.DraggingSlider);
            }
        }
        else
        {
            flashCursorNextFrame = true; //Make cursor flash white for one frame.

            Vector3 newOffset = cursorPosition;

            if (_currentCursorOverControl != null)
            {
                // With the control at (200, 100, 0) and the ray camera at (0, 0, -1000), the
                // offset is (200, 100, 1000), and the next step makes z 900.
                newOffset = _currentCursorOverControl.transform.position - UIManager.instance.rayCamera.transform.position;
            }

            //Slam cursor closer to camera so we don't click UI or HUD but rather stuff in the 3d world - like the hard vs soft target markers.
            newOffset.Set(newOffset.x, newOffset.y, newOffset.z - 100.0f);

            UIManager.instance.SetRayOffset(newOffset);
            // Momentary lets the UIManager ray fire a single click at the offset rather than stay
            // on.
            UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
        }

        // Also set for slider toggles, so clickCooldownSecs spaces those out as well.
        lastTimeCursorClicked = Time.realtimeSinceStartup;
    }

    public bool canClickNow()
    {
        // Example: an automatic move at realtime 10 with autoMoveCooldownSecs 0.5 refuses clicks
        // until 10.5.
        if (Time.realtimeSinceStartup < currentAutoMoveCooldownStart) return false;
        if (float.IsNaN(lastTimeCursorClicked)) return true;
        // Strictly greater, so a click exactly at last + cooldown is still refused.
        return Time.realtimeSinceStartup > (lastTimeCursorClicked + clickCooldownSecs);
    }

    private State getState()
    {
        return _currentState;        
    }

    /// <summary>
    /// Repeated requests for the current state do nothing, so the knob snap below runs only on a
    /// real change.
    /// </summary>
    private void switchState(State newState)
    {
        if (_currentState == newState)
        {
            return;
        }


        UISlider slider = getCurrentCursorOverControl() as UISlider;
        if (slider != null)
        {
            UIScrollKnob knob = slider.GetKnob();

            if (knob != null)
            {
                // Passes false so the slider stays selected while the cursor jumps to its knob, on
                // entering and leaving drag mode.
                moveCursorToPoint(knob.transform.position, false);
            }
        }
        _currentState = newState;
    }

    //Input is a direction and we'll find the closest control in that direction 
    //2d square around the cursor.
    public void moveCursorInDirection(float xDelta, float yDelta)
    {
        List<AutoSpriteControlBase> allButtons = getAllClickableControls();
        Vector2 cursorPosition = getCursorPosition();

        AutoSpriteControlBase changeWrapControl = null;
        AutoSpriteControlBase currentOverControl = getCurrentCursorOverControl();
        if (currentOverControl != null)
        {
            // Vertical is tested first, but since one delta is always zero only one link can
            // apply.
            if (yDelta > 0)        changeWrapControl = currentOverControl.gamepadCursorControlUp;
            else if (yDelta < 0)   changeWrapControl = currentOverControl.gamepadCursorControlDown;
            else if (xDelta < 0)   changeWrapControl = currentOverControl.gamepadCursorControlLeft;
            else if (xDelta > 0)   changeWrapControl = currentOverControl.gamepadCursorControlRight;
        }
        if (changeWrapControl != null && isControlClickableByGamepadOrDisabled(changeWrapControl))
        {
            moveCursorToControl(changeWrapControl);
        }
        else
        {
            List<AutoSpriteControlBase> directionalButtons = new List<AutoSpriteControlBase>(allButtons.Count);

            //Handle potential code bugs - the first time we're called in a secene,
            // there's only one button registered - our back button.
            if (allButtons.Count == 1)
            {
                // With a single clickable control it is taken whatever the direction; the loop
                // below still skips it if it is the current button.
                directionalButtons = allButtons;
            }
            else
            {
                foreach (AutoSpriteControlBase uiControl in allButtons)
                {
                    bool xIsValid = true;
                    bool yIsValid = true;
                    // The selected control is never a candidate for its own move.
                    if (currentOverControl != null && uiControl == currentOverControl) continue;

                    Vector2 consider = getCursorMoveToPointForControl(uiControl);

                    // Strict half-plane tests on the landing point: moving right from x = 100, a
                    // control landing at x = 100 is rejected and one at x = 101 is kept at any y;
                    // the zero axis never rejects.
                    if (xDelta < 0.0f && consider.x >= cursorPosition.x)
                    {
                        xIsValid = false;
                    }
                    else if (xDelta > 0.0f && consider.x <= cursorPosition.x)
                    {
                        xIsValid = false;
                    }

                    if (yDelta < 0.0f && consider.y >= cursorPosition.y)
                    {
                        yIsValid = false;
                    }
                    else if (yDelta > 0.0f && consider.y <= cursorPosition.y)
                    {
                        yIsValid = false;
                    }

                    if (xIsValid && yIsValid)
                    {
                        directionalButtons.Add(uiControl);
                    }
                }
            }

            AutoSpriteControlBase currentClosest = null;
            float currentDistance = float.NaN;

            foreach (AutoSpriteControlBase uiControl in directionalButtons)
            {
                if (getCurrentCursorOverButton() == uiControl) continue;
                Vector2 distance = getCursorMoveToPointForControl(uiControl) - cursorPosition;

                // The weight scales only the component along the pushed axis; see
                // dpadCursorDirectionalWeight for a worked case.
                if (xDelta != 0.0f && yDelta == 0.0f) distance.x *= dpadCursorDirectionalWeight;
                else if (xDelta == 0.0f && yDelta != 0.0f) distance.y *= dpadCursorDirectionalWeight;

                float magnitude = distance.sqrMagnitude;
                // NaN marks no candidate yet, so the first one is taken; later ones must be
                // strictly closer, so ties keep the earlier control in list order.
                if (float.IsNaN(currentDistance) || magnitude < currentDistance)
                {
                    currentClosest = uiControl;
                    currentDistance = magnitude;
                }
            }

            if (currentClosest != null)
            { 
                moveCursorToControl(currentClosest);
            }
        }

        // Runs whether or not the cursor moved, so one push moves at most once until the axis is
        // released.
        resetUntilNextAxisReset();
    }

    /// <summary>
    /// Checks run in order: null, active, UIButton enabled, gamepad enabled with a non-empty
    /// methodToInvoke, then a ray test; a miss counts as clickable.
    /// </summary>
    private bool isControlClickableByGamepadOrDisabled(AutoSpriteControlBase uiControl)
    {
        bool debug = false;

        if (uiControl == null)
        {
            if (debug) Debug.Log("uiControl is null!");
            return false;
        }

        // A control whose object is inactive in the hierarchy cannot be selected, even if its own
        // flag is set.
        if (uiControl.gameObject.activeInHierarchy == false || uiControl.gameObject.activeSelf == false)
        {
            if (debug) Debug.Log("uiControl is not active");
            return false;
        }

        UIButton buttonControl = uiControl as UIButton;

        if (buttonControl != null && buttonControl.controlIsEnabled == false)
        {
            if (debug) Debug.Log("Control is NOT enabled");
            return false;
        }

        // GetComponent looks at the whole GameObject, so any UIButton on it with an empty
        // methodToInvoke rules the control out.
        if (uiControl.isEnabledForGamepad == false || (uiControl.GetComponent<UIButton>() && uiControl.GetComponent<UIButton>().methodToInvoke == string.Empty))
        {
            if (debug) Debug.Log("disabled for gamepad");
            return false;
        }
        
        
        UIManager uiManager = UIManager.instance;
        Transform camTransform = uiManager.rayCamera.transform;
        // The ray starts at the control's position offset by the ray camera's position and points
        // along the camera's forward, limited by the UIManager's ray depth and mask.
        Ray ray = new Ray(uiControl.transform.position + camTransform.position, camTransform.forward);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, uiManager.rayDepth, uiManager.rayMask))
        {

            AutoSpriteControlBase hitObject = (AutoSpriteControlBase) hit.collider.gameObject.GetComponent("AutoSpriteControlBase");
            UISlider slider = uiControl as UISlider;
            //If there is an error with widget behind cursor, remove these 2 lines and try again.
            //Lots of times, we set the target to be the control behind ays the knob or other control.
            if (slider == null)
            {
                // A non-slider control passes only when the first thing hit is that control
                // itself, so a control covered by another collider is skipped.
                if (hitObject == null || hitObject != uiControl)
                {
                    if (debug) Debug.Log("is NOT slider, hit WRONG");
                    return false;
                }
            }
            else
            {
                // For a slider, a hit object marked ignoreWhenBehind passes; otherwise the hit has
                // to be the knob's control, since the knob usually covers the slider's centre.
                if (hitObject == null || hitObject.ignoreWhenBehind == false)
                {
                    if (hitObject == null || hitObject != slider.GetKnob().GetComponent<AutoSpriteControlBase>())
                    {
                        if (debug) Debug.Log("is slider, hit WRONG");
                        return false; //We are looking at a slider and we didn't hit the knob..they aren't frequently the same size, and our knob squashing the slider's hitregion is a problem.
                    }
                }
            }
            
        }
        return true;
    }

    
    public AutoSpriteControlBase getCurrentCursorOverControl()
    {
        return _currentCursorOverControl;
    }

    public UIButton getCurrentCursorOverButton()
    {
        return _currentCursorOverControl as UIButton;
    }

    /// <summary>
    /// Moves the point without clearing the selection, resets the old button, records the old
    /// control as last, selects the new one, shows it as Over and notifies the tagged manager.
    /// </summary>
    public void moveCursorToControl(AutoSpriteControlBase moveToObject)
    {
        moveCursorToPoint(getCursorMoveToPointForControl(moveToObject), false);
        
        if (_currentCursorOverControl != moveToObject)
        {
            SetCurrentButtonStateNormal();
        }
        // The old control is recorded only when both old and new exist and differ, so moving to
        // null or to the same control leaves the last control unchanged.
        if (moveToObject != _currentCursorOverControl && moveToObject != null && _currentCursorOverControl != null) StartCoroutine(SetLastControl(_currentCursorOverControl));
        _currentCursorOverControl = moveToObject;

        SetCurrentButtonStateOver();

        //ReCAP SWITCHTABS - Tell the switch tab's manager that this control is current.
        if (_currentCursorOverControl != null)
        {
            // Looked up by tag on every move; when no object has the tag, nothing is sent.
            GameObject manager = GameObject.FindGameObjectWithTag("SwapTab");
            if (manager) manager.SendMessage("ChangedControl", _currentCursorOverControl);
        }
    }
    //Save the last control so we can set it on enable
    public IEnumerator SetLastControl(AutoSpriteControlBase wasCurrentControl)
    {
        // Waits one frame before recording the previous control.
        yield return null;

        string method1 = string.Empty;
        string method2 = string.Empty;
        if (_lastCursorOverControl && _lastCursorOverControl.GetComponent<UIButton>()) method1 = _lastCursorOverControl.GetComponent<UIButton>().methodToInvoke;
        if (wasCurrentControl && wasCurrentControl.GetComponent<UIButton>()) method2 = wasCurrentControl.GetComponent<UIButton>().methodToInvoke;
        // Overwrites any earlier value; only the most recently left control is kept.
        _lastCursorOverControl = wasCurrentControl;
    }
    //Move the cursor to the last set control that was active
    public void ReturnToLastControl() { moveCursorToControl(_lastCursorOverControl); }

    private Vector2 getCursorMoveToPointForControl(AutoSpriteControlBase moveToObject)
    {
        // Null lands at the origin, which moveCursorToControl(null) relies on.
        if (moveToObject == null) return Vector2.zero;

        // Example: position (120.4, 300.6) with yOffset 10 gives (120.4, 310.6); height 40 takes
        // off 10 for 300.6, rounding gives (120, 301), then any GamepadControlOffsetInfo offsets
        // are added.
        Vector2 pos = moveToObject.transform.position + Vector3.up * moveToObject.yOffset;

        // Heights of 1000 or more skip the quarter-height shift, leaving the point at the offset
        // position.
        if (moveToObject.height < 1000.0f)
        {
            pos.y -= moveToObject.height * 0.25f; //Setting to midpoint is ugly.
        }

        pos.x = Mathf.RoundToInt(pos.x);
        pos.y = Mathf.RoundToInt(pos.y);

        //Additional manual pixel adjustment
        GamepadControlOffsetInfo offInfo = moveToObject.GetComponent<GamepadControlOffsetInfo>();
        if (offInfo != null)
        {
            pos.x += offInfo.xOffset;
            pos.y += offInfo.yOffset;
        }

        return pos;
    }

    /// <summary>
    /// The default true clears the selection; callers in this class pass false to keep it.
    /// </summary>
    public void moveCursorToPoint(Vector2 newCursorPosition, bool clearSelectedButton = true)
    {
        _cursorVisible = true;
        // The Vector2 lands in a Vector3 field with z 0; getCursorPosition returns just x and y.
        cursorPosition = newCursorPosition;

        if (clearSelectedButton)
        {
            _currentCursorOverControl = null;
        }

        updateLastTimeCursorMoved();
    }

    public bool positionIsNull(Vector3 position)
    {
        // True if any one component is NaN.
        return (float.IsNaN(position.x) || float.IsNaN(position.y) || float.IsNaN(position.z));
    }

    /// <summary>
    /// Scans every loaded control rather than the registered list and returns the first clickable
    /// back button in the array's order, or null.
    /// </summary>
    private AutoSpriteControlBase getVisibleBackButton()
    {
        AutoSpriteControlBase[] allButtons = FindObjectsOfType(typeof(AutoSpriteControlBase)) as AutoSpriteControlBase[];
        foreach (AutoSpriteControlBase uiControl in allButtons)
        {
            if (isControlClickableByGamepadOrDisabled(uiControl) == false) continue;
            if (uiControl.isBackButton)
            {
                return uiControl;
            }
        }
        return null;
    }

    //Add a control to the dynamic lists of active controls and the OnEnable priority list
    public void AddControl(AutoSpriteControlBase btn)
    {
        _activeControls.Add(btn);
        if (btn.targetOnEnableImportance > 0)
        {
            _OnEnableControls.Add(btn);
            // A new candidate at least as important as the current one restarts the deferred pick:
            // with current importance 2, a new control at 2 triggers it and one at 1 does not.
            if (_currentCursorOverControl == null || (_currentCursorOverControl != null && btn.targetOnEnableImportance >= _currentCursorOverControl.targetOnEnableImportance))
            {
                //Note - next frame we must somehow get our highest priority every time.
                firstButtonState = eSetFirstButtonState.ToBeSet;
            }
        }
    }

    //Remove a control to the dynamic lists of active controls and the OnEnable priority list
    public void RemoveControl(AutoSpriteControlBase btn)
    {
        // Removal only acts on registered controls, and a new pick is requested only when the
        // removed candidate was selected.
        if (_activeControls.Remove(btn))
        {
            if (btn.targetOnEnableImportance > 0)
            {
                _OnEnableControls.Remove(btn);
                if (_currentCursorOverControl == btn)
                {
                    firstButtonState = eSetFirstButtonState.ToBeSet;
                }
            }
        }
    }

    //Loop through all the on enable controls (probably only set for the back button and the default action button on any given context)
    // to find the highest importance one for default cursor over control and target for next update.
    public void SetHighestPriorityControl()
    {
        AutoSpriteControlBase target = null;

        // check if we are just returning and it is still clickable.  return there
        if (_lastCursorOverControl)
        {
            foreach (AutoSpriteControlBase btn in _activeControls)
            {
                if (btn.shouldReturnHere && _lastCursorOverControl == btn)
                {
                    //Check to confirm this is a good 'last' control.  Maybe it isn't showing, or maybe it's part of a dead inspection game or something.
                    if (isControlClickableByGamepadOrDisabled(btn))
                    {
                        target = btn;
                    }
                    else
                    {
                        // A last control that is no longer clickable ends the search, and the
                        // importance pick below runs.
                        break;
                    }
                }
            }
        }


        if (target == null)
        {
            foreach (AutoSpriteControlBase btn in _OnEnableControls)
            {
                if (isControlClickableByGamepadOrDisabled(btn))
                {
                    // Candidate order: A (importance 1, enabled 5), B (2, enabled 3), C (2,
                    // enabled 7) gives A, then B for higher importance, then C for the later
                    // enable time.
                    if (target == null) target = btn; // Default to the first visible one.

                    //Higher priority controls win.
                    if (btn.targetOnEnableImportance > target.targetOnEnableImportance)
                    {
                        target = btn;
                    }
                    //But if two controls have the same priority, pick the most recently enabled.
                    else if (btn.targetOnEnableImportance == target.targetOnEnableImportance && btn.enableTime > target.enableTime)
                    {
                        target = btn;
                    }
                }
            }
        }

        // Moves and starts the cooldown only on a real change; a null target with something
        // selected clears the selection.
        if (_currentCursorOverControl != target)
        {
            moveCursorToControl(target);
            SetAutoMoveCooldown();
        }
    }
    
    public void SetAutoMoveCooldown()
    {
        // Stores an end time, not a duration; canClickNow refuses clicks before it.
        currentAutoMoveCooldownStart = Time.realtimeSinceStartup + autoMoveCooldownSecs;
    }

    /// <summary>
    /// Returns the registered controls that pass the clickability check, filling the registry from
    /// the scene first when it is empty.
    /// </summary>
    private List<AutoSpriteControlBase> getAllClickableControls()
    {
        //Prepopulate!  This alleviates several falkey issues I'd otherwise need to address in controller profiles to
        //get the cursor to appear in the right spot during CC, and fixes timing CC exit stat return.
        if (_activeControls.Count == 0)
        {
            //Everything's awake, pre-populate our list because thigns optimistically set themselves as active.
            AutoSpriteControlBase[] allSprites = FindObjectsOfType(typeof(AutoSpriteControlBase)) as AutoSpriteControlBase[];
            foreach (AutoSpriteControlBase uiControl in allSprites)
            {
                // Goes through AddControl, so seeded controls with importance above zero become
                // candidates and can start the deferred pick.
                AddControl(uiControl);
            }
        }

        List<AutoSpriteControlBase> clickableControls = new List<AutoSpriteControlBase>();
        bool setToBC = (_currentCursorOverControl == null); //So this only get's called ONECE.
        foreach (AutoSpriteControlBase uiControl in _activeControls)
        {
            string name = uiControl != null ? uiControl.name : "NULL";
            if (isControlClickableByGamepadOrDisabled(uiControl))
            {
                name += " true";
                clickableControls.Add(uiControl);

                // While nothing is selected, the first clickable candidate found is selected here;
                // after that the selection is non-null, so this happens at most once per call.
                if (_currentCursorOverControl == null && uiControl.targetOnEnableImportance > 0)
                {
                    Debug.Log("Setting start button - I should not be seeing this message!");
                    setToBC = false;
                    moveCursorToControl(uiControl);
                }
            }
            else
            {
                name += " false";
            }
        }
        return clickableControls;
    }
    
    //*****************************************************************************
    //*****************************************************************************
    //*****************************************************************************

    private void UpdateCursor()
    {
        if (GameManager.b3DMode && ControllerProfiles.getInstance().ControllerType == ControlType.Mouse)
            return;

        if (ControllerProfiles.getInstance().ControllerType != ControlType.Controller && ControllerProfiles.getInstance().ControllerType != ControlType.Keyboard)
        {
            cursor.SetActive(false);
            UIManager.instance.SetRayOffset(Vector3.zero);
            return;
        }
        
        if (shouldDrawCursor())
        {
            DrawCursor();
        }
        else
        {
            cursor.SetActive(false);
        }
    }

    /// <summary>
    /// No selection means no cursor; otherwise bCursorMode picks which per-control flag decides.
    /// </summary>
    private bool shouldDrawCursor()
    {
        AutoSpriteControlBase control = getCurrentCursorOverControl();

        if (control == null)
        {
            return false;
        }

        return (bCursorMode ? !control.shouldHideGamepadCursor : control.shouldShowGamepadCursor);
    }

    /// <summary>
    /// Returns only x and y of the stored point; z is dropped.
    /// </summary>
    public Vector2 getCursorPosition()
    {
        return cursorPosition;
    }
}
