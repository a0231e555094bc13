/*
 * Runs the game-over tombstone. Awake shows player one's name and plays the game-over sound, and
 * Update opens the popup two game-time seconds later. From the popup, WriteEpitaph reveals three
 * text fields and SkipEpitaph goes straight to the scoring object. Committing each field moves
 * focus down the list, and EnterEpitaph turns the three lines into the shown epitaph, stores the
 * grave in Stats and saves it. Next hides this object and shows scoring.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndTombstone : MonoBehaviour
{
	public GameObject start;
	public SpriteText hereLies;
	public GameObject popup;
	public UITextField field1;
	public UITextField field2;
	public UITextField field3;
	public SpriteText epitaph;
	public GameObject doneButton;
	public GameObject nextButton;
	public GameObject twitterButton;
	/// <summary>
	/// Seconds of GameManager.GameTime, counted from the lastTick set in Awake, that must pass
	/// before Update may open the popup.
	/// </summary>
	private float startDelay = 2f;
	private Vector3 startPosition;
	
	public Vector3 typingPosition;
		
	public GameObject scoring;
	
	public AudioClip gameOverSound;
	
	
	private float lastTick;
	// Use this for initialization
	void Awake() 
	{
		startPosition = this.transform.position;
		hereLies.Text = "Here lies\n"+Stats.players[0].playerName;
		
		start.SetActive(true);
		
		lastTick = GameManager.GameTime;
		
		AudioManager.Instance.PlaySoundEffect(gameOverSound);
		
		doneButton.SetActive(false);
		
		// Focus delegates are added only on platforms with an on-screen keyboard, so focusing a
		// field opens that keyboard there; commit delegates are added on every platform.
		if(Platform.HasOnScreenKeyboard())
		{
			field1.AddFocusDelegate(OnTextFieldFocus);
			field2.AddFocusDelegate(OnTextFieldFocus);
			field3.AddFocusDelegate(OnTextFieldFocus);
		}
		field1.AddCommitDelegate(OnTextEntered);
		field2.AddCommitDelegate(OnTextEntered);
		field3.AddCommitDelegate(OnTextEntered);
	}
	
	void OnTextFieldFocus(UITextField textField)
	{
		Platform.ShowKeyboard("Keyboard", textField.Text, textField, OnShowKeyboardComplete, OnTextEntryCanceled);
	}
	
	void OnTextEntryCanceled(UITextField textField)
	{
		UIManager.instance.FocusObject = null;
	}
	
	void OnShowKeyboardComplete(string text, UITextField textField)
	{
		textField.Text = text.Replace("~","-");
		textField.Commit();

		// With a controller or physical keyboard, focus is cleared after the on-screen keyboard
		// closes, so RepositionWhenTyping, when called, restores startPosition.
		if(ControllerProfiles.getInstance().ControllerType == ControlType.Controller || ControllerProfiles.getInstance().ControllerType == ControlType.Keyboard)
		{
			UIManager.instance.FocusObject = null;
		}
	}
	
	void OnTextEntered(IKeyFocusable focusable)
	{
		// A commit on field1 or field2 moves focus to the next field, but only if that field is
		// still empty. A commit on field3 finishes the epitaph only on platforms without an
		// on-screen keyboard.
		UITextField nextField = null;
		if(focusable == field1)
		{
			nextField = field2;
		}
		else if(focusable == field2)
		{
			nextField = field3;
		}
		else if(focusable == field3 && !Platform.HasOnScreenKeyboard())
		{
			EnterEpitaph();
		}
				
		if(nextField != null && string.IsNullOrEmpty(nextField.Text))
		{
			UIManager.instance.FocusObject = nextField;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Opens the popup once: after the popup or the epitaph becomes active, this condition
		// stays false.
		if(!popup.activeInHierarchy && !epitaph.gameObject.activeInHierarchy
			&& lastTick + startDelay < GameManager.GameTime)
		{
			popup.SetActive(true);
		}
	}
	
	public void RepositionWhenTyping()
	{
		if(UIManager.instance.FocusObject == null)
		{
			this.transform.position = startPosition;
		}
		else
		{
			this.transform.position = typingPosition;
		}
	}

	public void EnterEpitaph()
	{
		// The displayed epitaph shows the three lines as typed, one per line.
		epitaph.Text  = field1.Text+"\n"+field2.Text+"\n"+field3.Text;
		field1.gameObject.SetActive(false);
		field2.gameObject.SetActive(false);
		field3.gameObject.SetActive(false);
		doneButton.SetActive(false);
		nextButton.SetActive(true);
		twitterButton.SetActive(Platform.HasTwitter() && Stats.Twitter);

        // Tildes become dashes before the text goes into the grave strings below, which join their
        // lines with "&n&".
        field1.Text = field1.Text.Replace("~", "-");
        field2.Text = field2.Text.Replace("~", "-");
        field3.Text = field3.Text.Replace("~", "-");

		if(!Stats.Endless)
		{
			Stats.MyGrave = "Here lies&n&"+Stats.players[0].playerName+"&n&"+field1.Text+"&n&"+field2.Text+"&n&"+field3.Text;
			Stats.MyGraveDistance = Stats.Distance;
			
			 // One equipped car part is picked at random from the non-null slots; with none
			 // equipped, MyCarup keeps its previous value.
			 List<CarUp> list = new List<CarUp>();
			
			if(Stats.FrontCarPart != null)
			{
				list.Add(Stats.FrontCarPart);
			}
			if(Stats.TopCarPart != null)
			{
				list.Add(Stats.TopCarPart);
			}
			if(Stats.BottomCarPart != null)
			{
				list.Add(Stats.BottomCarPart);
			}
			if(Stats.BackCarPart != null)
			{
				list.Add(Stats.BackCarPart);
			}
			if(Stats.MiscCarPart != null)
			{
				list.Add(Stats.MiscCarPart);	
			}
			if(list.Count > 0)
			{
				Stats.MyCarup = list[Random.Range(0,list.Count)].name;
			}
		}
		else
		{
			Stats.EndlessGrave = "Here lies&n&"+Stats.players[0].playerName+"&n&"+field1.Text+"&n&"+field2.Text+"&n&"+field3.Text;
			Stats.EndlessGraveDistance = Stats.Distance;	
		}
	
		Stats.SaveGrave(true);
	}
	
	public void WriteEpitaph()
	{
		popup.SetActive(false);
		field1.gameObject.SetActive(true);
		field2.gameObject.SetActive(true);
		field3.gameObject.SetActive(true);
		doneButton.SetActive(true);
		if(!Platform.HasOnScreenKeyboard())
		{
			UIManager.instance.FocusObject = field1;
		}
		
		epitaph.gameObject.SetActive(true);
	}
	
	public void SkipEpitaph()
	{
		Next();
	}
	
	public void Next()
	{
		scoring.SetActive(true);
		this.gameObject.SetActive(false);
	}
	
	public void Tweet()
	{
		string tweet = "Here lies "+Stats.players[0].playerName+" - "+ field1.Text + " - " + field2.Text + " - " + field3.Text +" #OrganTrail";
        Application.OpenURL(CoreStuff.TwitterBaseURL + System.Uri.EscapeDataString(tweet));
	}
}
