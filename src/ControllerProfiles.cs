/*
 * Runs as a single persistent component that owns two keyboard ControllerInfo slots and two
 * joystick slots, one of each per player, and polls them every frame. Update feeds button events
 * and then axis readings from all four slots to registered listeners, and afterwards decides
 * whether mouse, keyboard or controller is the active control type. Gameplay queries take a player
 * index and combine that player's joystick and keyboard slots, taking the longer vector or OR-ing
 * button states. The Stats stick mode values can reroute move, aim, shoot and targeting queries to
 * other vectors, to buttons or to player 0's devices.
 */
using UnityEngine;

public class ControllerProfiles : MonoBehaviour, IGamepadInputDispatcher
{
    private static ControllerProfiles _instance;
    private ControlType controlType;
    /// <summary>
    /// Set by UpdateControlType whenever device input is seen while the type is not Controller, and
    /// cleared in LateUpdate, so it stays true only for the rest of that frame.
    /// </summary>
    public bool changedToControllerThisFrame;

    /// <summary>
    /// Lazily creates a persistent GameObject carrying this component. The component's Awake runs
    /// while the GameObject is being built, before _instance is assigned, so it passes its
    /// duplicate check and fills the device arrays.
    /// </summary>
    public static ControllerProfiles getInstance()
    {
        if (_instance == null)
        {
            GameObject container = new GameObject("Controller Profiles", typeof(ControllerProfiles));
            Debug.LogWarning("No instance of ControllerProfiles has been set! Creating one now");
            _instance = container.GetComponent<ControllerProfiles>();
            DontDestroyOnLoad(container);
        }
        return _instance;
    }

    /// <summary>
    /// Multicast listeners that stay null until something subscribes. While the button delegate is
    /// null, ControllerInfo skips button dispatch and axis-button edge tracking.
    /// </summary>
    private GamepadUtil.GamepadButtonEventDelegate onGamepadButtonEvent;
    private GamepadUtil.GamepadAxisInputDelegate onGamepadAxisInput;

    public ControlType ControllerType
    {
        get { return controlType; }
        private set { controlType = value; }
    }

    /// <summary>
    /// Index 0 is player one and index 1 is player two. Every query indexes both arrays directly,
    /// so playerIndex must be 0 or 1 and Awake must have run.
    /// </summary>
    public ControllerInfo[] keyboardData;
    public ControllerInfo[] controllerData;

    /// <summary>
    /// Starts at zero, so unless the pointer sits at the origin, the first UpdateControlType sees
    /// mouse movement.
    /// </summary>
    private Vector3 LastMousePosition;
    public ControllerProfiles()
    {
        LastMousePosition = Vector3.zero;
    }

    /// <summary>
    /// Normally returns the longer of the player's joystick and keyboard move vectors, taking the
    /// keyboard on a tie. With StickMode 3, player 1 takes player 0's aim vectors instead.
    /// GetAimVector can redirect here and this method can redirect there, but each redirect lands
    /// in the other's default case, so the calls go at most one level deep.
    /// </summary>
    public Vector2 GetMoveVector(int playerIndex)
    {
        if (playerIndex == 1 && Stats.StickMode == 3)
        {
            if (controllerData[0].AimVector.sqrMagnitude > keyboardData[0].AimVector.sqrMagnitude)
            {
                return controllerData[0].AimVector;
            }
            else
            {
                return keyboardData[0].AimVector;
            }
        }
        else if (playerIndex == 0 && Stats.StickMode == 2 || playerIndex == 1 && Stats.StickMode2 == 2)
        {
            return GetAimVector(playerIndex);
        }

        Vector2 data = Vector2.zero;
        if (controllerData[playerIndex].MoveVector.sqrMagnitude > keyboardData[playerIndex].MoveVector.sqrMagnitude)
        {
            data = controllerData[playerIndex].MoveVector;
        }
        else
        {
            data = keyboardData[playerIndex].MoveVector;
        }
        return data;
    }

    /// <summary>
    /// Same selection as GetMoveVector, applied to aim. Example: player 0 with StickMode 1 gets
    /// GetMoveVector(0), which falls through to the move vectors because StickMode is not 2.
    /// </summary>
    public Vector2 GetAimVector(int playerIndex)
    {
        if (playerIndex == 1 && Stats.StickMode == 3)
        {
            if (controllerData[0].AimVector.sqrMagnitude > keyboardData[0].AimVector.sqrMagnitude)
            {
                return controllerData[0].AimVector;
            }
            else
            {
                return keyboardData[0].AimVector;
            }
        }
        else if (playerIndex == 0 && (Stats.StickMode == 1 || Stats.StickMode == 3) ||
            playerIndex == 1 && Stats.StickMode2 == 1)
        {
            return GetMoveVector(playerIndex);
        }

        Vector2 data = Vector2.zero;
        if (controllerData[playerIndex].AimVector.sqrMagnitude > keyboardData[playerIndex].AimVector.sqrMagnitude)
        {
            data = controllerData[playerIndex].AimVector;
        }
        else
        {
            data = keyboardData[playerIndex].AimVector;
        }
        return data;
    }

