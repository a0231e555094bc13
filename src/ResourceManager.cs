/*
 * Holds the hour pool that every resource bar draws from and shows the remaining hours each frame.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public ResourceBar _currentBar;
    public SpriteText _currentHoursText;
    public int TotalHours = 0;
    public int CurrentHours = 0;

    void OnDestroy()
    {
        _currentBar = null;
        _currentHoursText = null;
    }

    void Start()
    {
        // Difficulty 1 to 4 gives 18, 12, 8 or 4 hours; any other value leaves TotalHours
        // unchanged.
        switch (Stats.Difficulty)
        {
            case 1:
                TotalHours = 18;
                break;
            case 2:
                TotalHours = 12;
                break;
            case 3:
                TotalHours = 8;
                break;
            case 4:
                TotalHours = 4;
                break;
        }
    }

    void Update()
    {
        _currentHoursText.Text = (TotalHours - CurrentHours) + string.Empty;
    }
}
