/*
 * Asks for the party leader's name; where an on-screen keyboard exists, focusing the field opens
 * it and the typed text is committed back. A valid committed name clears all player slots, creates
 * the leader and moves to the next panel; an invalid one only drops focus.
 */
using UnityEngine;

public class NameEntryPlayer : MonoBehaviour {

	[SerializeField] private UITextField playerNameEntry;
	[SerializeField] private GameObject tapToType;
	[SerializeField] private BetterPanelManager panelManager;
	[SerializeField] private GameObject nextPanel;
	
	// Use this for initialization
	void Awake () {
		if(Platform.HasOnScreenKeyboard()){
			playerNameEntry.AddFocusDelegate(OnTextFieldFocus);
		}
		
		playerNameEntry.AddCommitDelegate(OnFirstNameEntered);
	}
	
	void OnEnable() {
		playerNameEntry.Text = string.Empty;
		UIManager.instance.FocusObject = null;
		GlobalGamepadHandler.forceCursorOntoWidget(null);
	}

	// Update is called once per frame
	void Update () {
		
		// Once the field gains focus the hint is hidden, and Update never shows it again.
		if (UIManager.instance.FocusObject == playerNameEntry) {
				tapToType.SetActive(false);
		}
	}
	
	void OnFirstNameEntered(IKeyFocusable focusable){
		PlayerNameEntered(playerNameEntry.Text, focusable as UITextField);
	}
	
	void OnTextFieldFocus(UITextField textField){
		Platform.ShowKeyboard("Keyboard", textField.Text, textField, OnShowKeyboardComplete, OnTextCanceled);
	}
	
	void OnShowKeyboardComplete(string text, UITextField textField){
		textField.Text = text;
		textField.Commit();
		if(ControllerProfiles.getInstance().ControllerType == ControlType.Controller ||
			ControllerProfiles.getInstance().ControllerType == ControlType.Keyboard){
			UIManager.instance.FocusObject = null;
		}
	}
	
	void OnTextCanceled(UITextField textField){
		UIManager.instance.FocusObject = null;
	}
	
	/// <summary>
	/// Writes the name back into the field and drops focus; only a name with something besides
	/// spaces clears every player slot, stores "~" as "-", creates the leader and advances.
	/// </summary>
	void PlayerNameEntered(string nameEntry, UITextField textField){
		textField.Text = nameEntry;
		string nameEntered = nameEntry;
		UIManager.instance.FocusObject = null;
		if(IsNameValid(nameEntered)){
			for(int i = 0; i < BTConstants.personCount; ++i){
				Stats.players[i] = null;
			}
			
			nameEntered = nameEntered.Replace("~","-");
			
			Stats.NewPlayer(nameEntered);
			panelManager.BringIn(nextPanel);
		}
	}
	
	/// <summary>
	/// Only the space character is stripped, so a name of spaces alone is invalid.
	/// </summary>
	bool IsNameValid(string name){
		return !string.IsNullOrEmpty(name.Replace(" ", string.Empty));
	}
}
