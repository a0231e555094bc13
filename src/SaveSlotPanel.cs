/*
 * Drives the save-slot menu. Refresh labels four slot buttons from the stored "StatsString" data.
 * Choosing a slot runs through Slot, an optional cloud conflict test and then OnSyncTestComplete,
 * which opens the conflict popup, starts a new game or loads the save. Stats.CurrentSaveSlot is
 * shared state: Slot and PromptDelete set it, and Update and OnSyncTestComplete read it. While the
 * cloud test runs, Update overwrites the chosen slot's button text with an animation, so Refresh
 * must run before that text is compared with "New Game".
 */
using UnityEngine;
using System.Collections;

public class SaveSlotPanel : MonoBehaviour
{
    /// <summary>
    /// This is the most dots the loading animation shows. The text is padded with spaces up to this
    /// count so its width stays fixed.
    /// </summary>
    private const int MAX_ELLIPSES = 3;
    public BetterPanelManager panelManager;
    public GameObject nextPanel;
    public GameObject loadoutPanel;
    public GameObject deletePopup;
    public GameObject newGamePopup;
    public GameObject cloudConflictPopup;
    public GameObject loadingPopup;

    public AudioClip tutorialMusic;

    public GameObject tutorialPanel1;
    public GameObject tutorialPanel2;
    public GameObject tutorialPanel3;
    public GameObject tutorialPanel4;

    public UIButton[] saveSlotButtons;
    public UIButton[] deleteButtons;
    public UIButton[] skipButtons;

    /// <summary>
    /// Counts the seconds since the dot count last changed.
    /// </summary>
    private float ellipsesTimer = 0.0f;
    private int ellipsesCount = 1;

    public void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        Debug.Log("Version " + WelmeRa.SaveSystem.HasKey("Version"));
        // Only slots 0 to 3 are read here.
        for (int i = 0; i < 4; ++i)
        {
            //assume no cloud save yet
            skipButtons[i].gameObject.SetActive(false);

            if (WelmeRa.SaveSystem.HasKey("StatsString" + i))
            {
                string statsSerializationStr = string.Empty;
                // Both stored strings are handed to SaveSlotInstance, which supplies the leader's
                // health and the preview text.
                Stats.SerializeString("StatsString" + i, ref statsSerializationStr, false);

                string endlessString = string.Empty;
                Stats.SerializeString("EndlessProgress" + i, ref endlessString, false);

                SaveSlotInstance saveSlot = new SaveSlotInstance(statsSerializationStr, endlessString);
                // A slot whose leader is dead is shown as "New Game" and cannot be deleted.
                if (saveSlot.players[0].health > 0)
                {
                    saveSlotButtons[i].Text = saveSlot.GetPreviewString();
                    deleteButtons[i].gameObject.SetActive(true);
                }
                else
                {
                    saveSlotButtons[i].Text = "New Game";
                    deleteButtons[i].gameObject.SetActive(false);
                }
            }
            else
            {
                saveSlotButtons[i].Text = "New Game";
                deleteButtons[i].gameObject.SetActive(false);
            }
        }

