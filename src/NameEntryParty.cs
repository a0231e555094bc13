/*
 * Collects the party member names after the leader has been created, showing the leader name from
 * Stats.players[0] and opening the platform keyboard where one exists. Committing a field moves
 * focus to the next empty one, and Update shows Yes only when every name is valid and no field is
 * focused. Yes creates the party members after the leader and advances; ReEnterNames clears all
 * players and goes back.
 */
using UnityEngine;

public class NameEntryParty : MonoBehaviour {

	[SerializeField] private SpriteText partyLeaderName;
	[SerializeField] private UIButton noButton;
	[SerializeField] private UIButton yesButton;
	[SerializeField] private UITextField[] partyNameEntries;
	[SerializeField] private GameObject[] tapToType;
	[SerializeField] private BetterPanelManager panelManager;
	[SerializeField] private GameObject previousPanel;
	[SerializeField] private GameObject nextPanel;
	
	private bool bQueuedName = false;
	private int QueuedIndex = -1;

	// Use this for initialization
	void Awake () {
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
			partyNameEntries[i].AddCommitDelegate(OnNameEntered);
		}
	}
	
	void OnTextFieldFocus(UITextField textField){
		Platform.ShowKeyboard("Keyboard", textField.Text, textField, OnShowKeyboardComplete, OnTextEntryCanceled);
	}
	
	void OnTextEntryCanceled(UITextField textField){
		UIManager.instance.FocusObject = null;
	}
	
	void OnShowKeyboardComplete(string text, UITextField textField){
		textField.Text = text;
		textField.Commit();
		if(ControllerProfiles.getInstance().ControllerType == ControlType.Controller ||
			ControllerProfiles.getInstance().ControllerType == ControlType.Keyboard){
			UIManager.instance.FocusObject = null;
		}
	}
	
	/// <summary>
	/// Advances focus to the next empty field; committing the last field does nothing.
	/// </summary>
	void OnNameEntered(IKeyFocusable focusable) {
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
		// Reads the leader from slot 0, so a leader must already exist when this panel opens.
		partyLeaderName.Text = Stats.players[0].playerName;
		for(int i = 0; i < partyNameEntries.Length; ++i) {
			partyNameEntries[i].Text = string.Empty;
			tapToType[i].SetActive(true);
		}
		
		// Without an on-screen keyboard, focus goes straight to the first field so typing can
		// start at once.
		if(Platform.HasOnScreenKeyboard()){
			UIManager.instance.FocusObject = null;
		} else {
			UIManager.instance.FocusObject = partyNameEntries[0];
		}
		
		GlobalGamepadHandler.forceCursorOntoWidget(null);
		yesButton.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		bool allNamesEntered = true;
		
		for(int i = 0; i < partyNameEntries.Length; ++i) {
			UITextField textField = partyNameEntries[i];
			
			if(UIManager.instance.FocusObject == textField) {
				allNamesEntered = false;
				// The hint is hidden while a field is focused; Update never shows it again, only
				// OnEnable does.
				tapToType[i].SetActive(false);
			}
			
			// Validity is checked on the displayed child text rather than the field's Text
			// property.
			if(!IsNameValid(textField.GetComponentInChildren<SpriteText>().Text)){
				allNamesEntered = false;
			}
		}
		
		yesButton.gameObject.SetActive(allNamesEntered);
	}
	
	/// <summary>
	/// Only the space character is stripped, so a name of spaces alone is invalid.
	/// </summary>
	bool IsNameValid(string name){

		return !string.IsNullOrEmpty(name.Replace(" ", string.Empty));
	}
	
	public void Yes(){		
		for(int i = 0; i < partyNameEntries.Length; ++i) {
			string name = partyNameEntries[i].GetComponentInChildren<SpriteText>().Text;
			// Party members go to indices 1 and up, after the leader at index 0.
			Stats.CreatePlayerAtIndex(name, i+1);
		}
		panelManager.BringIn(nextPanel);
	}
	
	public void ReEnterNames(){
		// Clears every slot, leader included, so the previous panel starts from no players.
		for(int i = 0; i < BTConstants.personCount; ++i){
			Stats.players[i] = null;
		}
		panelManager.BringIn(previousPanel);
	}
}
