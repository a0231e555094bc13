using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using System.IO;
using WelmeRa;
using System.Linq;

public class SteamPlatform : MonoBehaviour, IPlatform
{
	#region Members

	//Data

	//Some Steamwork API Calls can be very slow, depending on Internet Traffic, and your api access rate being throttled.
	//To this end, the slow calls have been extracted to coroutines. Using the System.Action delegates allows the caller to have their own callback implementations for success and failure.

	const string CLOUD_SAVE = "organtrailcloud.txt";

	static SteamPlatform SteamInst = null;

	public static SteamPlatform Instance()
	{
		return SteamInst;
	}

	const uint APP_ID = 233740;
	const uint FINAL_CUTT_APP_ID = 408300;

	bool ownsFinalCut = false;

	SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook = null;

	#endregion

	#region SteamCallbacks

	protected Callback<GamepadTextInputDismissed_t> GamepadTextDismissed = null;
	//This is just used for Callbacks, but to give an example of support
	System.Action<GamepadTextInputDismissed_t> _gamepadTextDismissed = null;

	protected Callback<PersonaStateChange_t> PersonaStateChanged = null;

	System.Action<PersonaStateChange_t> _personaStateChanged = null;

	protected Callback<DlcInstalled_t> DLCInstalled = null;

	protected Callback<GameOverlayActivated_t> SteamOverlayActivated = null;

	bool overlayActive = false;

	#endregion

	#region IPlatform
	public System.Collections.IEnumerator Init(System.Action OnInit)
	{
		bool failure = true;

		//Try to init and set our flag, else quit
		try
		{
			// If this returns true, Steam is relaunching the game through the client, and this
			// process is expected to quit. Execution still continues past Application.Quit, which
			// does not return immediately.
			if (SteamAPI.RestartAppIfNecessary(new AppId_t(APP_ID)))
			{
				Debug.LogError("Steam Iniit Failure Case 0");
				Application.Quit();
			}

			if (SteamAPI.InitSafe())
			{
				if (SteamApps.BIsSubscribed())
				{
					failure = false;
				}
				else
				{
					Debug.LogError("Steam Init Failure Case 2");
				}
			}
			else
			{
				Debug.Log("Steam Init Failure Case 1");
			}

		}
		catch (System.DllNotFoundException e)
		{
			Debug.LogException(e);
		}

		// Application.Quit does not stop the coroutine, so the rest of Init still runs, and OnInit
		// still fires, after a failed start.
		if (failure)
		{
			Debug.Log("Steamworks Init Failure.. Quitting!");
			Application.Quit();
		}

		// Instance() returns null until Init reaches this point.
		SteamInst = this;

		if (m_SteamAPIWarningMessageHook == null)
		{
			// Set up our callback to receive warning messages from Steam.
			// You must launch with "-debug_steamapi" in the launch args to receive warnings.
			m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			// The hook delegate is kept in a field so it is not garbage-collected while native
			// code holds a pointer to it.
			SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
		}

		//Fires when the gamepad text input is dismissed, see KeyboardComplete(GamepadTextInputDismissed_t pCallback)
		GamepadTextDismissed = Callback<GamepadTextInputDismissed_t>.Create(new Callback<GamepadTextInputDismissed_t>.DispatchDelegate(KeyboardComplete));

		PersonaStateChanged = Callback<PersonaStateChange_t>.Create(new Callback<PersonaStateChange_t>.DispatchDelegate(UserInfoUpdated));

		//New fancy Steam entitlement
		DLCInstalled = Callback<DlcInstalled_t>.Create(new Callback<DlcInstalled_t>.DispatchDelegate(OnDLCInstalled));

		//Called when the user presses Shift + Tab, and engages the steam overlay
		SteamOverlayActivated = Callback<GameOverlayActivated_t>.Create(new Callback<GameOverlayActivated_t>.DispatchDelegate(OnOverlayActivated));

		//According to Steam at least, this is going to be the only supported way to ask a user if they own a
		//certain app
		if (SteamApps.BIsDlcInstalled(new AppId_t(FINAL_CUTT_APP_ID)))
		{
			Debug.Log("Owns Final Cut");
			ownsFinalCut = true;
		}

		Debug.Log("Steamworks Initialized!");

		if (OnInit != null)
		{
			OnInit();
		}

		yield break;
	}

