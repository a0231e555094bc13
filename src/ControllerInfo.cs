/*
 * Tracks one player's input device, either a joystick resolved by name to a profile or a keyboard
 * profile, and turns Unity key and axis input into gamepad-style buttons, a move vector and an aim
 * vector. Init fills one table for key-backed buttons and another for axis-backed buttons, and the
 * Get queries read those tables. Each frame ControllerProfiles calls UpdateButtons, which detects
 * axis press and release edges, raises listener events and then steps the targeting flags. It then
 * calls UpdateAxes, which rebuilds MoveVector and AimVector. Input seen along the way sets
 * interactionFound, which is cleared at the start of each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ControllerInfo
{
    /// <summary>
    /// Canonical profile names; Init rewrites loosely matching joystick names to these before the
    /// profile lookup.
    /// </summary>
    public const string XBOX_360_NAME = "Xbox 360";
    public const string STEAM_CONTROLLER_NAME = "Controller (Valve Streaming Gamepad)";

    /// <summary>
    /// Profile mappings copied by Init; UpdateButtons walks buttons and UpdateAxes walks axes every
    /// frame.
    /// </summary>
    private List<ButtonMapping> buttons = new List<ButtonMapping>();
    private List<AxisMapping> axes = new List<AxisMapping>();

    /// <summary>
    /// Stepped by UpdateTargetingButtons from AimVector. Pressed is true for one step after the aim
    /// passes 0.1, Held is true afterwards, and Released is true for one step after the aim drops
    /// back.
    /// </summary>
    public bool TargetingPressed { get; private set; }
    public bool TargetingHeld { get; private set; }
    public bool TargetingReleased { get; private set; }
    public Vector2 MoveVector { get; private set; }
    public Vector2 AimVector { get; private set; }

    /// <summary>
    /// Set when a press query, a held query or an update sees input, and cleared by
    /// ResetInteractionDetection; ControllerProfiles reads it to choose the active control type.
    /// </summary>
    public bool interactionFound;
    public bool InteractionFound
    {
        get { return interactionFound; }
    }

    public string Name { get; private set; }
    public int Index { get; private set; }

    /// <summary>
    /// Key-backed buttons: each list holds the mapping's key and, when set, its alternate, and a
    /// button counts if any listed key does. Entries are added with Dictionary.Add and nothing
    /// clears these tables, so a button listed twice throws and Init should run once per instance.
    /// </summary>
    private Dictionary<GamepadUtil.GamepadButton, List<KeyCode>> buttonDictionary = new Dictionary<GamepadUtil.GamepadButton, List<KeyCode>>();
    /// <summary>
    /// Axis-backed buttons (key None) are kept whole, so their axis name, split, previousVal and
    /// edge flags can be read later.
    /// </summary>
    private Dictionary<GamepadUtil.GamepadButton, ButtonMapping> buttonAxisValues = new Dictionary<GamepadUtil.GamepadButton, ButtonMapping>();

    public float AxisSmoothing = 1f;

    public ControllerInfo()
    {
        TargetingPressed = false;
        TargetingHeld = false;
        TargetingReleased = false;
        MoveVector = Vector2.zero;
        AimVector = Vector2.zero;
    }

    public void ResetInteractionDetection()
    {
        interactionFound = false;
    }

    /// <summary>
    /// A button in the key table reports a press if any listed key went down this frame, and its
    /// axis entry is never consulted. An axis-backed button reports the axisPressed flag that
    /// UpdateButtons leaves on its mapping. A button in neither table is false.
    /// </summary>
    public bool GetButtonDown(GamepadUtil.GamepadButton btn)
    {
        bool value = false;
        if (!buttonDictionary.ContainsKey(btn))
        {
            if (buttonAxisValues.ContainsKey(btn))
            {
                ButtonMapping mapping = buttonAxisValues[btn];
                value = mapping.axisPressed;
            }
        }
        else
        {
            bool retVal = false;
            List<KeyCode> codes = buttonDictionary[btn];
            for (int i = 0; i < codes.Count; ++i)
            {
                KeyCode code = codes[i];
                if (Input.GetKeyDown(code))
                {
                    retVal = true;
                }
            }
            value = retVal;
        }

        if (value)
        {
            interactionFound = true;
        }

        return value;
    }

    /// <summary>
    /// An axis-backed button counts as held while its current reading, after split clamping in
    /// TestButton, is not approximately zero; only the out value is used. Example: a Negative split
    /// axis reading 0.4 clamps to 0, so the button is not held.
    /// </summary>
    public bool GetButton(GamepadUtil.GamepadButton btn)
    {
        bool value = false;
        if (!buttonDictionary.ContainsKey(btn))
        {
            if (buttonAxisValues.ContainsKey(btn))
            {
                ButtonMapping mapping = buttonAxisValues[btn];
                float f;
                TestButton(mapping, out f);
                value = !Mathf.Approximately(f, 0);
            }
        }
        else
        {
            bool retVal = false;
            List<KeyCode> codes = buttonDictionary[btn];
            for (int i = 0; i < codes.Count; ++i)
            {
                KeyCode code = codes[i];
                if (Input.GetKey(code))
                {
                    retVal = true;
                }
            }
            value = retVal;
        }

        if (value)
        {
            interactionFound = true;
        }

        return value;
    }

    /// <summary>
    /// Mirrors GetButtonDown using GetKeyUp and the axisReleased flag; unlike the other two
    /// queries, it leaves interactionFound alone.
    /// </summary>
    public bool GetButtonUp(GamepadUtil.GamepadButton btn)
    {
        bool value = false;
        if (!buttonDictionary.ContainsKey(btn))
        {
            if (buttonAxisValues.ContainsKey(btn))
            {
                ButtonMapping mapping = buttonAxisValues[btn];
                value = mapping.axisReleased;
            }
        }
        else
        {
            bool retVal = false;
            List<KeyCode> codes = buttonDictionary[btn];
            for (int i = 0; i < codes.Count; ++i)
            {
                KeyCode code = codes[i];
                if (Input.GetKeyUp(code))
                {
                    retVal = true;
                }
            }
            value = retVal;
        }

        return value;
    }

    /// <summary>
    /// Resolves a joystick name to a profile and builds the lookup tables for this player slot;
    /// name must be non-null because it is lowercased. Example: "Microsoft X-Box 360 pad" contains
    /// "microsoft", so it becomes XBOX_360_NAME before the lookup.
    /// </summary>
    public void Init(string name, int playerIndex)
    {
        Debug.LogError("Controller name is " + name + " and index " + playerIndex);

        // This test runs before the "valve" test, so a name containing both words resolves to the
        // Xbox profile.
        if (name.ToLowerInvariant().Contains(XBOX_360_NAME.ToLowerInvariant()) || name.ToLowerInvariant().Contains("microsoft"))
        {
            name = XBOX_360_NAME;
        }
        else if (name.ToLowerInvariant().Contains("valve"))
        {
            name = STEAM_CONTROLLER_NAME;
        }

        // With an unknown name, both lists and both tables stay empty, so every query returns
        // false, the vectors stay zero and Name is "None".
        if (GamepadProfiles.Profiles.ContainsKey(name))
        {
            Debug.Log("Initializing controller " + name + " to index " + playerIndex);

            Name = name;
            buttons = new List<ButtonMapping>(GamepadProfiles.Profiles[name].SanitizeButtonMappingsForPlayerIndex(playerIndex));
            axes = new List<AxisMapping>(GamepadProfiles.Profiles[name].SanitizeAxisMappingsForPlayerIndex(playerIndex));

            for (int i = 0; i < buttons.Count; ++i)
            {
                if (buttons[i].key == KeyCode.None)
                {
                    //store the button mapping and check it later with axis-based compare
                    //because we don't need a keycode to access it we can just store that info directly for ease of use.
                    buttonAxisValues.Add(buttons[i].enumVal, buttons[i]);
                }
                else
                {
                    // Primary key first and the alternate only if it is set; the three Get queries
                    // check every code in this list.
                    List<KeyCode> codes = new List<KeyCode>();
                    codes.Add(buttons[i].key);
                    if (buttons[i].alternate != KeyCode.None)
                    {
                        codes.Add(buttons[i].alternate);
                    }
                    buttonDictionary.Add(buttons[i].enumVal, codes);
                }
            }
        }
        else
        {
            Debug.Log("NO JOYSTICK FOUND FOR INDEX: " + playerIndex);
            Name = "None";
        }

        Index = playerIndex;
    }

    /// <summary>
    /// Builds the tables directly from a profile object, as Awake does for the keyboard slots.
    /// Unlike the name-based overload, every mapping goes into the key table, even one whose key is
    /// None. buttonAxisValues therefore stays empty and Name is not rewritten.
    /// </summary>
    public void Init(GamepadProfile profile, int playerIndex)
    {
        Name = profile.name;
        Index = playerIndex;
        buttons = new List<ButtonMapping>(profile.inputButtonMappings);
        axes = new List<AxisMapping>(profile.inputAxisMappings);

        for (int i = 0; i < buttons.Count; ++i)
        {
            List<KeyCode> codes = new List<KeyCode>();
            codes.Add(buttons[i].key);

            if (buttons[i].alternate != KeyCode.None)
            {
                codes.Add(buttons[i].alternate);
            }

            buttonDictionary.Add(buttons[i].enumVal, codes);
        }
    }

    /// <summary>
    /// Reads the mapping's axis and compares it with previousVal. It returns true when the reading
    /// just left zero, false when it just returned to zero, and null when neither happened; the out
    /// value is the clamped reading. Example with a Positive split and previousVal 0: a reading of
    /// 0.7 returns true with 0.7, while -0.5 clamps to 0 and returns null.
    /// </summary>
    private bool? TestButton(ButtonMapping btn, out float axisVal)
    {
        bool? returnValue = null;

        axisVal = Input.GetAxis(btn.axisName);

        //if there is a split axis then we've only got half an axis to work with
        if (btn.splitAxis != SplitAxis.None)
        {
            //checks the positives and negatives for splitting an axis


            if (btn.splitAxis == SplitAxis.Positive)
            {
                axisVal = Mathf.Clamp(axisVal, 0, float.MaxValue);

                //if true then the value was newly pressed
                if (axisVal > 0 && Mathf.Approximately(btn.previousVal, 0))
                {
                    returnValue = true;
                }
                //if false then the value was newly released
                else if (Mathf.Approximately(axisVal, 0) && btn.previousVal > 0)
                {
                    returnValue = false;
                }
            }
            else if (btn.splitAxis == SplitAxis.Negative)
            {
                axisVal = Mathf.Clamp(axisVal, float.MinValue, 0);

                //if true then the value was newly pressed
                if (axisVal < 0 && Mathf.Approximately(btn.previousVal, 0))
                {
                    returnValue = true;
                }
                //if false then the value was newly released
                else if (Mathf.Approximately(axisVal, 0) && btn.previousVal < 0)
                {
                    returnValue = false;
                }
            }
        }
        else  // else is how all other mappings are handled (full range for the axis)
        {
            //if true then the value was newly pressed
            if (Mathf.Abs(axisVal) > 0 && Mathf.Approximately(btn.previousVal, 0))
            {
                returnValue = true;
            }
            //if false then the value was newly released
            else if (Mathf.Approximately(axisVal, 0) && Mathf.Abs(btn.previousVal) > 0)
            {
                returnValue = false;
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Walks every mapping once per frame and raises JustPressed or JustReleased through the
    /// delegate. The whole loop sits inside the null check, so axis edge flags and previousVal only
    /// advance while a listener is supplied.
    /// </summary>
    public void UpdateButtons(GamepadUtil.GamepadButtonEventDelegate update)
    {
        if (update != null)
        {
            for (int i = 0; i < buttons.Count; ++i)
            {
                ButtonMapping btn = buttons[i];

                // Axis-backed means no key and a non-empty axis name; every other mapping,
                // including a keyless one with no axis name, takes the keyboard branch.
                if (btn.key == KeyCode.None && !string.IsNullOrEmpty(btn.axisName))
                {
                    {
                        // this is a controller-axis-based button
                        float axisVal;
                        bool? mightBePressed = TestButton(btn, out axisVal);

                        // Cleared on every pass, so an axis press or release is visible to
                        // GetButtonDown or GetButtonUp for exactly one frame.
                        btn.axisPressed = false;
                        btn.axisReleased = false;

                        if (mightBePressed != null)
                        {
                            if (mightBePressed.Value)
                            {
                                interactionFound = true;
                                update(btn.enumVal, GamepadUtil.GamepadButtonEventType.JustPressed, Name, Index);
                                btn.axisPressed = true;
                            }
                            else
                            {
                                update(btn.enumVal, GamepadUtil.GamepadButtonEventType.JustReleased, Name, Index);
                                btn.axisReleased = true;
                            }
                        }
                        // Storing the clamped reading lets the next TestButton call see the edge.
                        // A trigger that is held down stays nonzero, so later frames return null
                        // until it falls back to zero.
                        btn.previousVal = axisVal;
                    }
                }
                else
                {
                    // else, we've got a keyboard button
                    if (Input.GetKeyDown(btn.key) || Input.GetKeyDown(btn.alternate))
                    {
                        interactionFound = true;
                        update(btn.enumVal, GamepadUtil.GamepadButtonEventType.JustPressed, Name, Index);
                    }
                    else if (Input.GetKeyUp(btn.key) || Input.GetKeyUp(btn.alternate))
                    {
                        update(btn.enumVal, GamepadUtil.GamepadButtonEventType.JustReleased, Name, Index);
                    }
                }
            }
        }

        // Runs even without a listener. Because ControllerProfiles updates buttons before axes,
        // this steps on the previous frame's AimVector.
        UpdateTargetingButtons();
    }

    /// <summary>
    /// Only steps when the stick mode values select stick-driven targeting for this slot; otherwise
    /// the flags keep their last state. Trace for aims of 0.5, 0.5, 0.05, 0.05: Pressed, then Held,
    /// then Released, then all false.
    /// </summary>
    private void UpdateTargetingButtons()
    {
        if ((Stats.StickMode == 0 && Index == 0) ||
            (Stats.StickMode != 3 && Stats.StickMode2 == 0 && Index == 1))
        {
            if (AimVector.magnitude > 0.1f)
            {
                if (!TargetingPressed && !TargetingHeld)
                {
                    TargetingPressed = true;
                }
                else
                {
                    TargetingPressed = false;
                    TargetingHeld = true;
                }
            }
            else
            {
                if (TargetingPressed || TargetingHeld)
                {
                    TargetingPressed = false;
                    TargetingHeld = false;
                    TargetingReleased = true;
                }
                else if (TargetingReleased)
                {
                    TargetingReleased = false;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds MoveVector and AimVector from every axis mapping, passing each reading that fits
    /// its split to the listener. A mapping with an alt key ignores its named axis, and each held
    /// key adds +1, or -1 on a Negative split, so two held keys give 2. Mappings with the same axis
    /// enum are summed: A on a Negative split and D on a Positive split give -1 and +1, and 0 when
    /// both are held.
    /// </summary>
    public void UpdateAxes(GamepadUtil.GamepadAxisInputDelegate update)
    {
        Vector2 lTempMovement = Vector2.zero;
        Vector2 lTempAim = Vector2.zero;
        Vector2 lTempDpad = Vector2.zero;

        foreach (AxisMapping axis in axes)
        {
            float val = 0;
            if (axis.alt != KeyCode.None)
            {
                //fake an axis.
                float axisVal = 0;
                if (Input.GetKey(axis.alt))
                {
                    interactionFound = true;

                    if (axis.split == SplitAxis.Negative)
                    {
                        axisVal += -1;
                    }
                    else
                    {
                        axisVal += 1;
                    }
                }

                if (Input.GetKey(axis.alt2))
                {
                    interactionFound = true;

                    if (axis.split == SplitAxis.Negative)
                    {
                        axisVal += -1;
                    }
                    else
                    {
                        axisVal += 1;
                    }
                }
                val = axisVal;
            }
            else
            {
                float axisVal = Input.GetAxis(axis.axisName);
                val = axisVal;
            }

            if (axis.inverted)
            {
                val *= -1;
            }

            // A NaN reading is dropped before it reaches listeners, interactionFound or the
            // vectors.
            if (float.IsNaN(val))
            {
                continue;
            }

            if (val != 0)
            {
                interactionFound = true;
            }

            if (update != null)
            {
                // The split only filters what listeners see; the vectors below use val whatever
                // its sign.
                switch (axis.split)
                {
                    case SplitAxis.None:
                    default:
                        update(axis.enumVal, val, Name, Index);
                        break;
                    case SplitAxis.Positive:
                        if (val > 0)
                        {
                            update(axis.enumVal, val, Name, Index);
                        }
                        break;
                    case SplitAxis.Negative:
                        if (val < 0)
                        {
                            update(axis.enumVal, val, Name, Index);
                        }
                        break;
                }
            }


            if (axis.enumVal == GamepadUtil.GamepadAxis.LeftThumbstickHorizontal)
            {
                lTempMovement.x += val;
            }
            else if (axis.enumVal == GamepadUtil.GamepadAxis.LeftThumbstickVertical)
            {
                lTempMovement.y += val;
            }
            else if (axis.enumVal == GamepadUtil.GamepadAxis.DpadHorizontal)
            {
                lTempDpad.x += val;
            }
            else if (axis.enumVal == GamepadUtil.GamepadAxis.DpadVertical)
            {
                lTempDpad.y += val;
            }
            else if (axis.enumVal == GamepadUtil.GamepadAxis.RightThumbstickHorizontal)
            {
                lTempAim.x += val;
            }
            else if (axis.enumVal == GamepadUtil.GamepadAxis.RightThumbstickVertical)
            {
                lTempAim.y += val;
            }
        }

        lTempMovement.y *= -1;
        lTempDpad.y *= -1;

        // The dpad wins only when strictly longer than the stick; on a tie, including both zero,
        // the stick is used. Example: stick (0.3, 0) and dpad (1, 0) give a MoveVector of (1, 0).
        if (lTempDpad.magnitude > lTempMovement.magnitude)
        {
            MoveVector = lTempDpad;
        }
        else
        {
            MoveVector = lTempMovement;
        }

        lTempAim.y *= -1;
        AimVector = lTempAim;
    }
}