    /// <summary>
    /// In stick-targeting modes, only the joystick slot's TargetingPressed flag counts; in the
    /// other modes, targeting starts with a shoot button press.
    /// </summary>
    public bool TargetingBegan(int playerIndex)
    {
        if (playerIndex == 0 && Stats.StickMode == 0 || playerIndex == 1 && Stats.StickMode2 == 0 && Stats.StickMode != 3)
        {
            return controllerData[playerIndex].TargetingPressed;
        }
        else
        {
            return GetShootButtonDown(playerIndex);
        }
    }

    /// <summary>
    /// In stick-targeting modes, targeting is held while the combined aim vector is longer than
    /// 0.1, the same threshold ControllerInfo uses; otherwise it follows the shoot button.
    /// </summary>
    public bool TargetingHeld(int playerIndex)
    {
        if (playerIndex == 0 && Stats.StickMode == 0 || playerIndex == 1 && Stats.StickMode2 == 0 && Stats.StickMode != 3)
        {
            if (GetAimVector(playerIndex).magnitude > 0.1f)
            {
                return true;
            }
        }
        else
        {
            return GetShootButton(playerIndex);
        }
        return false;
    }

    /// <summary>
    /// Same mode test as TargetingBegan written in another order. The stick test here is a level
    /// check, so it is true on every frame the aim is at or below 0.1, not just the first.
    /// </summary>
    public bool TargetingEnd(int playerIndex)
    {
        if (Stats.StickMode == 0 && playerIndex == 0 || Stats.StickMode != 3 && Stats.StickMode2 == 0 && playerIndex == 1)
        {
            if (GetAimVector(playerIndex).magnitude <= 0.1f)
            {
                return true;
            }
        }
        else
        {
            return GetShootButtonUp(playerIndex);
        }
        return false;
    }

    /// <summary>
    /// The joystick is asked first, and || skips the keyboard query when the joystick already
    /// answered true, which also skips that slot's interactionFound update.
    /// </summary>
    public bool GetButtonDown(int playerIndex, GamepadUtil.GamepadButton btn)
    {
        return controllerData[playerIndex].GetButtonDown(btn) || keyboardData[playerIndex].GetButtonDown(btn);
    }

    public bool GetButton(int playerIndex, GamepadUtil.GamepadButton btn)
    {
        return controllerData[playerIndex].GetButton(btn) || keyboardData[playerIndex].GetButton(btn);
    }

    public bool GetButtonUp(int playerIndex, GamepadUtil.GamepadButton btn)
    {
        return controllerData[playerIndex].GetButtonUp(btn) || keyboardData[playerIndex].GetButtonUp(btn);
    }

