/*
 * Runs a party naming screen in which a single UITextField is placed over the SpriteText labels in
 * names, any of which may be left unassigned. A non-blank leader entry clears Stats.players,
 * creates the leader through Stats.NewPlayer, writes it into leaderNameText and brings in
 * othersPanel. Party slots are then edited one at a time, and a currentlyEditingIndex of -1 means
 * no slot is open. Yes creates a player for each assigned label; when Stats.Endless is set, it
 * also applies the enabled endless modifiers and saves, then chooses the next screen. Random names
 * come from a cached shuffled copy of randomNames, and each chosen name is recorded in _usedNames.
 */
using UnityEngine;
using System.Collections.Generic;

public class NamingSkipTutorial : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means no slot is open, which makes doneEditingName do nothing.
    /// </summary>
    private int currentlyEditingIndex = -1;

    private List<string> _usedNames = new List<string>();
    private List<string> _scrambledNames = null;
    /// <summary>
    /// A repeated entry gives that name more copies in the list that is shuffled.
    /// </summary>
    private string[] randomNames = new string[] { "Mira T.", "Mira T.", "Mira T.", "Mira T.", "Mira T.", "Gorp", "Gorp", "Gorp", "Gorp", "Quill", "Quill", "Quill", "Quill", "Quill", "Odo", "Lex P.", "Corwin", "Ned F.", "Barnaby", "Osric", "Grumpy Gus", "Wilhelmina", "Petra", "Fergus", "Thaddeus", "Rocco", "Ambrose", "Cyril", "Posy", "Delphine", "Marisol", "Ingrid", "Tilly", "Pudge", "Hollis", "Wren", "Juniper", "Bertram", "Crandall", "Zinnia", "Rosalind", "Virgil", "Opal", "Beatrix", "Fen", "Cosmo" };

    public SpriteText[] names = new SpriteText[5];
    public BetterPanelManager panelManager;
    public GameObject othersPanel;
    public GameObject correctPanel;
    public GameObject firstNamePanel;
    public UIButton noButton;
    public UIButton yesButton;
    public GameObject tapToType;

    public BetterPanelManager mainPanelManager;
    public GameObject carPickPanel;
    public SpriteText leaderNameText;
    public GameObject numText;

    public bool randomizeFirst = false; //allows for random first name at start of game
    public bool randomizeAllButFirst = false;

    private const float TEXT_OFFSET_X = 0f;
    private const float TEXT_OFFSET_Y = -17.5f;

    public GameObject keyboardInstructionsObj;

	public AutoSpriteControlBase startGamepadCursorOnWidget;
	
	// Use this for initialization
    void Awake()
    {
        if (noButton != null)
            noButton.scriptWithMethodToInvoke = this;
        if (yesButton != null)
            yesButton.scriptWithMethodToInvoke = this;

        // Slot 0 is drawn first and marked as used, so RandomizeAllNamesExceptTheFirst cannot give
        // the party slots the same name.
        if( this.randomizeFirst ) {
            this.RandomizeName(0);
        }

        if( this.randomizeAllButFirst ) {
            this.RandomizeAllNamesExceptTheFirst();
        }
	}

    private void OnEnable()
    {
        UIManager.instance.FocusObject = null;
        // numText is shown only when slot 1 has a label assigned.
        if ( names[1] != null ) {
            numText.SetActive(true);
        }
        else {
            numText.SetActive(false);
        }
		
		// With no start widget set, the gamepad cursor is left where it was.
		if( startGamepadCursorOnWidget != null ) {
			GlobalGamepadHandler.forceCursorOntoWidget(startGamepadCursorOnWidget);
		}
    }

    // Update is called once per frame
    void Update()
    {
        if (correctPanel != null)
            correctPanel.SetActive(true);

        if (yesButton != null)
        {
            bool allNamesValid = true;
            // Unassigned slots are skipped. The confirm button shows only while every assigned
            // label has text whose first character is not '?'.
            for (int i = 0; i < names.Length; ++i)
            {
                if (names[i] == null) { // optional button extensions
                    continue;
                }
                if (string.IsNullOrEmpty(names[i].Text) || names[i].Text[0] == '?')
                {
                    allNamesValid = false;
                    break;
                }
            }

            yesButton.gameObject.SetActive(allNamesValid);
        }

        //Tap area to type visibility
        if (UIManager.instance.FocusObject == GetComponent<UITextField>())
        {
            if (tapToType != null) {
                tapToType.SetActive(false);
            }
            
            if (keyboardInstructionsObj != null) {
                keyboardInstructionsObj.SetActive(true);
            }
        }
        else if (keyboardInstructionsObj != null)
        {
            keyboardInstructionsObj.SetActive(false);
        }
	}

    private void FirstNameEnter()
    {
        UITextField textField = GetComponent<UITextField>();
        string name = textField.Text;
        // Text made only of spaces is ignored.
        if (name.Replace(" ", string.Empty) != string.Empty)
        {
            Stats.players[0] = null;
            Stats.players[1] = null;
            Stats.players[2] = null;
            Stats.players[3] = null;
            Stats.players[4] = null;
            // Every '~' becomes '-' before the name reaches Stats. Slot 0's label is not written
            // here; the leader name goes to leaderNameText with a "Leader: " prefix.
            name = name.Replace("~", "-");
            Stats.NewPlayer(name);
            
            gameObject.SetActive(false);
            GetComponent<UITextField>().Text = string.Empty;
            panelManager.BringIn(othersPanel);
            
            UIManager.instance.FocusObject = null;
            leaderNameText.Text = "Leader: " + name;
        }
    }

    private void NameEnter()
    {
        UITextField textField = GetComponent<UITextField>();
        string name = textField.Text;
        if (name.Replace(" ", string.Empty) != string.Empty)
        {
            this.doneEditingName();
        }
    }

    /// <summary>
    /// Clears every assigned label, the field and all five Stats.players entries. It then moves the
    /// field up, resets the leader prompt text and brings back firstNamePanel.
    /// </summary>
    public void ReEnterNames()
    {
        //go back to us
        foreach (SpriteText text in names)
        {
            if (text != null)
            {
                text.Text = string.Empty;
            }
        }

        GetComponent<UITextField>().Text = string.Empty;

        Stats.players[0] = null;
        Stats.players[1] = null;
        Stats.players[2] = null;
        Stats.players[3] = null;
        Stats.players[4] = null;
		
		if (names[1] != null) names[1].Text= string.Empty;
		if (names[2] != null) names[2].Text= string.Empty;
		if (names[3] != null) names[3].Text= string.Empty;
		if (names[4] != null) names[4].Text= string.Empty;

        // The move is relative, so each call shifts the field a further 95.25 units up from
        // wherever it is.
        transform.localPosition += new Vector3(0, 95.25f, 0);

        UIManager.instance.FocusObject = null;
        leaderNameText.Text = "Who is the party leader?";
        panelManager.BringIn(firstNamePanel);
    }

    public void Yes()
    {
        for (int i = 0; i < names.Length; ++i)
        {
            SpriteText spriteText = names[i];
            // An unassigned slot creates no player, so its Stats.players entry stays as it was.
            if (spriteText != null) { // optional name prompts
                string theName = spriteText.Text;
                Stats.CreatePlayerAtIndex(theName, i);
            }
        }

        // Endless runs apply the modifiers to the freshly created party, then clear the tutorial
        // state and distance and save before leaving.
        if (Stats.Endless)
        {
            if (EndlessModifiers.Instance.FindModifier("Infected Party").bOn)
            {
                // Runs over all of Stats.players, skipping entries for slots that were not created.
                foreach (PartyMember pm in Stats.players)
                {
                    if (pm != null)
                        pm.Infect(true);
                }
            }
            if (EndlessModifiers.Instance.FindModifier("Baby On Board").bOn)
            {
                Stats.Baby = true;
            }
            if (EndlessModifiers.Instance.FindModifier("Lone Protagonist").bOn)
            {
                // The loop starts at 1, so the leader in slot 0 is the only one left alive.
                for (int i = 1; i < Stats.players.Length; i++)
                {
                    if (Stats.players[i] != null) Stats.players[i].Kill();
                }
            }
            Stats.bTutorial = false;
            Stats.TutorialState = 0;
            Stats.Distance = 0;
            Stats.Save(true, true);
        }

        // Final Cut owners pick a car first. Everyone else goes straight to Road in endless mode
        // or to Inventory otherwise.
        if (Stats.bOwnsFinalCut)
        {
            mainPanelManager.BringIn(carPickPanel);
        }
        else if (Stats.Endless)
        {
            GameManager.Transition("Road", false);
        }
        else
        {
            GameManager.Transition("Inventory", false);
        }
    }
	
	public void RandomizeName1()
	{
		RandomizeName(0);
	}
	public void RandomizeName2()
	{
		RandomizeName(1);
	}
	public void RandomizeName3()
	{
		RandomizeName(2);
	}
	public void RandomizeName4()
	{
		RandomizeName(3);
	}
	public void RandomizeName5()
	{
		RandomizeName(4);
	}

    public void onBtn2Select()
    {
        onNameButtonSelected(1);
    }

    public void onBtn3Select()
    {
        onNameButtonSelected(2);
    }

    public void onBtn4Select()
    {
        onNameButtonSelected(3);
    }

    public void onBtn5Select()
    {
        onNameButtonSelected(4);
    }


    /// <summary>
    /// Both the field and the label are cleared, so choosing a slot starts from an empty name, and
    /// the field always takes UI focus.
    /// </summary>
    public void startEditingNameByIndex(int index)
    {
		GlobalGamepadHandler.forceCursorOntoWidget(null);
		
        UITextField textField = GetComponent<UITextField>();
        SpriteText textFieldSpriteText = textField.spriteText;
        UIManager.instance.FocusObject = textField;

        SpriteText text = names[index];
        textField.Text = string.Empty;
        text.Text = string.Empty;


        Vector3 textFieldPos = textField.transform.position;
        Vector3 theTextSpritePos = textFieldSpriteText.transform.position;
        // This is the offset from the field's sprite text to the field, pushed 17.5 units lower.
        // With the field at (0,0) and its sprite at (5,2), a label at (10,40) moves the field to
        // (5,20.5), so its text sits at (10,22.5).
        Vector2 offset = new Vector2(textFieldPos.x - theTextSpritePos.x, textFieldPos.y - theTextSpritePos.y + TEXT_OFFSET_Y);


        Vector3 newPos = text.transform.position;
        newPos.Set(newPos.x + offset.x, newPos.y + offset.y, newPos.z);
        textField.transform.position = newPos;

        currentlyEditingIndex = index;
    }

    public void doneEditingName()
    {
        // Nothing is written when no slot is open, so a second call after a commit changes
        // nothing.
        if (this.currentlyEditingIndex == -1) {
            return;
        }

        UITextField textField = GetComponent<UITextField>();
        string value = textField.Text;

        reallySetNameData(value, currentlyEditingIndex);

        textField.Text = string.Empty;
        // The index goes back to -1 so the same text is not committed twice.
        this.currentlyEditingIndex = -1;
    }

    /// <summary>
    /// Opens the chosen slot directly. Text typed for a previously open slot and not committed
    /// through doneEditingName is cleared by startEditingNameByIndex.
    /// </summary>
    public void onNameButtonSelected(int index)
    {
        this.startEditingNameByIndex(index);
    }


    public string RandomizeName(int index)
    {
        // An unassigned slot returns null, so RandomizeAllNamesExceptTheFirst leaves it out of the
        // used list.
        SpriteText textField = names[index];

        if (textField == null)
        {
            return null;
        }

        string theName = this.getRandomUnusedName();

        textField.Text = theName;

        reallySetNameData(theName, index);

        return theName;
    }

    public void reallySetNameData(string theName, int index)
    {
        this.names[index].Text = theName;
    }

    public void RandomizeAllNamesExceptTheFirst()
    {
        //go through them
        List<string> namesToMarkAsUsed = new List<string>();
        // Each draw marks its name as used at once, so the slots get different names until the
        // list runs out.
        for( int i = 1; i < this.names.Length; i++ ) {
            string newName = this.RandomizeName(i);
            if( newName != null ) {
                namesToMarkAsUsed.Add(newName);
            }
        }


        // Clearing and re-marking leaves only the names drawn here in _usedNames. This drops slot
        // 0's name from Awake and makes the next draw reshuffle.
        this.clearNamesMarkedAsUsed();

        foreach( string usedName in namesToMarkAsUsed ) {
            this.markNameAsUsed(usedName);
        }
    }




    #region RANDOM_NAMING_UTILS



    protected void markNameAsUsed(string usedName)
    {
        this._usedNames.Add(usedName);
    }

    protected void clearNamesMarkedAsUsed()
    {
        this._usedNames.Clear();
        this.resetScrambledNames();
    }

    protected void resetScrambledNames()
    {
        this._scrambledNames = null;
    }

    /// <summary>
    /// Takes the first cached entry not yet used. When none is left, it returns "[Nameless]" and
    /// marks that as used too.
    /// </summary>
    protected string getRandomUnusedName(bool markAsUsedImmediately = true)
    {
        List<string> scrambled = this.getScrambledRandomNames();
		
		string theName = "[Nameless]";
		foreach( string str in scrambled ) {
			if( !_usedNames.Contains(str) ) {
				theName = str;
				break;
			}
		}
		
		if( markAsUsedImmediately ) {
			this.markNameAsUsed(theName);
		}
		
		return theName;
    }

    protected List<string> getScrambledRandomNames()
    {
        // The list is built once and reused, so draws follow one order until resetScrambledNames
        // clears it.
        if( this._scrambledNames == null ) {
            this._scrambledNames = new List<string>(this.randomNames);
            this._scrambledNames = GamepadUtil.Shuffle(this._scrambledNames) as List<string>;
        }
		
		return this._scrambledNames;
    }




    #endregion
}
