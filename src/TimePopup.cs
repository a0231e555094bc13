/*
 * Plays out a number of hours of time passing. For each hour, TimeChange applies health and food
 * changes from Stats, advances and saves the time, and stacks any messages. Update shows queued
 * messages as RoadPopup instances and runs a ticking dot countdown between hours. After the last
 * hour and a short wait, it clears GameManager.bTimePopup and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimePopup : MonoBehaviour {

	public SpriteText timePassesText;
	public SpriteText timeText;
	private string lastTimeText;
    public SpriteText foodText;

    public HealthBars healthBars;

    public GameObject popUpPrefab;

	public AudioClip openSound;
	public AudioClip tickSound;
	public AudioClip changeSound;

    public int hours;

    public eTimeChange timeChange;

	float displayDelay = 3f, doneDelay = 1f;

    public bool popup = false;

    private Stack<string> _displayText;

	// Use this for initialization
	void Awake () 
    {
        SetTime();

		foodText.Text = "Food: " + (Stats.Food == 0 ? new Color(126f/255f, 57f/255f, 82f/255f) : Color.white) + Stats.Food;

        _displayText = new Stack<string>();

		AudioManager.Instance.PlaySoundEffect(openSound);

		timePassesText.Text = "Time passes";
		// One dot is added for each whole step below displayDelay, so 3 gives three dots and 2.4
		// also gives three; storing the text here means the first Update plays no tick.
		for (int i = 0; i < displayDelay; ++i)
		{
			timePassesText.Text += ".";
		}
		lastTimeText = timePassesText.Text;
	}

    void Update()
    {
        if (!popup)
        {
			
            timePassesText.Text = "Time passes";
            for (int i = 0; i < displayDelay; ++i)
            {
                timePassesText.Text += ".";
            }
            // Messages are shown before the countdown continues; CreatePopup sets popup, and this
            // method does nothing while that flag is true.
            if (_displayText.Count > 0)
            {
                CreatePopup(_displayText.Pop());
            }
            else if (displayDelay > 0f)
            {
				// At 1.5 units per second, a dot drops about every two thirds of a second, and
				// each drop plays one tick.
				if (lastTimeText != timePassesText.Text)
				{
					AudioManager.Instance.PlaySoundEffect(tickSound);
					lastTimeText = timePassesText.Text;
				}

                displayDelay -= Time.deltaTime * 1.5f;
            }
            else if (hours > 1)
            {
                --hours;
                displayDelay = 3f;
                TimeChange();
            }
            else if (doneDelay > 0f)
            {
                // doneDelay equals exactly 1 only on the first frame of this branch, because the
                // decrement comes after, so the final change runs once.
                if (doneDelay == 1f)
                {
					TimeChange();
                }

                doneDelay -= Time.deltaTime;
            }
            else
            {
                GameManager.bTimePopup = false;
				Destroy(gameObject);
            }
        }
    }

	public void TimeChange()
	{
		AudioManager.Instance.PlaySoundEffect(changeSound);

        Stack<string> tempStack = new Stack<string>();
        string temp = null;

        // Fishing in a city (Fish) heals as a city stay, like resting there in RestPanel.
        tempStack = Stats.IncrementHealth(timeChange == eTimeChange.Fish ? eTimeChange.City : timeChange);
        foreach (string s in tempStack)
		{
			if (s != null)
			{
                _displayText.Push(s); 
			}
		}
        // A Trade with the Sno-Cone Machine as MiscCarPart skips the food change; every other case
        // calls IncrementFood.
        if (Stats.MiscCarPart != null && timeChange == eTimeChange.Trade)
        {
            if (Stats.MiscCarPart.name == "Sno-Cone Machine")
            {
            }
            else
            {
                temp = Stats.IncrementFood();
            }
        }
        else
        {
            temp = Stats.IncrementFood();
        }
		
		// The food message is pushed after the health messages, so it is popped and shown first.
		if (temp != null)
		{
			_displayText.Push(temp);
        }
        temp = null;

		Stats.IncrementTime();
		Stats.Save(true, true);

		healthBars.UpdateHealthDisplay();

        SetTime();

		foodText.Text = "Food: " + (Stats.Food == 0 ? new Color(126f/255f, 57f/255f, 82f/255f) : Color.white) + Stats.Food;
	}

    /// <summary>
    /// Converts the 24-hour Stats.Time to 12-hour text: 0 becomes 12 a.m., 12 becomes 12 p.m., and
    /// 15 becomes 3 p.m.
    /// </summary>
    public void SetTime()
    {
        bool am = true;
        int hour = Stats.Time;
        if (hour >= 12)
        {
            hour -= 12;
            am = false;
        }
        if (hour == 0)
        {
            hour = 12;
        }
        if (am)
        {
            timeText.Text = hour + " a.m.";
        }
        else
        {
            timeText.Text = hour + " p.m.";
        }
    }

    public void CreatePopup(string text)
    {
        popup = true;
        GameObject temp = Instantiate(popUpPrefab) as GameObject;
        temp.GetComponentInChildren<BTButton>().Text = text;
        temp.GetComponent<RoadPopup>().timePopup = this;
    }
}