    /// <summary>
    /// With StickMode 3, both players share player 0's devices. Player 0 shoots with the left near
    /// shoulder or the keyboard's bottom face button, and player 1 with the bottom face button or
    /// the right near shoulder. Otherwise, the joystick's bottom face button or any of four
    /// shoulders counts, as does the keyboard's bottom face button.
    /// </summary>
    public bool GetShootButtonDown(int playerIndex)
    {
        if (Stats.StickMode == 3)
        {
            if (playerIndex == 0)
            {
                return controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonLeftNear) ||
                keyboardData[0].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonBottom);
            }
            else if (playerIndex == 1)
            {
                return controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonBottom) ||
                controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonRightNear);
            }
        }

        return controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonBottom) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonLeftNear) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonRightNear) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonLeftFar) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonRightFar) ||
                keyboardData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonBottom);
    }

    /// <summary>
    /// Held counterpart of GetShootButtonDown with the same per-mode mapping.
    /// </summary>
    public bool GetShootButton(int playerIndex)
    {
        if (Stats.StickMode == 3)
        {
            if (playerIndex == 0)
            {
                return controllerData[0].GetButton(GamepadUtil.GamepadButton.ShoulderButtonLeftNear) ||
                keyboardData[0].GetButton(GamepadUtil.GamepadButton.FaceButtonBottom);
            }
            else if (playerIndex == 1)
            {
                return controllerData[0].GetButton(GamepadUtil.GamepadButton.FaceButtonBottom) ||
                controllerData[0].GetButton(GamepadUtil.GamepadButton.ShoulderButtonRightNear);
            }
        }

        return controllerData[playerIndex].GetButton(GamepadUtil.GamepadButton.FaceButtonBottom) ||
                controllerData[playerIndex].GetButton(GamepadUtil.GamepadButton.ShoulderButtonLeftNear) ||
                controllerData[playerIndex].GetButton(GamepadUtil.GamepadButton.ShoulderButtonRightNear) ||
                controllerData[playerIndex].GetButton(GamepadUtil.GamepadButton.ShoulderButtonLeftFar) ||
                controllerData[playerIndex].GetButton(GamepadUtil.GamepadButton.ShoulderButtonRightFar) ||
                keyboardData[playerIndex].GetButton(GamepadUtil.GamepadButton.FaceButtonBottom);
    }

    /// <summary>
    /// Release counterpart of GetShootButtonDown with the same per-mode mapping.
    /// </summary>
    public bool GetShootButtonUp(int playerIndex)
    {
        if (Stats.StickMode == 3)
        {
            if (playerIndex == 0)
            {
                return controllerData[0].GetButtonUp(GamepadUtil.GamepadButton.ShoulderButtonLeftNear) ||
                keyboardData[0].GetButtonUp(GamepadUtil.GamepadButton.FaceButtonBottom);
            }
            else if (playerIndex == 1)
            {
                return controllerData[0].GetButtonUp(GamepadUtil.GamepadButton.FaceButtonBottom) ||
                controllerData[0].GetButtonUp(GamepadUtil.GamepadButton.ShoulderButtonRightNear);
            }
        }

        return controllerData[playerIndex].GetButtonUp(GamepadUtil.GamepadButton.FaceButtonBottom) ||
                controllerData[playerIndex].GetButtonUp(GamepadUtil.GamepadButton.ShoulderButtonLeftNear) ||
                controllerData[playerIndex].GetButtonUp(GamepadUtil.GamepadButton.ShoulderButtonRightNear) ||
                controllerData[playerIndex].GetButtonUp(GamepadUtil.GamepadButton.ShoulderButtonLeftFar) ||
                controllerData[playerIndex].GetButtonUp(GamepadUtil.GamepadButton.ShoulderButtonRightFar) ||
                keyboardData[playerIndex].GetButtonUp(GamepadUtil.GamepadButton.FaceButtonBottom);
    }

    /// <summary>
    /// Under StickMode 3, player 1 gets the right shoulders and face buttons of player 0's
    /// joystick, and player 0 gets its left shoulders, Start and the keyboard's bottom face button.
    /// Otherwise, every face button, shoulder and Start on the joystick counts, but only the bottom
    /// face button on the keyboard.
    /// </summary>
    public bool GetAnyButtonDown(int playerIndex)
    {
        if (Stats.StickMode == 3)
        {
            if (playerIndex == 1)
            {
                return controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonRightFar) ||
                    controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonRightNear) ||
                    controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonBottom) ||
                    controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonTop) ||
                    controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonLeft) ||
                    controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonRight);
            }
            else if (playerIndex == 0)
            {
                return controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonLeftFar) ||
                controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonLeftNear) ||
                controllerData[0].GetButtonDown(GamepadUtil.GamepadButton.Start) ||
                keyboardData[0].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonBottom);
            }
        }

        return controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonBottom) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonTop) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonLeft) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonRight) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonLeftFar) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonLeftNear) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonRightFar) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.ShoulderButtonRightNear) ||
                controllerData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.Start) ||
                keyboardData[playerIndex].GetButtonDown(GamepadUtil.GamepadButton.FaceButtonBottom);
    }

    /// <summary>
    /// A second instance destroys its GameObject before building any data. Keyboard slots use the
    /// two fixed keyboard profiles; joystick slots resolve the joystick name reported for each
    /// player and become an empty "None" slot when no profile matches.
    /// </summary>
    void Awake()
    {
        if (_instance != null)
        {
            Debug.LogError("There can be only one instance of this class! Self-destructing.");
            Destroy(this.gameObject);
            return;
        }

        keyboardData = new ControllerInfo[2] { new ControllerInfo(), new ControllerInfo() };
        keyboardData[0].Init(GamepadProfiles.Keyboard, 0);
        keyboardData[1].Init(GamepadProfiles.Keyboard2, 1);

        controllerData = new ControllerInfo[2] { new ControllerInfo(), new ControllerInfo() };
        string joystick = GamepadProfiles.GetPlayerJoystick(0);
        controllerData[0].Init(joystick, 0);

        joystick = GamepadProfiles.GetPlayerJoystick(1);
        controllerData[1].Init(joystick, 1);
    }

    /// <summary>
    /// Delegate combination; removing a listener that was never added leaves the list unchanged.
    /// </summary>
    public void addGamepadButtonListener(GamepadUtil.GamepadButtonEventDelegate buttonListener)
    {
        onGamepadButtonEvent += buttonListener;
    }

    public void removeGamepadButtonListener(GamepadUtil.GamepadButtonEventDelegate buttonListener)
    {
        onGamepadButtonEvent -= buttonListener;
    }

    public void addGamepadAxisListener(GamepadUtil.GamepadAxisInputDelegate axisListener)
    {
        onGamepadAxisInput += axisListener;
    }

    public void removeGamepadAxisListener(GamepadUtil.GamepadAxisInputDelegate axisListener)
    {
        onGamepadAxisInput -= axisListener;
    }

    private void DebugLogInput()
    {
        // Scans the whole KeyCode enum and logs every key pressed this frame.
        foreach (KeyCode code in System.Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(code))
            {
                Debug.Log(code.ToString());
            }
        }

        for (int i = 1; i <= 10; ++i)
        {
        }
    }

    /// <summary>
    /// Must run before the update passes, so that InteractionFound reflects only this frame's input
    /// when UpdateControlType reads it.
    /// </summary>
    private void ResetInputDetection()
    {
        for (int i = 0; i < keyboardData.Length; ++i)
        {
            keyboardData[i].ResetInteractionDetection();
        }

        for (int j = 0; j < controllerData.Length; ++j)
        {
            controllerData[j].ResetInteractionDetection();
        }
    }

    /// <summary>
    /// Mouse movement or a left click proposes Mouse. Unless the result is Controller, input on
    /// keyboard slot 0 selects Keyboard, and otherwise input on either joystick selects Controller;
    /// keyboard slot 1 is not consulted. Trace: in Controller mode with a still mouse, the check is
    /// skipped and keyboard keys do not switch away, but moving the mouse while pressing a key
    /// yields Keyboard.
    /// </summary>
    private void UpdateControlType()
    {
        ControlType newControlType = ControllerType;

        if (Input.mousePosition != LastMousePosition || Input.GetMouseButtonDown(0))
        {
            newControlType = ControlType.Mouse;
        }
        if (newControlType != ControlType.Controller)
        {
            if (keyboardData[0].InteractionFound ||
                (controllerData[0].InteractionFound || controllerData[1].InteractionFound))
            {
                if (keyboardData[0].InteractionFound)
                {
                    newControlType = ControlType.Keyboard;
                }
                else
                {
                    newControlType = ControlType.Controller;
                }

                // Set on any detected device input here, including when the type was Keyboard and
                // stays Keyboard.
                changedToControllerThisFrame = true;
            }
        }

        ControllerType = newControlType;

        // Stored after the comparison so that the next frame measures movement since this one.
        LastMousePosition = Input.mousePosition;
    }

    void LateUpdate()
    {
        if (changedToControllerThisFrame)
        {
            changedToControllerThisFrame = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While a text field has UI focus, nothing is polled, so interaction flags, edge flags and
        // vectors keep last frame's values and no events fire.
        if (UIManager.instance != null && UIManager.instance.FocusObject != null && typeof(UITextField).IsAssignableFrom(UIManager.instance.FocusObject.GetType()))
        {
            //player might be trying to type the letter l or other similar key-evaluated controls. Don't process.
            return;
        }

        ResetInputDetection();

        // Buttons for all slots are updated before any axes, so the targeting flags step on the
        // previous frame's aim vectors.
        for (int i = 0; i < keyboardData.Length; ++i)
        {
            keyboardData[i].UpdateButtons(onGamepadButtonEvent);
        }

        for (int j = 0; j < controllerData.Length; ++j)
        {
            controllerData[j].UpdateButtons(onGamepadButtonEvent);
        }

        for (int i = 0; i < keyboardData.Length; ++i)
        {
            keyboardData[i].UpdateAxes(onGamepadAxisInput);
        }

        for (int j = 0; j < controllerData.Length; ++j)
        {
            controllerData[j].UpdateAxes(onGamepadAxisInput);
        }

        // Runs last because it reads the interaction flags that the passes above have just set.
        UpdateControlType();
        // Keyboard counts as controller-style input here as well as Controller.
        AutoSpriteControlBase.bUsingController = (ControllerType == ControlType.Controller || ControllerType == ControlType.Keyboard);
    }
}