	/**
	 * Debug text hook.
	 */
	static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
	{
		Debug.LogWarning(pchDebugText);
	}

	/// <summary>
	/// The delegate is cleared before its one use, so each ShowKeyboard call gets at most one
	/// completion, and a keyboard opened by that completion keeps its own. Dismissals that arrive
	/// with no pending delegate are dropped.
	/// </summary>
	void KeyboardComplete(GamepadTextInputDismissed_t pCallback)
	{
		if (_gamepadTextDismissed != null)
		{
			var dismissed = _gamepadTextDismissed;
			_gamepadTextDismissed = null;
			dismissed(pCallback);
		}
	}

	void UserInfoUpdated(PersonaStateChange_t pCallback)
	{
		if (_personaStateChanged != null)
		{
			_personaStateChanged(pCallback);
		}
	}

	void OnDLCInstalled(DlcInstalled_t pCallback)
	{
		if (pCallback.m_nAppID.m_AppId == FINAL_CUTT_APP_ID)
		{
			Debug.Log("Final Cut installed! unlocking entitlement..");
			ownsFinalCut = true;
		}
	}

	void OnOverlayActivated(GameOverlayActivated_t pCallback)
	{
		//0 is inactive, so if we are anything but 0 we are active
		if (pCallback.m_bActive != 0)
		{
			// The game is not paused during the tutorial, but the overlay flag is still set so
			// that controller input is ignored.
			if (!Stats.bTutorial)
			{
				CoreStuff.Instance.TryPause();
			}

			overlayActive = true;
		}
		else
		{
			overlayActive = false;
		}
	}

	public bool HasOnScreenKeyboard()
	{
		return true;
	}

	public bool HasCloudSaves()
	{
		return false;
	}

	public bool SupportsLocalMultiplayer()
	{
		return true;
	}

	public bool SupportsQuitButton()
	{
		return true;
	}

	public bool SupportsVR()
	{
		return true;
	}

	public bool HasTwitter()
	{
		return true;
	}

	public bool ShowInGameAchievementBanner()
	{
		return false;
	}

	public bool AimAssist()
	{
		return false;
	}

	public bool SupportsStoreButton()
	{
		return true;
	}

	public bool OverlyCautiousAboutCopywrite()
	{
		return false;
	}

	public bool HasNetworkLeaderboards()
	{
		return true;
	}

	public bool DisplaysNetworkLeaderboards()
	{
		return true;
	}

	public bool IgnoreControllerInput()
	{
		return overlayActive;
	}

	public float SystemDisplayRatio()
	{
		return 1.0f;
	}

	public bool ComesWithEndless()
	{
		return true;
	}

	public bool ComesWithFinalCut()
	{
		return false;
	}

	#endregion

	#region Public Functions

	public string GetDeviceID()
	{
		//Just name it after the OS
		return Application.platform.ToString();
	}

	public string GetTimeString()
	{
		return System.DateTime.Now.ToString();
	}

	#region DataPersistence

	void Update()
	{
		// All Steam callbacks and CallResults in this class are dispatched from here, on the main
		// thread, once per frame.
		SteamAPI.RunCallbacks();
	}
	#endregion

	#region Easydata
	public IEnumerator Save(string saveString, Action OnSuccess, Action<String> OnFailure)
	{
		int total = 0;
		int freebytes = 0;
		// The quota values themselves are not checked. The call only serves as a gate before
		// writing.
		if (SteamRemoteStorage.GetQuota(out total, out freebytes))
		{
			// The save string is written as UTF-8 with no terminator. Load decodes it using the
			// full stored file size.
			byte[] SaveData = System.Text.Encoding.UTF8.GetBytes (saveString);

			if (SteamRemoteStorage.FileWrite(CLOUD_SAVE, SaveData, SaveData.Length))
			{
				// file write was success
				OnSuccess();
			}
			else
			{
				OnFailure("Steam FileWrite failed..");
			}
		}
		else
		{
			OnFailure("Steam GetQuota failed..");
		}
		yield break;
	}

