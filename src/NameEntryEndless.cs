/*
 * A two-phase name screen for endless mode: while playerEnter is true only the leader field is
 * shown, and a valid committed leader name creates the leader and switches to the party fields.
 * Update rebuilds the visible state every frame from playerEnter, the focused field and the
 * displayed names, and shows the Yes button only when every party name is valid and no field is
 * focused. Yes creates the party members, applies endless modifiers to them and picks the next
 * scene or panel; No clears everyone and returns to the leader phase.
 */
using UnityEngine;

public class NameEntryEndless : MonoBehaviour {

	[SerializeField] private UITextField playerNameEntry;
	[SerializeField] private GameObject tapToType;
	[SerializeField] private UITextField[] partyNameEntries;
	[SerializeField] private GameObject[] partyTapToType;
	[SerializeField] private GameObject confirmationRoot;
	[SerializeField] private UIButton noButton;
	[SerializeField] private UIButton yesButton;
	[SerializeField] private GameObject numberDisplay;
	[SerializeField] private BetterPanelManager panelManager;
	[SerializeField] private GameObject nextPanel;
	[SerializeField] private SpriteText leaderNameText;
	
	private bool bQueuedName = false;
	private bool playerEnter = true;
	private int QueuedIndex = -1;

	// Use this for initialization
	void Awake () {
		// The focus delegate, which opens the platform keyboard, is added only where an on-screen
		// keyboard exists; commit delegates are added everywhere.
		if(Platform.HasOnScreenKeyboard()){
			playerNameEntry.AddFocusDelegate(OnTextFieldFocus);
		}
		playerNameEntry.AddCommitDelegate(OnFirstNameEntered);
		if (noButton != null) {
				noButton.scriptWithMethodToInvoke = this;
		}
		if (yesButton != null) {
				yesButton.scriptWithMethodToInvoke = this;
		}
		for(int i = 0; i < partyNameEntries.Length; ++i) {
			if(Platform.HasOnScreenKeyboard()){				
				partyNameEntries[i].AddFocusDelegate(OnTextFieldFocus);
			}
			partyNameEntries[i].AddCommitDelegate(OnPartyNameEnteredDesktop);
		}
	}
	
	void OnTextFieldFocus(UITextField textField){
		// The typed text comes back through OnShowKeyboardComplete; cancelling goes to
		// OnTextEntryCanceled.
		Platform.ShowKeyboard("Keyboard", textField.Text, textField, OnShowKeyboardComplete, OnTextEntryCanceled);
	}
	
	void OnShowKeyboardComplete(string text, UITextField textField){
		textField.Text = text;
		// Committing the field lets the commit handler added in Awake act on the new text.
		textField.Commit();
		if(ControllerProfiles.getInstance().ControllerType == ControlType.Controller ||
			ControllerProfiles.getInstance().ControllerType == ControlType.Keyboard){
			UIManager.instance.FocusObject = null;
		}
	}
	
	/// <summary>
	/// Runs when the leader field is committed; an invalid name leaves playerEnter true, so the
	/// screen stays in the leader phase.
	/// </summary>
	void OnFirstNameEntered(IKeyFocusable focusable){
		UITextField textField = focusable as UITextField;
		string nameEntered = textField.Text;
		UIManager.instance.FocusObject = null;
		if(IsNameValid(nameEntered)){
			for(int i = 0; i < BTConstants.personCount; ++i){
				// Every player slot is cleared before NewPlayer so no party from an earlier
				// attempt is kept.
				Stats.players[i] = null;
			}
			
			// Any "~" in the name is stored as "-".
			nameEntered = nameEntered.Replace("~","-");
			
			Stats.NewPlayer(nameEntered);
			
			UIManager.instance.FocusObject = null;
			for(int i = 0; i < partyNameEntries.Length; ++i) {
				partyNameEntries[i].Text = string.Empty;
				partyTapToType[i].SetActive(true);
			}
			
			leaderNameText.Text = "Leader: " + nameEntered;
			// From the next Update on, the screen shows the party fields and the confirmation
			// controls.
			playerEnter = false;
			
		}
	}
	
	void OnTextEntryCanceled(UITextField textField){
		UIManager.instance.FocusObject = null;
	}
	//Keyboard Way
	void OnPartyNameEnteredDesktop(IKeyFocusable focusable) {
		for(int i = 0; i < partyNameEntries.Length - 1; ++i) {
			if (partyNameEntries[i] == focusable) {
				UITextField nextField = partyNameEntries[i+1];
				if(string.IsNullOrEmpty(nextField.Text)){
					UIManager.instance.FocusObject = nextField;
				}
				break;
			}
		}
	}
	