        //update the buttons
        for (int i = 0; i < this.saveSlotButtons.Length; i++)
        {
            // Puts every slot button back into state 0 after the texts change.
            this.saveSlotButtons[i].SetState(0);
        }
    }

    private void Update()
    {
        // This runs only while the loading popup is visible during a cloud check that is not being
        // ignored.
        if (Platform.HasCloudSaves() && !Stats.IgnoreCloudSave && loadingPopup.activeInHierarchy)
        {
            // Display syncing results
            int saveSlot = Stats.CurrentSaveSlot;

            string newText = string.Empty;

            // The wording depends on whether the slot already has local save data.
            if (WelmeRa.SaveSystem.HasKey("StatsString" + saveSlot)) // Continuing
            {
                newText = "Checking\nCloud Save";
            }
            else // New
            {
                newText = "Checking for\nCloud Save";
            }
            // Dots and spaces always total MAX_ELLIPSES characters; with two dots, the text ends
            // in ".. ".
            for (int i = 0; i < ellipsesCount; ++i)
            {
                newText += ".";
            }
            for (int i = 0; i < MAX_ELLIPSES - ellipsesCount; ++i)
            {
                newText += " ";
            }

            saveSlotButtons[saveSlot].Text = newText;

            ellipsesTimer += Time.deltaTime;
            if (ellipsesTimer >= 0.25f)
            {
                // Every 0.25 seconds the count steps 1, 2, 3 and back to 1. After 3, (3 + 1) % 4
                // gives 0, and the clamp raises it to 1.
                ellipsesCount = Mathf.Clamp((ellipsesCount + 1) % 4, 1, MAX_ELLIPSES);
                ellipsesTimer = 0.0f;
            }
        }
    }

    public void Slot(int s)
    {
        // The slot is recorded first, because Update and the sync callback read it from Stats.
        Stats.CurrentSaveSlot = s;
        string id = Platform.GetDeviceID();

        Debug.Log("Flagging save slot " + Stats.CurrentSaveSlot + " with UDID: " + id);

        // Passes the device ID to Stats.SerializeString under a key built from the slot number.
        Stats.SerializeString("CloudSaveUDID" + Stats.CurrentSaveSlot, ref id, true);

        if (Platform.HasCloudSaves() && !Stats.IgnoreCloudSave)
        {
            loadingPopup.SetActive(true);

            //only set up skip button after they've tried loading a file at least once
            this.skipButtons[s].gameObject.SetActive(true);

            //hide the delete button for now, can't delete this slot while its syncing
            deleteButtons[s].gameObject.SetActive(false);

            //do cloud sync test
            CoreStuff.Instance.TestSlotConflict(Stats.CurrentSaveSlot, OnSyncTestComplete);
        }
        else
        {
            // Without cloud saves, or when they are ignored, the callback runs at once as if no
            // conflict was found.
            OnSyncTestComplete(false, null, null);
        }
    }

    public void CloseSync()
    {
        this.cloudConflictPopup.gameObject.SetActive(false);
        CloudConflict conflictScript = this.cloudConflictPopup.GetComponent<CloudConflict>();
        conflictScript.SetSaveBlobs(null, null);
    }

    private void OnSyncTestComplete(bool conflictFound, System.Collections.Hashtable local, System.Collections.Hashtable cloud)
    {
        int saveSlot = Stats.CurrentSaveSlot;

        loadingPopup.SetActive(false);

        // Refresh restores the slot text that Update overwrote and hides the skip buttons again,
        // so the "New Game" test below sees the real slot state.
        Refresh();

        CloudConflict conflictScript = cloudConflictPopup.GetComponent<CloudConflict>();

        // When a conflict is found, both hashtables go to the CloudConflict popup and nothing else
        // happens.
        if (conflictFound)
        {
            //load up conflict page
            cloudConflictPopup.gameObject.SetActive(true);
            conflictScript.SetSaveBlobs(local, cloud);
        }
        else if (saveSlotButtons[saveSlot].Text == "New Game")
        {
            // Owners of the endless expansion choose the mode in newGamePopup; everyone else
            // starts a standard game.
            if (Stats.bOwnsEndlessExpansion)
            {
                newGamePopup.SetActive(true);
            }
            else
            {
                NewGame();
            }
        }
        else
        {
            // An existing save is pushed for its slot before it is loaded.
            CoreStuff.Instance.PushCloudSaveSlot(saveSlot);
            LoadGame();
        }
    }

	public void Slot1()
    {
        Slot(0);
	}

	public void Slot2()
    {
        Slot(1);
	}

	public void Slot3()
    {
        Slot(2);
	}

	public void Slot4()
    {
        Slot(3);
	}

    public void NewGame()
    {
        newGamePopup.SetActive(false);
        Stats.ResetForNewGame();
        panelManager.BringIn(nextPanel);
    }

    /// <summary>
    /// Starts an endless run on hard difficulty, saving both the stats and the endless progress
    /// before the loadout panel appears.
    /// </summary>
    public void NewEndless()
    {
        newGamePopup.SetActive(false);

        Stats.ResetForNewGame();

        Stats.SetDifficultyHard();
        Stats.Endless = true;
        Stats.Save(true, true);
        Stats.SaveEndless(true);

        panelManager.BringIn(loadoutPanel);
    }

    /// <summary>
    /// Only records the slot in Stats and shows the popup.
    /// </summary>
    public void PromptDelete(int s)
    {
        Stats.CurrentSaveSlot = s;
        deletePopup.SetActive(true);
    }

	public void Delete1() {
		PromptDelete(0);
	}

	public void Delete2() {
		PromptDelete(1);
	}

	public void Delete3() {
		PromptDelete(2);
	}

	public void Delete4() {
		PromptDelete(3);
	}

    public void Skip()
    {
        // Stops the cloud pull and continues as if no conflict was found.
        Platform.ForceStopCloudPull();

        OnSyncTestComplete(false, null, null);
    }

    public void InitAchievements()
    {
        
    }

    public void LoadGame()
    {
        Stats.Load();

        if (Stats.bTutorial)
        {
            if (!Stats.Endless)
            {
                AudioManager.Instance.PlayMusic(tutorialMusic);

                // A TutorialState that matches no case brings in no panel.
                switch (Stats.TutorialState)
                {
                    case 100:
                        panelManager.BringIn(nextPanel);
                        break;
                    case 0: //just started
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        // States 0 to 7 are rewound to 1 and saved before nextPanel comes in,
                        // which is the same panel that state 100 gets.
                        Stats.TutorialState = 1;
                        Stats.Save(true, true);
                        panelManager.BringIn(nextPanel);
                        break;
                    case 8:
                        panelManager.BringIn(tutorialPanel1);
                        break;
                    case 81:
                        // State 81 launches the tutorial travel combat with the fixed overrides
                        // listed beside each argument.
                        Stats.LaunchCombat(Stats.CombatTemplate.TutorialTravelTemplate(
                            0f,  //levelChance
                            0,  //overrideLevel
                            12, //overrideZombies
                            0, //overrideMinibosses
                            0f,	//overrideNovelty
							0f,	//overrideDumb
                            5f,	//overrideStarveSpeed
                            35f,	//overrideDesperateHungerTime
                            1.5f,	//overrideDoubleFoodFactor
							Stats.LocationType.LOC_City,	//overrideLocation
							"TutorialTravelTemplate"	//templateID
						));
                        break;
                    case 9: //intro travel complete, building fresh health
                    case 10:
                    case 11:
                    case 12:
                        Stats.TutorialState = 9; //make it so building health after infection doesn't trigger again
                        // Player 1 is restored to full health, healthy and uninfected, and saved
                        // before tutorialPanel2 appears.
                        Stats.players[1].health = 100;
                        Stats.players[1].condition = eCondition.Healthy;
                        Stats.players[1].infected = false;
                        Stats.Save(true, true);
                        panelManager.BringIn(tutorialPanel2);
                        break;
                    case 13:
                    case 14:
                        Stats.TutorialState = 13; //make it so that entering FT screen a second time turns the ftTimer on
                        Stats.Save(true, true);
                        panelManager.BringIn(tutorialPanel3);
                        break;
                    case 15:
                        panelManager.BringIn(tutorialPanel4);
                        break;
                }
            }
            else
            {
                // A tutorial flag on an endless save starts a new endless run instead of resuming.
                NewEndless();
            }
        }
        else if (!string.IsNullOrEmpty(Stats.CurrentCombat))
        {
            // A save with a combat in progress resumes that combat; otherwise play continues on
            // the road.
            Stats.LaunchCombat(Stats.CurrentCombat);
        }
        else
        {
            GameManager.Transition("Road");
        }
    }

	public void Back( )
	{
		// Returns to whatever panel panelManager showed last.
		panelManager.BringIn( panelManager.lastPanel );
	}

    public void ClosePrompt()
    {
        newGamePopup.SetActive(false);
    }
}
