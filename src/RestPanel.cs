/*
 * Lets the player rest or fish for 1 to 12 hours chosen on a slider. StartRest locks the controls
 * and sets hoursLeft. Update then calls Rest each frame; Rest counts delay down and calls
 * TimeChange once per hour until hoursLeft reaches 0. Each hour's health and food messages are
 * stacked and shown as popups one at a time, and resting waits while popup is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RestPanel : MonoBehaviour
{
	public GameObject menuPanel;
	public UISlider slider;
    public UIButton restButton;
    public UIButton backButton;
    public UIButton stopButton;
	public UIButton fishButton;
	public SpriteText restingText;
	private string lastRestText;
    public HealthBars health;
    public AudioClip tickSound;
    public AudioClip changeSound;
	public GameObject popUpPrefab;
	public SpriteText foodText;
	public SpriteText timeText;
	public SpriteText zombieActivityText;
	public UIButton minusButton;
	public UIButton plusButton;
	
	private float[] lastNum;
	private int index = 0;
	
	private float delay;
	private int hoursLeft;
	[HideInInspector]
	public int hours = 0;
	public bool popup = false;
	private Stack<string> _displayText;
	
	private void Awake()
	{
		_displayText = new Stack<string>();
		lastNum = new float[4];
	}
	
	private void OnEnable()
	{
        restButton.gameObject.SetActive(true);
        backButton.gameObject.SetActive(true);
		fishButton.gameObject.SetActive(Stats.bOwnsFinalCut);
        stopButton.gameObject.SetActive(false);
		restingText.Text = "How long would you like to rest?";
		UpdateInfo();
	}
	
	public void UpdateInfo()
	{
		foodText.Text = "Food: " + (Stats.Food == 0 ? new Color(0.49411765f, 0.22352941f, 0.32156864f): Color.white) + Stats.Food.ToString();
		
		if(timeText != null)
		{
			bool am = true;
			// Converts the 0–23 hour to 12-hour form: 0 shows 12 a.m., 12 shows 12 p.m. and 13
			// shows 1 p.m.
			int newVal = Stats.Time;
			if(newVal >= 12)
			{
				newVal -= 12;
				am = false;
			}
			if(newVal == 0)
				{newVal = 12;}
			if(am)
			{
				timeText.Text = "Time: " + newVal + " a.m.";
			}
			else
			{
				timeText.Text = "Time: " + newVal + " p.m.";
			}
		}
		if(zombieActivityText != null)
		{
			// The bands are: 22 through 2 Deadly, 3–6 and 18–21 High, 7–9 and 15–17 Medium, and
			// 10–14 Low.
			if(Stats.Time <= 2 || Stats.Time >= 22)
			{
				zombieActivityText.Text = "Zombie Activity: Deadly";
			}
			else if((Stats.Time >= 3 && Stats.Time <= 6) || (Stats.Time >= 18 && Stats.Time <= 21))
			{
				zombieActivityText.Text = "Zombie Activity: High";
			}
			else if((Stats.Time >= 7 && Stats.Time <= 9) || (Stats.Time >= 15 && Stats.Time <= 17))
			{
				zombieActivityText.Text = "Zombie Activity: Medium";
			}
			else
			{
				zombieActivityText.Text = "Zombie Activity: Low";
			}
		}
	}
	
	public void StartRest()
	{
		// The slider's 0 to 1 range has 12 stops; a value of 3/11 gives 3 + 1 = 4 hours.
		hoursLeft = Mathf.RoundToInt(slider.Value * 11) + 1;
		delay = 4;
		slider.controlIsEnabled = false;
		minusButton.controlIsEnabled = false;
		plusButton.controlIsEnabled = false;
        restButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
		fishButton.gameObject.SetActive(false);
        stopButton.gameObject.SetActive(true);
		
		restingText.Text = "Resting";
		for(int i = 0; i < delay; i++)
		{
			restingText.Text += ".";
		}
		lastRestText = restingText.Text;
		
		SkullInfo.Instance.ResetProgress(eSkull.Travel_No_Rest);
	}
	
	public void StopRest()
	{
		hoursLeft = 0;
		slider.controlIsEnabled = true;
		minusButton.controlIsEnabled = true;
		plusButton.controlIsEnabled = true;
        restButton.gameObject.SetActive(true);
        backButton.gameObject.SetActive(true);
		fishButton.gameObject.SetActive(Stats.bOwnsFinalCut);
        stopButton.gameObject.SetActive(false);
		restingText.Text = "How long would you like to rest?";
	}
    
    public void Rest()
    {
		restingText.Text = "Resting";
		// Adds one dot for each started unit of delay. At a delay of 3.2 the loop runs four times,
		// and the space loop pads 0.8 to one space. The tick plays only when this text changes.
		for(int i = 0; i < delay; i++)
		{
			restingText.Text += ".";
		}
		for(int i = 0; i < 4 - delay; i++)
		{
			restingText.Text += " ";
		}
		if(delay <= 0)
		{
			TimeChange();
			if(hoursLeft == 0)
			{
				StopRest();
			}
		}
		else if(lastRestText != restingText.Text)
		{
			AudioManager.Instance.PlaySoundEffect(tickSound);
			lastRestText = restingText.Text;
		}
        // Delay falls by 1.5 per second, so each hour lasts about 4 / 1.5 ≈ 2.7 seconds.
        delay -= Time.deltaTime * 1.5f;
    }
	
    public void AddHour()
    {
        // One step of 1/11 on the slider is one hour.
        slider.Value = slider.Value + 1.0f / 11;
    }
 
    public void SubtractHour()
    {
        slider.Value = slider.Value - 1.0f / 11;
    }
	
	private void Update()
	{
		if(!popup)
		{
			// Queued messages come before resting, so hours stop advancing until each popup is
			// closed.
			if(_displayText.Count > 0)
			{
				CreatePopup(_displayText.Pop());
			}
            else if(hoursLeft > 0)
            {
            	Rest();
            }
		}
	}
		
	private void FixedUpdate()
	{
        // Once the slider value has held for four fixed steps (lastNum keeps the last four), it
        // snaps to the nearest stop and its label shows the hours.
        if(slider.Value == lastNum[0] && 
			slider.Value == lastNum[1] && 
			slider.Value == lastNum[2] && 
			slider.Value == lastNum[3])
        {
            int newPos = Mathf.RoundToInt(slider.Value * 11);
            slider.Text = (newPos + 1) + " hours";
            slider.Value = newPos / 11f;
        }
        lastNum[index] = slider.Value;
        index++;
        if (index > 3)
        {
            index = 0;
        }
	}
    
	public void TimeChange()
	{
		AudioManager.Instance.PlaySoundEffect(changeSound);
		Stack<string> message;
		string fMessage = null;
		if(GameManager.AtCity)
		{
			message = Stats.IncrementHealth(eTimeChange.City);
		}
		else
		{
			message = Stats.IncrementHealth(eTimeChange.Rest);
		}
		// Update pops this stack, so the food message, pushed last, is shown first.
		foreach(string s in message)
		{
			if(s != null){_displayText.Push(s);}
		}				
		fMessage = Stats.IncrementFood();
			if(fMessage != null){_displayText.Push(fMessage);}
			
		Stats.IncrementTime();
		// Progress is saved after every hour.
		Stats.Save(true, true);
		UpdateInfo();
		health.UpdateHealthDisplay();
		delay = 4;
		hoursLeft--;
		slider.Text = hoursLeft + " hours";
		// Moves the slider to the hours left; with 3 left it sits at 2/11, the "3 hours" stop.
		slider.Value = ((hoursLeft - 1) / 11f);
		restingText.Text = "Resting    ";
		lastRestText = restingText.Text;
	}
	
	/// <summary>
	/// The popup gets a link back here so its Close can clear popup and let resting resume.
	/// </summary>
	public void CreatePopup(string text)
	{
		popup = true;
		GameObject go = (GameObject) Instantiate(popUpPrefab);
		go.GetComponentInChildren<BTButton>().Text = text;
		go.GetComponent<RoadPopup>().restPanel = this;
	}

	public void GoFish()
	{
		GameManager.hoursFishing = Mathf.RoundToInt(slider.Value * 11) + 1;
		GameManager.Transition("Fishing");
	}
}
