/*
 * Lets the player choose between the local and cloud copies of the current save slot, with a
 * preview of each, then loads the chosen data into Stats and resumes play. In the resume setup,
 * Awake takes the latest synced blobs from CoreStuff and fills both labels; otherwise an outside
 * call to SetSaveBlobs fills them. UseLocal and UseCloud decide by comparing a label with
 * NEW_GAME. Load copies every key of the chosen blob into Stats, loads it and moves on to a combat
 * or the road.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class CloudConflict : MonoBehaviour
{
    private const float TIMEOUT_TIME = 3f;
    private const int MAX_ELLIPSES = 3;
    public const string NEW_GAME = "New Game";
    public GameObject LoadObject;
    public SpriteText loadText;
    public GameObject skipText;
    public GameObject backButton;
    float startTime;
    bool syncingGlobalProgress, syncingCloudSave, shouldSkip;
    int ellipsesCount = 1;
    float ellipsesTimer;
    [SerializeField]
    bool resumeVersion;

    public GameObject ConflictObject;
    public SpriteText localSave, cloudSave;
    Hashtable currentLocalBlob, currentCloudBlob;

    void Awake()
    {
        // In the resume setup, nothing here is activated when there are no cloud saves or when
        // Stats.IgnoreCloudSave is set.
        if (resumeVersion)
        {
            if (Platform.HasCloudSaves() && !Stats.IgnoreCloudSave)
            {
                // Time scale is reset to 1, and the other UI, the resume panel included, is hidden
                // before the load view is shown.
                Time.timeScale = 1f;
                skipText.SetActive(false);
                backButton.SetActive(false); 
                GameManager.resumePanel.SetActive(false);
                ConflictObject.gameObject.SetActive(false);
                loadText.gameObject.SetActive(false);
                Hashtable local = CoreStuff.Instance.LatestSyncLocal;
                Hashtable cloud = CoreStuff.Instance.LatestSyncCloud;
                SetSaveBlobs(local, cloud);
                LoadObject.SetActive(true);
            }
        }
        else
        {
            LoadObject.SetActive(true);
        }
    }

    public void SetSaveBlobs(Hashtable local, Hashtable cloud)
    {
        currentLocalBlob = local;
        currentCloudBlob = cloud;
        
        // Keys carry the slot number, so slot 2 reads "StatsString2" and "EndlessProgress2".
        string statsSlotString = "StatsString" + Stats.CurrentSaveSlot;
        string endlessSlotString = "EndlessProgress" + Stats.CurrentSaveSlot;

        // A label stays NEW_GAME when the blob is null or lacks the stats key, or when the save is
        // marked tutorial or its first player has no health left. The endless data is optional and
        // defaults to empty.
        string displayString = NEW_GAME;
        string saveFile = string.Empty;
        string endlessFile = string.Empty;
        
        if (currentLocalBlob != null && currentLocalBlob.ContainsKey(statsSlotString))
        {
            saveFile = (string)currentLocalBlob[statsSlotString];
            if (currentLocalBlob.ContainsKey(endlessSlotString))
                endlessFile = (string)currentLocalBlob[endlessSlotString];
            SaveSlotInstance saveSlot = new SaveSlotInstance(saveFile,endlessFile);
            if (!saveSlot.bTutorial && saveSlot.players[0].health > 0)
            {
                displayString = saveSlot.GetPreviewString();
            }
        }
        
        string cloudDisplayString = NEW_GAME;
        string cloudSaveFile = string.Empty;
        string cloudEndlessFile = string.Empty;
        if (currentCloudBlob != null && currentCloudBlob.ContainsKey(statsSlotString))
        {
            cloudSaveFile = (string)currentCloudBlob[statsSlotString];
            if (currentCloudBlob.ContainsKey(endlessSlotString))
                cloudEndlessFile = (string)currentCloudBlob[endlessSlotString];
            SaveSlotInstance saveSlot = new SaveSlotInstance(cloudSaveFile, cloudEndlessFile);
            if (!saveSlot.bTutorial && saveSlot.players[0].health > 0)
            {
            cloudDisplayString = saveSlot.GetPreviewString();
            }
        }
        Debug.Log("Set local: " + displayString);
        Debug.Log("Set cloud: " + cloudDisplayString);
        localSave.Text = displayString;
        cloudSave.Text = cloudDisplayString;
    }
    public void UseLocal()
    {
        
        // The label text decides, not the blob: a NEW_GAME label opens the save slot panel's
        // new-game popup and closes the sync view instead of loading.
        if (localSave.Text == NEW_GAME)
        {
            SaveSlotPanel saveSlot = FindObjectOfType<SaveSlotPanel>();
            if (saveSlot != null)
            {
                saveSlot.newGamePopup.SetActive(true);
                saveSlot.CloseSync();
            }
            else
            {
                Debug.Log("WANT TO START NEW GAME BUT SHOULD NOT GET HERE");
            }
        }
        else
        {
            Load(currentLocalBlob);
        }
    }
    public void UseCloud()
    {
        if (cloudSave.Text == NEW_GAME)
        {
            Debug.LogError("THIS SHOULD NEVER HAPPEN");
        }
        else
        {
            Load(currentCloudBlob);
        }
    }

    public void Load(Hashtable gameData)
    {
        if (gameData != null)
        {
            // Keys are copied into an array before the loop, which writes each value into Stats.
            foreach (string key in gameData.Keys.Cast<string>().ToArray())
            {
                string value = (string)gameData[key];
                // This slot's saved device ID is replaced with this device's ID before it is
                // written.
                if (key == "CloudSaveUDID" + Stats.CurrentSaveSlot)
                {
                    Debug.Log("Found CLOUD SAVE UDID");
                    value = Platform.GetDeviceID();
                }
                Stats.SerializeString(key, ref value, true);
            }
        }
       
        // Runs even when gameData is null, loading whatever Stats already holds.
        Stats.Load();

       Time.timeScale = 1f;

       if (Stats.bTutorial)
       {
           Debug.LogError("THIS SHOULD NOT HAPPEN! We are supposed to treat games marked with tutorial as empty");
       }
       else if (!string.IsNullOrEmpty(Stats.CurrentCombat))
       {
           Debug.Log("Stats.LaunchCombat");
           Stats.LaunchCombat(Stats.CurrentCombat);
       }
       else
       {
           Debug.Log("GameManager.Transition");
           Debug.Log("Time: " + Time.timeScale);
           GameManager.Transition("Road");
       }
        // Both blobs are released and the save system is flushed after the transition has been
        // requested.
        currentLocalBlob = null;
        currentCloudBlob = null;
        WelmeRa.SaveSystem.Flush(true);
    }
}