	public IEnumerator Load(Action<string> OnSuccess, Action<string> OnFailure)
	{
		// This runs before the cloud check, so any older local save is handled before the choice
		// between the cloud file and the local file is made.
		SaveSystem.UpgradeOldSaveFile();//Test for Mac/Linux data

		if (SteamRemoteStorage.FileExists(CLOUD_SAVE))
		{
			int size = SteamRemoteStorage.GetFileSize(CLOUD_SAVE);
			byte[] loadedData = new byte[size];
			int readSize = SteamRemoteStorage.FileRead(CLOUD_SAVE, loadedData, size);

			// A short read counts as a failure. Partial data is never passed on.
			if (readSize == size)
			{
				string saveString = System.Text.Encoding.UTF8.GetString(loadedData);

				OnSuccess(saveString);
			}
			else
			{
				OnFailure("Save read from cloud saves was invalid!");
			}
		}
		else
		{
			SaveSystem.DetermineActiveSaveFile();
			string filePath = SaveSystem.GetCurrentFileName(false);

			if (System.IO.File.Exists(filePath))
			{
				StreamReader fileReader = new StreamReader(filePath);
				// Only the first line of the local file is read, so the save string must not
				// contain line breaks.
				string saveString = fileReader.ReadLine();
				fileReader.Close();

				OnSuccess(saveString);
			}
			else
			{
				OnFailure("No save data exists!");
			}
		}
		yield break;
	}
	#endregion

	#region CloudData
	/// <summary>
	/// This does nothing and never calls OnSuccess or OnFailure. Cloud writes go through Save.
	/// </summary>
	public IEnumerator PushCloudSave(string saveString, int saveSlotIndex, Action OnSuccess, Action<String> OnFailure)
	{
		//Only one slot
		yield break;
	}

	public IEnumerator PullCloudSave(int saveSlotIndex, Action<string> OnSuccess, Action<string> OnFailure)
	{
		//Only one slot
		yield break;
	}
	#endregion

	#region Leaderboards

