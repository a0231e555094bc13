using UnityEngine;

/// <summary>
/// Binds one gamepad axis to a named Unity input axis, or fakes it from up to two keys; split
/// limits it to one half, inverted flips the sign.
/// </summary>
[System.Serializable]
public class AxisMapping
{
    public GamepadUtil.GamepadAxis enumVal;
    public string axisName;    //string name to get value, the string must be defined in the Edit->Input settings of the editor
    public SplitAxis split;     //depending on the enum given split the axis into thirds to get full positive and full negative control
    public KeyCode alt;  // alternate key values - useful for having two different keys values set for the same function
    public KeyCode alt2;
    public bool inverted;
    public AxisMapping(GamepadUtil.GamepadAxis axisVal, string axis, SplitAxis splitValue = SplitAxis.None, bool invert = false, KeyCode alternate = KeyCode.None, KeyCode alternate2 = KeyCode.None)
    {
        enumVal = axisVal;
        axisName = axis;
        split = splitValue;
        inverted = invert;
        alt = alternate;
        alt2 = alternate2;
    }
}
