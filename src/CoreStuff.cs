/*
 * Persistent singleton that boots the game: it sets up the platform layer, loads save data, spawns
 * core objects, prepares achievements and, when cloud saves apply, merges global cloud data before
 * flagging the game ready. GameLoaded turns true after the platform load and GameReady only after
 * the whole sequence, and PlayerInGame depends on GameReady. Later saves, cloud slot pushes and
 * slot conflict checks go through the same CloudSyncManager, and achievement calls are wrapped so
 * failures are logged instead of thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using WelmeRa;
using UnityEngine;

public class CoreStuff : MonoBehaviour
{

    public delegate void PostLoadDelegate();
    public static string TwitterBaseURL = "https://twitter.com/intent/tweet?text=";

    private float GLOBAL_CLOUD_PUSH_INTERVAL = 60.0f;

    private static CoreStuff _instance;

    public GameObject[] infoObjects;

    [SerializeField]
    private GameObject VRRoot;

    private AchievementSystem achievementSystem;

    private CloudSyncManager cloudSync;
    /// <summary>
    /// Reading returns a copy of the table and empties the stored one, so each sync result is
    /// handed out once and a second read gets an empty table.
    /// </summary>
    public Hashtable LatestSyncCloud 
    { 
        get
        {
            Hashtable returnVal = new Hashtable(latestSyncCloud);
            latestSyncCloud.Clear();
            return returnVal;
        }
        set { latestSyncCloud = value; }
    }
    public Hashtable LatestSyncLocal
    {
        get
        {
            Hashtable returnVal = new Hashtable(latestSyncLocal);
            latestSyncLocal.Clear();
            return returnVal;
        }
        set { latestSyncLocal = value; }
    }

    private Hashtable latestSyncCloud, latestSyncLocal;
    private float globalCloudPushTimer = 0.0f;
    private Hashtable lastGlobalCloudData = new Hashtable();

    private PostLoadDelegate PostLoadDelegateInst = null;

    private Coroutine testSlotCoroutine = null;

    /// <summary>
    /// True once startup has finished and the loaded level is gameplay: the Title level counts only
    /// while the tutorial runs, and the initializer, cloud conflict and InClementsQuest levels
    /// never count.
    /// </summary>
    public bool PlayerInGame
    {
        get
        {
            return GameReady &&
                ((GameManager.LoadedLevel != "Title" || 
                (GameManager.LoadedLevel == "Title" && Stats.bTutorial)) && 
                GameManager.LoadedLevel != "GameIntializer" &&
                GameManager.LoadedLevel != "Fuck" &&
                GameManager.LoadedLevel != "CloudConflict");
        }
    }

    public bool InClementsQuest
    {
        get
        {
            return GameManager.LoadedLevel == "Fuck";
        }
    }

    public bool GameLoaded { get; private set; }
    public bool GameReady { get; private set; }

    public static CoreStuff Instance { get { return _instance; } }

    void OnDestroy()
    {
        _instance = null;
        infoObjects = null;
    }

    /// <summary>
    /// The instance survives scene loads; the startup coroutine starts here, and GameLoaded and
    /// GameReady stay false until it reaches them.
    /// </summary>
    void Awake()
    {
        GameLoaded = false;
        GameReady = false;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        _instance = this;
        Platform.SetPlatform();
        cloudSync = new CloudSyncManager();
        StartCoroutine(StartupSequence());
    }

    /// <summary>
    /// Runs each stage to completion before the next: platform init, platform load (whose callbacks
    /// hand the data to SaveSystem), post-load setup, and then the global cloud sync when enabled.
    /// </summary>
    IEnumerator StartupSequence()
    {
        yield return StartCoroutine(Platform.Init(null));
        
        yield return StartCoroutine(Platform.Load(OnPlatformLoadSuccess, OnPlatformLoadFailure));
        
        GameLoaded = true;
            
        yield return StartCoroutine(PostLoad());

        if (Platform.HasCloudSaves() && !Stats.IgnoreCloudSave)
        {
            yield return StartCoroutine(DoGlobalDataSync());
            // Regenerated after the sync, replacing the pre-merge table stored inside
            // DoGlobalDataSync.
            lastGlobalCloudData = cloudSync.GenerateGlobalSaveData();
        }

        GameReady = true;
    }

    /// <summary>
    /// Stores the optional delegate for the load callbacks to run once; it is cleared after the
    /// call on both success and failure.
    /// </summary>
    public void Reload(PostLoadDelegate OptionalDelegate = null)
    {
        PostLoadDelegateInst = OptionalDelegate;
        StartCoroutine(Platform.Load(OnPlatformLoadSuccess, OnPlatformLoadFailure));
    }

    /// <summary>
    /// Pulls the global cloud table, merges it with the local one when the cloud has keys, applies
    /// the merged values through Stats.SerializeString, and pushes the result back, passing slot -1
    /// where PushCloudSaveSlot passes a save slot.
    /// </summary>
    public IEnumerator DoGlobalDataSync()
    {
        Hashtable cloudTable = null;
        bool? proceed = null;

        StartCoroutine
        (
            cloudSync.PullGlobalData
            (
                (Hashtable cloudData) => {
                    cloudTable = cloudData;
                    proceed = true;
                },
                (string failureReason) => {
                    Debug.Log("pull global data failed: " + failureReason);
                    proceed = false;
                }
            )
        );

        // The pull runs as its own coroutine; proceed stays null until either callback fires, and
        // this loop waits one frame at a time, so it never ends if neither callback is called.
        while (proceed == null)
        {
            yield return null;
        }

        // A failed pull leaves cloudTable null, so nothing is pushed; an empty cloud table leads
        // to a fresh upload of the local data.
        if (cloudTable != null)
        {
            string pushString = string.Empty;
            Debug.Log("generate local global save");
            Hashtable localTable = cloudSync.GenerateGlobalSaveData();
            lastGlobalCloudData = localTable;
            Debug.Log("complete generate local global save");

            if (cloudTable.Keys.Count > 0)
            {
                Debug.Log("Cloud data found! Merging..");
                Hashtable merged = cloudSync.MergeGlobalData(localTable, cloudTable);
                Debug.Log("post merge global data");
                List<string> mergedKeys = merged.Keys.Cast<string>().ToList();
                Debug.Log("post cast to list");
                for (int i = 0; i < mergedKeys.Count; i++)
                {
                    string key = mergedKeys[i];
                    string val = (string)merged[key];
                    Stats.SerializeString( key, ref val, true);
                }
                
                pushString = WelmeRa.SaveSystem.Serialize(merged);
            }
            else
            {
                Debug.Log("No cloud data found, creating new cloud data!");
                pushString = WelmeRa.SaveSystem.Serialize(localTable);
            }

            // All determinations made, push resulting data to cloud
            yield return StartCoroutine
            (
                Platform.PushCloudSave
                (
                    pushString,
                    -1,
                    () => { Debug.Log("Save Global to cloud success!"); },
                    (string failureString) => { Debug.Log(failureString); }
                )
            );
            
        }
        else
        {
            Debug.Log("Error pulling save data, not pushing..");
        }
    }

    void OnPlatformLoadSuccess(string loadstring)
    {
        VRRoot.SetActive( Platform.SupportsVR() );
        SaveSystem.OnLoadSuccess(loadstring);
        if (PostLoadDelegateInst != null)
        {
            PostLoadDelegateInst();
            PostLoadDelegateInst = null;
        }
    }
    /// <summary>
    /// A failed load still hands null to SaveSystem.OnLoadSuccess and runs the pending delegate, so
    /// startup carries on.
    /// </summary>
    void OnPlatformLoadFailure(string failureReason)
    {
        Debug.LogWarning("Platform Load Failure: " + failureReason);
        SaveSystem.OnLoadSuccess(null);
        if (PostLoadDelegateInst != null)
        {
            PostLoadDelegateInst();
            PostLoadDelegateInst = null;
        }
    }

    /// <summary>
    /// Core objects are spawned a frame before settings load, MergeOldData runs before
    /// InitializeProgress, and volume loading waits one more frame.
    /// </summary>
    IEnumerator PostLoad()
    {
        SpawnCoreObjects();
        yield return null;

        Stats.LoadSettings();
        achievementSystem = new AchievementSystem();
        
        SaveSystem.MergeOldData();
        achievementSystem.InitializeProgress();

        Platform.DecorateAchievements(achievementSystem);
            
        StartCoroutine(WaitFrameToLoadVolume());
    }

    private void SpawnCoreObjects()
    {
        foreach (GameObject g in infoObjects)
        {
            GameObject created = Instantiate(g);
            created.transform.parent = gameObject.transform;
        }
    }

    IEnumerator WaitFrameToLoadVolume()
    {
        yield return null;
        Stats.LoadVolume(false);
    }
    
    private void Update()
    {
    }

    /// <summary>
    /// Holds the time scale from before a system pause, so unpausing restores it rather than
    /// forcing 1.
    /// </summary>
    private float previousTimeScale = 1.0f;
    public void OnSystemPaused()
    {
        if (PlayerInGame)
        {
            Debug.Log("PAUSED");
            previousTimeScale = Time.timeScale;
            Time.timeScale = 0.0f;
        }
    }

    public void OnSystemUnpaused()
    {
        if (PlayerInGame)
        {
            Debug.Log("UNPAUSED");
            Time.timeScale = previousTimeScale;
        }
    }

    public void OnPushedToBackground()
    {
        Debug.Log("PUSHED TO BACKGROUND");
        AudioListener.pause = true;
    }

    public void OnResumeFromBackground()
    {
        Debug.Log("RESUME FROM BACKGROUND");
        AudioListener.pause = false;

        // With cloud saves active during a live, non-tutorial game, resuming pauses play and shows
        // the resume panel; the credits scene and a dead first player skip this.
        bool inCredits = (Application.loadedLevelName == "Credits");
        if (Platform.HasCloudSaves() &&
            !Stats.IgnoreCloudSave &&
            Instance.PlayerInGame &&
            !Stats.bTutorial &&
            Stats.PlayerOneAlive() &&
            !inCredits)
        {
            Debug.Log("Testing cloud saves!");
            TryPause();
            GameManager.resumePanel.SetActive(true);
        }
    }

    public void TryPause()
    {
        if (Pause.Inst != null)
        {
            Pause.Inst.TryPause();
        }

        if (PauseOnRoad.Inst != null)
        {
            PauseOnRoad.Inst.TryPause();
        }
    }

    /// <summary>
    /// Each achievement call catches any exception, logs it with the achievement name and carries
    /// on; the getters fall back to a new default achievement or to 0.
    /// </summary>
    public void IncrementAchievement(AchievementManager.EAchievementNames achievement)
    {
        try 
        {
            achievementSystem.UpdateProgress(achievement);
        }
        catch (Exception e)
        {
            Debug.LogError("Threw an exception trying to increment achievement " +
                            achievement + ":\n" +
                            (e != null ? e.ToString() : "Null exception!"));
        }
    }

    public void ResetAchievement(AchievementManager.EAchievementNames achievement)
    {
        try
        {
            achievementSystem.ResetProgress(achievement);
        }
        catch (Exception e)
        {
            Debug.LogError("Threw an exception trying to reset achievement " +
                            achievement + ":\n" +
                            (e != null ? e.ToString() : "Null exception!"));
        }
    }

    public OrganTrailAchievement GetAchievement(AchievementManager.EAchievementNames achievement)
    {
        try
        {
            return achievementSystem.GetAchievementData(achievement);
        }
        catch (Exception e)
        {
            Debug.LogError("Threw an exception trying to get achievement " +
                            achievement + ":\n" +
                            (e != null ? e.ToString() : "Null exception!"));
        }
        return new OrganTrailAchievement();
    }

    public int GetAchievementProgress(AchievementManager.EAchievementNames achievement)
    {
        try
        {
            return achievementSystem.GetProgress(achievement);
        }
        catch (Exception e)
        {
            Debug.LogError("Threw an exception trying to get progress for achievement " +
                            achievement + ":\n" +
                            (e != null ? e.ToString() : "Null exception!"));
        }
        return 0;
    }

    public void UpdateAchievementWithNetDataPercent(System.Object PlatformDecoratedAchievementID, float PercentCompleted)
    {
        try
        {
            achievementSystem.UpdateAchievementWithNetDataPercent(PlatformDecoratedAchievementID, PercentCompleted);
        }
        catch (Exception e)
        {
            Debug.LogError("Threw an exception trying to sync achievement progress " +
                            (string)PlatformDecoratedAchievementID + ":\n" +
                            (e != null ? e.ToString() : "Null exception!"));
        }
    }

    /// <summary>
    /// Stops any platform cloud pull and the previous slot check before starting a new one, so only
    /// one slot check runs at a time.
    /// </summary>
    public void TestSlotConflict(int slotIndex, Action<bool, Hashtable, Hashtable> OnComplete)
    {
        Platform.ForceStopCloudPull();
        if (testSlotCoroutine != null)
        {
            StopCoroutine(testSlotCoroutine);
        }
        testSlotCoroutine = StartCoroutine(cloudSync.PullSaveDataOnFileSelect(slotIndex, OnComplete));
    }

    /// <summary>
    /// The local save coroutine starts first, and the cloud push of the current save slot starts
    /// right after it without waiting; the push happens only when requested and cloud saves are
    /// enabled.
    /// </summary>
    public void SaveGame(string localOutput, Action OnSuccess, Action<string> OnFailure, bool saveToCloud = false)
    {
        StartCoroutine(Platform.Save(localOutput, Time.unscaledTime, OnSuccess, OnFailure));
        if (Platform.HasCloudSaves() &&
            !Stats.IgnoreCloudSave &&
            saveToCloud)
        {
            PushCloudSaveSlot(Stats.CurrentSaveSlot);
        }
    }

#region cloud save
    public void PushCloudSaveSlot(int saveSlot)
    {
        Debug.Log("Push Cloud Save: " + saveSlot);
        Hashtable save = cloudSync.GenerateLocalSaveSlotData(saveSlot);
        string serializedString = SaveSystem.Serialize(save);

        StartCoroutine(Platform.PushCloudSave(serializedString, 
            saveSlot,
            () => { Debug.Log("Cloud Save Success!"); }, 
            (string failureReason) => { Debug.Log(failureReason); }));
    }
#endregion
}