	public IEnumerator SubmitScore(string leaderboardName, int score, Action<IPlatformLeaderboardEntry> OnSuccess, Action<string> OnFailure)
	{
		SteamLeaderboard_t SteamLeaderboardID = new SteamLeaderboard_t();

		Debug.Log("Submitting score " + score + " to leaderboard " + leaderboardName);

		bool waitingOnLeaderboard = false;

		SteamAPICall_t HandleLeaderboard = SteamUserStats.FindLeaderboard(leaderboardName);

		CallResult<LeaderboardFindResult_t> callResultFindLeaderboard = null;

		//Handle the result.
		callResultFindLeaderboard = CallResult<LeaderboardFindResult_t>.Create(
			(pCallback, bIOFailure) =>
			{

				if (!bIOFailure && pCallback.m_bLeaderboardFound != 0)
				{
					SteamLeaderboardID = pCallback.m_hSteamLeaderboard;
					waitingOnLeaderboard = true;
				}
			}
		);

		//Execute the callback.
		callResultFindLeaderboard.Set(HandleLeaderboard);

		bool ioFailure = false;

		// The coroutine yields one frame at a time. The CallResult lambda only runs from
		// SteamAPI.RunCallbacks in Update, so this object must stay active while the call is
		// pending. A completed call may not be dispatched yet, so the wait lasts until it is.
		while (!SteamUtils.IsAPICallCompleted(HandleLeaderboard, out ioFailure) || callResultFindLeaderboard.IsActive())
			yield return null;

		Debug.Log("FindLeaderboard complete.");

		// waitingOnLeaderboard is true here only if the find callback reported a found board
		// without IO failure. The flag is reset and reused to mark a successful upload.
		if (waitingOnLeaderboard)
		{
			Debug.Log("Uploading score...");
			waitingOnLeaderboard = false;

			LeaderboardEntry_t currentEntry = new LeaderboardEntry_t();

			// With KeepBest, Steam keeps the higher of the stored and submitted scores. The
			// returned m_nScore may therefore differ from the submitted score. The upload carries
			// no score details (count 0).
			SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(SteamLeaderboardID, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, new int[1], 0);

			//To handle result of the upload call, create a Call Result with the *result type* specified.
			CallResult<LeaderboardScoreUploaded_t> callResultUploadScore = null;

			//Callback the callresult handling.
			callResultUploadScore = CallResult<LeaderboardScoreUploaded_t>.Create(

				//Handle the result.
				(pCallback, bIOFailure) =>
				{
					//Use bIOFailure to determine whether the request was successful
					if (!bIOFailure)
					{
						// The entry is filled from the upload result rather than read back from
						// the board. The user is always the local Steam user.
						currentEntry.m_steamIDUser = SteamUser.GetSteamID();
						currentEntry.m_nScore = pCallback.m_nScore;
						currentEntry.m_nGlobalRank = pCallback.m_nGlobalRankNew;

						waitingOnLeaderboard = true;
					}
					else
					{
						Debug.Log("UploadLeaderboardScore failed..");
					}
				}
			);

			//Execute the callback.
			callResultUploadScore.Set(handle);

			bool bIOFailureSubmit = false;

			while (!SteamUtils.IsAPICallCompleted(handle, out bIOFailureSubmit) || callResultUploadScore.IsActive())
				yield return null;

			Debug.Log("UploadLeaderboardScore complete.");

			if (waitingOnLeaderboard)
			{
				//Bring object into scope and assign so we return
				IPlatformLeaderboardEntry entry = new SteamLeaderboardEntry(currentEntry);

				OnSuccess(entry);
			}
			else
			{
				OnFailure("Cannot upload score to leaderboard");
			}
		}
		else
		{
			OnFailure("Cannot finding leaderboard");
		}

		yield break;
	}