	void OnEnable() {
		playerNameEntry.Text = string.Empty;
		UIManager.instance.FocusObject = null;
		GlobalGamepadHandler.forceCursorOntoWidget(null);
		yesButton.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		// Starts true and is cleared by any invalid or focused party field below; it is only used
		// in the party phase.
		bool allNamesEntered = true;
		
		if (playerEnter) {
			playerNameEntry.gameObject.SetActive (true);
			// Reads the displayed child text named "control_text", which must exist under the
			// field.
			SpriteText mText = playerNameEntry.transform.FindChild ("control_text").GetComponent<SpriteText>();
			if (!IsNameValid (mText.Text)) {
				tapToType.SetActive (true);
			} else {
				tapToType.SetActive (false);
			}
			// While the leader field has focus, the hint is hidden even if the text is still
			// empty.
			if (UIManager.instance.FocusObject == playerNameEntry) {
				allNamesEntered = false;
				tapToType.SetActive (false);
			}
			
			for (int i = 0; i < partyNameEntries.Length; i++) {
				partyNameEntries [i].gameObject.SetActive (false);
			}
			
			confirmationRoot.SetActive (false);
			numberDisplay.SetActive (false);
		} else {
			confirmationRoot.SetActive (true);
			playerNameEntry.gameObject.SetActive (false);
			numberDisplay.SetActive (true);
			for (int i = 0; i < partyNameEntries.Length; i++) {
				UITextField textField = partyNameEntries [i];
				textField.gameObject.SetActive (true);
				SpriteText mText = textField.transform.FindChild ("control_text").GetComponent<SpriteText>();
				if (!IsNameValid (mText.Text)) {
					allNamesEntered = false;
					partyTapToType [i].SetActive (true);
				} else {
					Debug.Log ("Name is valid " + mText.Text);
					partyTapToType [i].SetActive (false);
				}
				
				if (UIManager.instance.FocusObject == textField) {
					allNamesEntered = false;
					partyTapToType [i].SetActive (false);
				}
			}
			
			// Yes appears only once every party name is valid and none of the fields is being
			// edited.
			yesButton.gameObject.SetActive (allNamesEntered);
		}
	}
	
	/// <summary>
	/// Only the space character is stripped, so a name made solely of spaces (for example "   ") is
	/// invalid.
	/// </summary>
	bool IsNameValid(string name){

		return !string.IsNullOrEmpty(name.Replace(" ", string.Empty));
	}
	
	/// <summary>
	/// Party members go to indices 1 and up; index 0 already holds the leader from NewPlayer.
	/// </summary>
	public void Yes(){		
		for(int i = 0; i < partyNameEntries.Length; ++i) {
			string name = partyNameEntries[i].GetComponentInChildren<SpriteText>().Text;
			Stats.CreatePlayerAtIndex(name, i+1);
		}
		
		if(Stats.Endless){
			// Modifiers are looked up by exact name; with Infected Party on, every entry in
			// Stats.players is infected.
			if(EndlessModifiers.Instance.FindModifier("Infected Party").bOn){
				foreach(PartyMember teammate in Stats.players){
					teammate.Infect(true);
				}
			}

			if(EndlessModifiers.Instance.FindModifier("Baby On Board").bOn){
				Stats.Baby = true;
			}

			if(EndlessModifiers.Instance.FindModifier("Lone Protagonist").bOn){
				// With Lone Protagonist on, indices 1 to 4 are killed, leaving only the leader
				// alive.
				Stats.players[1].Kill();
				Stats.players[2].Kill();
				Stats.players[3].Kill();
				Stats.players[4].Kill();
			}
			
			Stats.bTutorial = false;
			Stats.TutorialState = 0;
			
			Stats.Distance = 0;
			Stats.Save(true, true);
		}
		
		// Owning the final cut goes to the next panel; otherwise endless runs go to the road and
		// other runs to the inventory.
		if(Stats.bOwnsFinalCut){
			panelManager.BringIn(nextPanel);
		} else if(Stats.Endless){
			GameManager.Transition ("Road", false);
		} else {
			GameManager.Transition ("Inventory", false);	
		}
	}
	
	/// <summary>
	/// Clears all players, including the leader, empties the party texts and returns to the leader
	/// phase on the next Update.
	/// </summary>
	public void No(){
		for(int i = 0; i < BTConstants.personCount; ++i){
			Stats.players[i] = null;
		}
		
		for(int i = 0; i < partyNameEntries.Length; ++i){
			partyNameEntries[i].transform.FindChild("control_text").GetComponent<SpriteText>().Text = string.Empty;
		}
		
		leaderNameText.Text = "Who is the party leader?";
		playerNameEntry.Text = string.Empty;
		playerEnter = true;
		UIManager.instance.FocusObject = null;
	}
}
