/*
 * Runs the party naming screen. A single UITextField is moved over the five SpriteText labels in
 * names and types into one slot at a time. When firstNamePanel is unset, the component acts as the
 * leader prompt: a non-blank entry resets Stats.players, creates the leader through
 * Stats.NewPlayer and brings in nextPanel. Otherwise it edits slots 1 to 4, and
 * currentlyEditingIndex and wasPreviouslyFilled carry the edit state between FinishedTyping,
 * DoneEditingName and startEditingNameByIndex. Yes turns the finished labels into players. Random
 * names come from a cached shuffled copy of randomNames, and each chosen name is recorded in
 * _usedNames so later draws skip it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Naming : MonoBehaviour
{
    /// <summary>
    /// This is the slot the text field writes into. 1 is the first slot after the leader, and 5
    /// means every slot has been passed.
    /// </summary>
    private int currentlyEditingIndex = 1;
    /// <summary>
    /// This is true when the slot being edited already held text before editing began.
    /// DoneEditingName then hides the field instead of moving on to the next slot.
    /// </summary>
    private bool wasPreviouslyFilled = false;

    /// <summary>
    /// Holds the names already handed out; getRandomUnusedName skips any entry found here.
    /// </summary>
    private List<string> _usedNames = new List<string>();
    /// <summary>
    /// Holds the cached shuffled order of randomNames; null means it is rebuilt on the next draw.
    /// </summary>
    private List<string> _scrambledNames = null;
    /// <summary>
    /// A repeated entry gives that name more copies in the list that is shuffled.
    /// </summary>
    private string[] randomNames = new string[] {"Mira T.", "Mira T.", "Mira T.", "Mira T.", "Mira T.", "Gorp", "Gorp", "Gorp", "Gorp", "Dawson", "Quill", "Quill", "Odo", "Lex P.", "Corwin", "Ned F.", "Barnaby", "Osric", "Grumpy Gus", "Wilhelmina", "Petra", "Fergus", "Thaddeus", "Rocco", "Ambrose", "Cyril", "Posy", "Delphine", "Marisol", "Ingrid", "Tilly", "Pudge", "Hollis", "Wren", "Juniper", "Bertram", "Crandall", "Zinnia", "Rosalind", "Virgil", "Opal", "Beatrix", "Fen", "Cosmo"};

    public SpriteText[] names = new SpriteText[5];
    public BetterPanelManager mainPanelManager;
    public GameObject nextPanel;

    public BetterPanelManager panelManager;
    public GameObject othersPanel;
    public GameObject correctPanel;
    public GameObject firstNamePanel;
    public UIButton noButton;
    public UIButton yesButton;
    public GameObject tapToType;

    public bool randomizeFirst = false; //allows for random first name at start of game
    public bool randomizeAllButFirst = false;

    private const float TEXT_OFFSET_X = 0f;
    private const float TEXT_OFFSET_Y = -17.5f;

    public GameObject keyboardInstructionsObj;

	public AutoSpriteControlBase startGamepadCursorOnWidget;
	
	// Use this for initialization
	void Awake ()
    {
        if (noButton != null)
            noButton.scriptWithMethodToInvoke = this;
        if (yesButton != null)
            yesButton.scriptWithMethodToInvoke = this;


        if( this.randomizeFirst ) {
            this.RandomizeName1();
        }


        if( this.randomizeAllButFirst ) {
            this.RandomizeAllNamesExceptTheFirst();
        }



        if (firstNamePanel == null)
        {
            // Only the leader prompt hooks focus, and the hook only logs.
            GetComponent<UITextField>().AddFocusDelegate(OnTextFieldFocus);
        }
		
        // Slot 0 gets no button here. For i = 1 the button calls onBtn2Select, which edits index
        // 1, so the number in each method name is one more than its slot index.
        for (int i = 1; i < names.Length; ++i)
        {
            if( names[i] != null )
            {
                SpriteText theName = names[i];
                BTButton btn = theName.GetComponentInChildren<BTButton>();
                if (btn != null)
                {
                    btn.scriptWithMethodToInvoke = this;
                    btn.methodToInvoke = "onBtn" + (i + 1) + "Select";
                }
            }
        }
	}

    private void OnTextFieldFocus(UITextField textField)
    {
        Debug.Log("OnTextFieldFocus");
    }

    private void OnEnable()
    {
        // Clearing focus and the gamepad cursor on each enable keeps input from a previous visit
        // off this screen.
        UIManager.instance.FocusObject = null;
		GlobalGamepadHandler.forceCursorOntoWidget(null);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // This is reactivated every frame, so anything that hides correctPanel is undone on the
        // next Update.
        if (correctPanel != null)
            correctPanel.SetActive(true);

        if (yesButton != null)
        {
            // The confirm button shows only while every label has text whose first character is
            // not '?'. For example, an empty slot 3 hides the button until that slot is filled.
            bool allNamesValid = true;
            for (int i = 0; i < names.Length; ++i)
            {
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
            if (tapToType != null)
                tapToType.SetActive(false);

            if (keyboardInstructionsObj != null)
                keyboardInstructionsObj.SetActive(true);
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
        // Text made only of spaces counts as empty and leaves everything untouched.
        if (name.Replace(" ", string.Empty) != string.Empty)
        {
            // All five player entries are cleared before the leader is created, so no player from
            // an earlier attempt remains.
            Stats.players[0] = null;
            Stats.players[1] = null;
            Stats.players[2] = null;
            Stats.players[3] = null;
            Stats.players[4] = null;
            name = name.Replace("~", "-");
            Stats.NewPlayer(name);
            // The trailing period is for display only, and Yes strips it again. Typing "Bo" shows
            // "Bo." and creates a player named "Bo".
            names[0].Text = name + ".";

            gameObject.SetActive(false);
            GetComponent<UITextField>().Text = string.Empty;
            mainPanelManager.BringIn(nextPanel);
            
            UIManager.instance.FocusObject = null;
        }
    }

    private void NameEnter()
    {
        UITextField textField = GetComponent<UITextField>();
        string name = textField.Text;
        if (name.Replace(" ", string.Empty) != string.Empty)
        {
            DoneEditingName();
        }
    }

    /// <summary>
    /// Copies the finished text into the field and hides the field on platforms with an on-screen
    /// keyboard. It then routes to the leader or the party handler, depending on whether
    /// firstNamePanel is set.
    /// </summary>
    public void FinishedTyping(string input)
    {
        UITextField textField = GetComponent<UITextField>();

        textField.Text = input;

        if( Platform.HasOnScreenKeyboard() )
        {
            textField.Hide(true);
        }

        if (firstNamePanel == null)
        {
            FirstNameEnter();
        }
        else
        {
            NameEnter();
        }
    }

    public void DoneEditingName()
    {
        UITextField textField = GetComponent<UITextField>();
        string value = textField.Text;

        // Commits the field's text to the current slot before the index advances. After slot 4 the
        // index becomes 5.
        reallySetNameData(value, currentlyEditingIndex);

        textField.Text = string.Empty;
        currentlyEditingIndex += 1;

        // Index 5 is past the last slot, so there is nothing left to edit.
        if (currentlyEditingIndex == 5)
        {
            textField.Hide(true);
        }
        else
        {
            if (!Platform.HasOnScreenKeyboard())
            {
                // Without an on-screen keyboard, the field steps 31.75 units down. If the slot was
                // empty before, editing continues into the next slot, which also repositions the
                // field. If the slot already had text, the field is hidden.
                transform.Translate(Vector3.down * 31.75f);
                if (!wasPreviouslyFilled)
                {
                    startEditingNameByIndex(currentlyEditingIndex);
                }
                else
                {
                    textField.Hide(true);
                }
            }
            // This is reset so startEditingNameByIndex measures the next slot fresh.
            wasPreviouslyFilled = false;
        }
    }

    /// <summary>
    /// Clears every label, the field and all five Stats.players entries. It then resets editing to
    /// slot 1 with the field visible at local y -94.5, and sends both panel managers back to the
    /// leader prompt.
    /// </summary>
    public void ReEnterNames()
    {
        //go back to us
        foreach (SpriteText text in names)
        {
            text.Text = string.Empty;
        }

        GetComponent<UITextField>().Text = string.Empty;

        Stats.players[0] = null;
        Stats.players[1] = null;
        Stats.players[2] = null;
        Stats.players[3] = null;
        Stats.players[4] = null;		

        gameObject.SetActive(false);

        currentlyEditingIndex = 1;
        GetComponent<UITextField>().Hide(false);
        transform.localPosition = new Vector3(transform.localPosition.x, -94.5f, transform.localPosition.z);

        UIManager.instance.FocusObject = null;

        panelManager.BringIn(othersPanel);
        mainPanelManager.BringIn(firstNamePanel);
    }

    public void Yes()
    {
        for (int i = 0; i < names.Length; ++i)
        {
            string theName = names[i].Text;
            // Only slot 0 carries the display period added by FirstNameEnter, so only it is
            // trimmed.
            if (i == 0 && theName.LastIndexOf(".") == theName.Length - 1)
            {
                theName = theName.Substring(0, theName.Length - 1);
            }
            
            Stats.CreatePlayerAtIndex(theName, i);
        }
        mainPanelManager.BringIn(nextPanel);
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

    /// <summary>
    /// These are the button callbacks wired by Awake; each one edits the slot one below the number
    /// in its name.
    /// </summary>
    public void onBtn2Select()
    {
        OnNameButtonSelected(1);
    }

    public void onBtn3Select()
    {
        OnNameButtonSelected(2);
    }

    public void onBtn4Select()
    {
        OnNameButtonSelected(3);
    }

    public void onBtn5Select()
    {
        OnNameButtonSelected(4);
    }


    public void startEditingNameByIndex(int index)
    {
		GlobalGamepadHandler.forceCursorOntoWidget(null);
		
        UITextField textField = GetComponent<UITextField>();

        // A hidden field means editing is starting fresh. A visible one means the user moved from
        // another slot, and in that case the label is cleared so its text shows only in the field.
        bool bJustCreatedName = textField.IsHidden();

        textField.Hide(false);
        SpriteText textFieldSpriteText = textField.spriteText;

        // On platforms with an on-screen keyboard, UI focus is left empty; elsewhere the field
        // takes focus.
        if (Platform.HasOnScreenKeyboard())
        {
            UIManager.instance.FocusObject = null;
        }
        else
        {
            UIManager.instance.FocusObject = textField;
        }

        SpriteText text = names[index];
        // The slot's current text is copied into the field, so editing a filled slot starts from
        // its old name.
        wasPreviouslyFilled = !string.IsNullOrEmpty(text.text);
        textField.Text = text.text;
        
        if (!bJustCreatedName)
        {                        
            text.Text = string.Empty;
        }


        Vector3 textFieldPos = textField.transform.position;
        Vector3 theTextSpritePos = textFieldSpriteText.transform.position;
        // This is the offset from the field's sprite text to the field itself, with the text
        // pushed 17.5 units lower. With the field at (0,0) and its sprite at (5,2), the offset is
        // (-5,-19.5). A label at (10,40) then moves the field to (5,20.5), which places its text
        // at (10,22.5).
        Vector2 offset = new Vector2(textFieldPos.x - theTextSpritePos.x, textFieldPos.y - theTextSpritePos.y + TEXT_OFFSET_Y);


        Vector3 newPos = text.transform.position;
        newPos.Set(newPos.x + offset.x, newPos.y + offset.y, newPos.z);
        textField.transform.position = newPos;

        // This is set last, after OnNameButtonSelected's DoneEditingName call has advanced the
        // index, so the chosen slot wins.
        currentlyEditingIndex = index;
    }

    public void OnNameButtonSelected(int index)
    {
        if (currentlyEditingIndex <= 4) // 5 is past the last index, i.e. don't call DoneEditingName() in that case
        {
            DoneEditingName();
        }

        startEditingNameByIndex(index);
    }


    public string RandomizeName(int index)
    {
        // A slot with no label is skipped and returns null, which RandomizeAllNamesExceptTheFirst
        // leaves out of the used list.
        SpriteText textField = names[index];

        if (textField == null)
        {
            return null;
        }

		string theName = this.getRandomUnusedName();

        reallySetNameData(theName, index);

        return theName;
    }

    public void reallySetNameData(string theName, int index)
    {
        names[index].Text = theName;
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


        // Clearing and re-marking leaves only the names drawn here in _usedNames. A name drawn for
        // slot 0 in Awake is dropped from it, and the cleared cache makes the next draw reshuffle.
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
    /// Walks the cached order and takes the first entry not yet used. When every name is used it
    /// returns "[Nameless]", which is then marked as used like any other result.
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
        // The list is built once and reused, so successive draws follow one order until
        // resetScrambledNames clears it.
        if( this._scrambledNames == null ) {
            this._scrambledNames = new List<string>(this.randomNames);
            this._scrambledNames = GamepadUtil.Shuffle(this._scrambledNames) as List<string>;
        }
		
		return this._scrambledNames;
    }




    #endregion
}