	public IEnumerator GetScores(string leaderboardName, LeaderboardFilterInfo filterInfo, Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure)
	{
		Debug.Log("GetScores");
		SteamLeaderboard_t SteamLeaderboardID = new SteamLeaderboard_t();

		bool waitingOnLeaderboard = false;

		Debug.Log("Find Leaderboard " + leaderboardName);

		SteamAPICall_t HandleLeaderboard = SteamUserStats.FindLeaderboard(leaderboardName);

		CallResult<LeaderboardFindResult_t> callResultFindLeaderboard = null;

		//Handle the result.
		callResultFindLeaderboard = CallResult<LeaderboardFindResult_t>.Create(
			(pCallback, bIOFailure) =>
			{
				if (!bIOFailure && pCallback.m_bLeaderboardFound != 0)
				{
					SteamLeaderboardID = pCallback.m_hSteamLeaderboard;
					waitingOnLeaderboard = true;
				}
			}
		);

		//Execute the callback.
		callResultFindLeaderboard.Set(HandleLeaderboard);

		bool ioFailure = false;

		while (!SteamUtils.IsAPICallCompleted(HandleLeaderboard, out ioFailure) || callResultFindLeaderboard.IsActive())
			yield return null;

		if (waitingOnLeaderboard)
		{
			waitingOnLeaderboard = false;

			SteamAPICall_t handle;

			CSteamID[] users = new CSteamID[1];
			users[0] = SteamUser.GetSteamID();


			Debug.Log("DownloadLeaderboardEntries");
			switch (filterInfo.type)
			{
				case LeaderboardFilterType.Friends:
					{

						// The Friends, All and default filters all need a LeaderboardRange in
						// filterInfo.data. If it is missing, the coroutine stops without calling
						// OnSuccess or OnFailure.
						if (!(filterInfo.data is LeaderboardRange))
						{
							Debug.LogError("LeaderboardFilterType.All expecting filterInfo.data to be of type LeaderboardRange. Quitting..");
							yield break;
						}
						var range = (LeaderboardRange)filterInfo.data;
						handle = SteamUserStats.DownloadLeaderboardEntries(SteamLeaderboardID,
							ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends,
							range.startIndex,
							range.startIndex + range.count);
					}
				break;
				case LeaderboardFilterType.All:
					{

						if (!(filterInfo.data is LeaderboardRange))
						{
							Debug.LogError("LeaderboardFilterType.All expecting filterInfo.data to be of type LeaderboardRange. Quitting..");
							yield break;
						}
						var range = (LeaderboardRange)filterInfo.data;
						handle = SteamUserStats.DownloadLeaderboardEntries(SteamLeaderboardID,
							ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal,
							range.startIndex,
							range.startIndex+range.count);
					}
					break;
				case LeaderboardFilterType.Me:
					{
						// The Me filter ignores filterInfo.data and asks only for the local user's
						// own row.
						handle = SteamUserStats.DownloadLeaderboardEntriesForUsers(SteamLeaderboardID, users, 1);

					}
					break;
				default:
					{

						if (!(filterInfo.data is LeaderboardRange))
						{
							Debug.LogError("LeaderboardFilterType.All expecting filterInfo.data to be of type LeaderboardRange. Quitting..");
							yield break;
						}
						var range = (LeaderboardRange)filterInfo.data;
						handle = SteamUserStats.DownloadLeaderboardEntries(SteamLeaderboardID,
							ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal,
							range.startIndex,
							range.startIndex+range.count);
					}
					break;
			}

			List<LeaderboardEntry_t> entryList = new List<LeaderboardEntry_t>();
			List<IPlatformLeaderboardEntry> platformList = new List<IPlatformLeaderboardEntry>();

			// This is set before the download starts so that persona changes requested from inside
			// the download handler are caught. It is cleared again after the wait loop.
			_personaStateChanged = (pCallback) =>
			{
				CSteamID userID = new CSteamID(pCallback.m_ulSteamID);

				Debug.Log("User Found: " + SteamFriends.GetFriendPersonaName(userID));

				// List.Find on a struct list returns a default LeaderboardEntry_t when nothing
				// matches. Its global rank is 0, so the rank test below tells a real match from a
				// persona change for a user not in this lookup.
				LeaderboardEntry_t entry = entryList.Find((LeaderboardEntry_t _entry) =>
				{
					return _entry.m_steamIDUser == userID;
				});

				// An entry that matched is removed, which shrinks entryList toward zero and lets
				// the wait loop end.
				if (entry.m_nGlobalRank > 0)
				{
					platformList.Add(new SteamLeaderboardEntry(entry));
					entryList.Remove(entry);
				}
				else
				{
					Debug.Log("User found is not in the lookup list!");
				}
			};

			CallResult<LeaderboardScoresDownloaded_t> callResultDownloadScore = null;

			callResultDownloadScore = CallResult<LeaderboardScoresDownloaded_t>.Create(
				(pCallback, bIOFailure) =>
				{
					LeaderboardEntry_t lbdEntry;

					//Use bIOFailure to determine whether the request was successful
					if (!bIOFailure)
					{
						// Entries that GetDownloadedLeaderboardEntry fails to read are skipped.
						// They add nothing to either list.
						for (int i = 0; i < pCallback.m_cEntryCount; ++i)
						{
							if (SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out lbdEntry, new int[1], 0))
							{
								// A true result means the name is not cached yet and a
								// PersonaStateChange_t will follow. The entry is then parked in
								// entryList until UserInfoUpdated moves it. A false result means
								// the name is already known, so the entry goes straight into the
								// results.
								if (SteamFriends.RequestUserInformation(lbdEntry.m_steamIDUser, true))
								{
									entryList.Add(lbdEntry);
								}
								else
								{
									platformList.Add(new SteamLeaderboardEntry(lbdEntry));
								}
							}
						}

						waitingOnLeaderboard = true;

						Debug.Log("DownloadLeaderboardEntries success, expecting " + pCallback.m_cEntryCount + "!");
					}
					else
					{
						Debug.Log("DownloadLeaderboardEntries failed..");
					}
				}
			);

			//Execute the callback.
			callResultDownloadScore.Set(handle);

			// Loop until the download result has been dispatched and every entry held back for a
			// name lookup has been moved into platformList. If a requested persona change never
			// arrives, this coroutine never finishes.
			while (!SteamUtils.IsAPICallCompleted(handle, out ioFailure) || callResultDownloadScore.IsActive() || entryList.Count > 0)
				yield return null;

			_personaStateChanged = null;

			if (!waitingOnLeaderboard)
			{
				OnFailure("Error downloading leaderboard entries");
				yield break;
			}

			// This is the total number of rows on the board, not the number downloaded. The caller
			// receives it alongside the page of entries.
			int entryCount = SteamUserStats.GetLeaderboardEntryCount(SteamLeaderboardID);

			// Entries held back for a name arrive after those already known, so rank order is restored here.
			platformList.Sort((a, b) => a.Rank.CompareTo(b.Rank));
			OnSuccess(platformList, entryCount);
		}
		else
		{
			OnFailure("Error finding leaderboard");
		}
	}

	#endregion

	#region Achievements

	public void DecorateAchievements(AchievementSystem system)
	{
		// The strings are the Steam achievement API names. DecoratedAchievementsAreEqual and
		// UnlockAchievement cast platformData back to string, so every mapped achievement must be
		// given a string here.
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_GraveRobber,
			"GraveRobber");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_Zombicide,
			"Zombicide");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_TrueSurvivor,
			"TrueSurvivor");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_Overstocked,
			"Overstocked");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_ThisCarsLemon,
			"Lemon");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_ICantDoIt,
			"CantDoIt");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_IKnowAGuy,
			"KnowAGuy");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_ChuckNorris,
			"Secret");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_PimpYourCar,
			"PimpYourRide");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_BigBoss,
			"BigBoss");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_Slueth,
			"Sleuth");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_MakeTheCall,
			"MakeTheCall");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_Medic,
			"PillsHere");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_SilverBullet,
			"SilverBullet");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_DonBillAndPaul,
			"DonBillPaul");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_ZombieChewToy,
			"ZombieChewToy");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_Fording,
			"FordingMaster");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_FatCat,
			"FatCat");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_DejaVu,
			"DejaVu");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_TakeNoPrisoners,
			"TakeNoPrisoners");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_ThereCanBeOnlyOne,
			"ThereCanOnlyBeOne");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_TraderJoses,
			"TradeJoses");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_NightLivingDev,
			"NightOfTheLivingDev");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_Penniless,
			"Penniless");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_LifeOtherSide,
			"LifeOnTheOtherSide");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_ScavengerPro,
			"ScavengerPro");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_Marathon,
			"Marathon");
		system.SetPlatformDataForAchievement(
			AchievementManager.EAchievementNames.ACH_TheLoner,
			"TheLoner");
	}

	public bool DecoratedAchievementsAreEqual(object Achievement1, object Achievement2)
	{
		return (string)Achievement1 == (string)Achievement2;
	}

	public void UpdateAchievementsFromSteamData()
	{
		// The request is asynchronous and this method does not wait for it. The GetStat and
		// GetAchievement calls below read whatever stats are already loaded.
		SteamUserStats.RequestCurrentStats();

		//Unpacking of all the achievement details from steam data
		foreach (string achievementName in Enum.GetNames(typeof(AchievementManager.EAchievementNames)))
		{
			AchievementManager.EAchievementNames achievement =
				(AchievementManager.EAchievementNames)Enum.Parse(typeof(AchievementManager.EAchievementNames), achievementName);

			OrganTrailAchievement ACH = CoreStuff.Instance.GetAchievement(achievement);

			// This cast assumes DecorateAchievements has set platformData for every enum value,
			// because every name in the enum is visited.
			string SearchedAchievement = (string)ACH.platformData;

			//Get the api name for this achievement
			string StatName = GetAPIStatNameForAchievement(achievement);

			//If we got a valid api name, then query the number of progress currently in Steam
			if (StatName != string.Empty)
			{
				int value = 0;

				if (SteamUserStats.GetStat(StatName, out value))
				{
					// Progress is sent as a fraction. For example, a stat of 25 with an
					// unlockValue of 100 gives 0.25.
					CoreStuff.Instance.UpdateAchievementWithNetDataPercent(SearchedAchievement, (float)value / (float)ACH.unlockValue);
				}
				else
				{
					Debug.Log("Failed to get the value of the stat " + StatName);
				}
			}
			else
			{
				bool value = false;

				// The query succeeds whether or not the achievement is unlocked; value tells which.
				if (SteamUserStats.GetAchievement(SearchedAchievement, out value))
				{
					CoreStuff.Instance.UpdateAchievementWithNetDataPercent(SearchedAchievement, value ? 1f : 0f);
				}
				else
				{
					Debug.Log("Failed to get the current state of the achievement " + SearchedAchievement);
				}
			}
		}
	}

	string GetAPIStatNameForAchievement(AchievementManager.EAchievementNames achievement)
	{
		// An empty string means the achievement has no progress stat and is only unlocked
		// directly.
		string StatName = string.Empty;

		switch (achievement)
		{
			case AchievementManager.EAchievementNames.ACH_GraveRobber:
				StatName = "NumVisitedTombstones";
				break;

			case AchievementManager.EAchievementNames.ACH_Zombicide:
				StatName = "NumZombiesKilled";
				break;

			case AchievementManager.EAchievementNames.ACH_ThisCarsLemon:
				StatName = "NumBreakdowns";
				break;

			case AchievementManager.EAchievementNames.ACH_Slueth:
				StatName = "POIVisited";
				break;

			case AchievementManager.EAchievementNames.ACH_Medic:
				StatName = "MedkitsUsed";
				break;

			case AchievementManager.EAchievementNames.ACH_SilverBullet:
				StatName = "LongestStreak";
				break;

			case AchievementManager.EAchievementNames.ACH_ZombieChewToy:
				StatName = "ZombieAttacks";
				break;

			case AchievementManager.EAchievementNames.ACH_Fording:
				StatName = "HordesForded";
				break;

			case AchievementManager.EAchievementNames.ACH_Marathon:
				StatName = "BeatGame";
				break;

			default:
				break;
		}

		return StatName;
	}

	public void UpdateAchievementProgress(OrganTrailAchievement achievement, int Progress)
	{
		string StatName = GetAPIStatNameForAchievement(achievement.achievement);

		if (StatName != string.Empty)
		{
			// SetStat only changes the local cached value. Nothing in this class calls StoreStats
			// to send it to the server.
			bool bSuccess = SteamUserStats.SetStat(StatName, Progress);

			if (bSuccess)
			{
				Debug.Log("Achievement updated: " + achievement.achievement.ToString()
					+ " stat " + StatName + " with value: " + Progress + "/" + achievement.unlockValue);
			}
			else
			{
				Debug.Log("Failed to update achievement: " + achievement.achievement.ToString()
					+ " stat " + StatName + " with value: " + Progress + "/" + achievement.unlockValue);
			}
		}
	}

	public void UnlockAchievement(OrganTrailAchievement achievement)
	{
		bool bSuccess = SteamUserStats.SetAchievement((string)achievement.platformData);

		if (bSuccess)
		{
			Debug.Log("Achievement Unlocked: " + achievement.achievement.ToString());
		}
		else
		{
			Debug.Log("Failed to unlocked achievement: " + achievement.achievement.ToString());
		}
	}

	public bool IsAchievementUnlocked(OrganTrailAchievement achievement)
	{
		bool IsUnlocked = false;

		// Unlocked state is taken from the locally tracked progress
		int currentProgress = CoreStuff.Instance.GetAchievementProgress(achievement.achievement);

		// Progress is read from local tracking, not from Steam. For example, progress 10 with an
		// unlockValue of 10 counts as unlocked.
		if (currentProgress >= achievement.unlockValue)
		{
			IsUnlocked = true;
		}
		
		return IsUnlocked;
	}

	public string GetProperAchievementWord()
	{
		return "Achievement";
	}

	#endregion

	#region Ui

	public void ShowKeyboard(string title, string initialString, UITextField textField, System.Action<string, UITextField> OnFinished, System.Action<UITextField> OnCanceled)
	{
		//Show the text input and wait for our callback to fire
		if (SteamUtils.ShowGamepadTextInput(EGamepadTextInputMode.k_EGamepadTextInputModeNormal, EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine, title, 30, initialString))
		{
			//This delegate is called and removed in KeyboardComplete, dispatched from the Update() loop of this class.

			_gamepadTextDismissed = (pCallback) =>
			{
				Debug.Log("ShowKeyboard Callback!");
				//Determine if it was a success or not, signified by pCallback.m_bSubmitted
				if (pCallback.m_bSubmitted)
				{
					Debug.Log("Submitted! "+pCallback.m_unSubmittedText);

					string enteredString = string.Empty;
					// m_unSubmittedText is the length of the text, and one more is added for the
					// terminator. For example, 5 characters need a 6-byte buffer.
					if (SteamUtils.GetEnteredGamepadTextInput(out enteredString, pCallback.m_unSubmittedText + 1))
					{
						Debug.Log("Entered Text: " + enteredString);

						//Callback this into our IPlatformCallback, so we can update the field
						OnFinished(enteredString, textField);
					}
					else
					{
						Debug.Log("GetEnteredGamepadText is false? : " + enteredString);
					}
				}
				else
				{
					Debug.Log("Submitted is false. Cancelling");
					OnCanceled(textField);
				}

			};
		}
		else
		{
			Debug.LogWarning("ShowGamepadTextInput returned false!");
		}
	}

	public void OpenStore()
	{
		SteamFriends.ActivateGameOverlayToStore(new AppId_t(APP_ID), EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
	}

	public void OpenExternalLeaderboardScreen() {
	}

	public string GetExternalLeaderboardString() {
		return "";
	}

	public bool UserOwnsDLC(DLCItems item)
	{
		// this function will use the steam API to check
		// if the user owns a specific DLC
		uint? appId = null;
		bool ourFlagSaysOwns = false;

		// Whatever DLC our game will have, we check the steam API and the internally
		// updated flag for each and set the appropriate bools
		switch (item)
		{
			case DLCItems.EndlessExpansion:
				// The Endless expansion has no app ID check, so it always counts as owned.
				ourFlagSaysOwns = true;
				break;
			case DLCItems.FinalCut:
				appId = FINAL_CUTT_APP_ID;
				ourFlagSaysOwns = ownsFinalCut;
				break;
			default:
				break;
		}

		bool steamSaysOwns = false;

		// If we got an appId from the above switch, then we have a DLC that is eligible
		// for checking. Otherwise, there is no entitlement check for the DLC in question,
		// and we will just keep whatever value the ourFlagSaysOwns is set to
		if (appId.HasValue)
		{
			steamSaysOwns = SteamApps.BIsDlcInstalled(new AppId_t(appId.Value));

			// Sanity check in case if steam and our internal flags even somehow differ
			if (steamSaysOwns == false && ourFlagSaysOwns)
			{
				Debug.Log("App check for App ID " + appId.Value.ToString()
					+ " returned false but internal runtime flag set to true?");
				steamSaysOwns = true;
			}
		}
		else if (ourFlagSaysOwns)
		{
			steamSaysOwns = true;
		}

		return steamSaysOwns;
	}

	#endregion

	#endregion

}
