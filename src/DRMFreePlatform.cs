using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using WelmeRa;

/// <summary>
/// Local-file platform: no cloud saves, no network leaderboards, all add-ons owned.
/// </summary>
public class DRMFreePlatform : MonoBehaviour, IPlatform
{
    //this class is what we are going
    //to build the steam platform
    //with so we need to have all the functions
    //that we ended up using in steam
	//^ I think this is a list of steam specific functions

	//search for "//DECLARATION HERE")

    public IEnumerator Init( Action OnInit )
    {
		// Runs OnInit synchronously; the coroutine finishes in one step.
		if( OnInit != null )
		{
			OnInit();
		}

		yield break;
	}

    public bool HasOnScreenKeyboard()
    {
        return false;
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

    //DECLARATION HERE
    public bool ShowInGameAchievementBanner()
    {
        return true;
    }

    public bool AimAssist()
    {
        return true;
    }

    public bool SupportsStoreButton()
    {
        return false;
    }

    public bool OverlyCautiousAboutCopywrite()
    {
        return false;
    }

    public bool HasNetworkLeaderboards()
    {
        return false;
    }

    public bool DisplaysNetworkLeaderboards()
    {
        return false;
    }

    //Everything's fine,
    //we're not at risk for detecting other controllers
    //as mice
    public bool IgnoreControllerInput()
    {
        return false;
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
        return true;
    }





	////---Save Functions
    ///
    public IEnumerator Save( string saveString,
		Action OnSuccess, Action<string> OnFailure )
	{
		Debug.Log( "--save--" );
        // GetCurrentFileName is called with true here but false in Load.
        string filePath = SaveSystem.GetCurrentFileName( true );

        // CreateText overwrites any existing file with the same name.
        System.IO.StreamWriter fileWriter = System.IO.File.CreateText( filePath );

        if( fileWriter != null )
        {
            // Only one line is written; Load reads back just the first line, so the save string
            // must not hold a newline.
            fileWriter.WriteLine( saveString );
            fileWriter.Close();

            // Callbacks run before the first yield, so they fire inside StartCoroutine.
            OnSuccess();
        }
        else
        {
            OnFailure( "Platform.Save opening file for writing failed: " + filePath );
        }

        yield break;
    }

    public IEnumerator Load(
        Action<string> OnSuccess, Action<string> OnFailure )
    {
        //steam platform loads all save data from the cloud
        //and writes it locally
        //RIGHT HERE
        //we set current save file based on what platform 
        //we're on and if we have
        SaveSystem.UpgradeOldSaveFile();
        // Must follow the upgrade and run before the filename is fetched, so the path below points
        // at the active file.
        SaveSystem.DetermineActiveSaveFile();

        string filePath = SaveSystem.GetCurrentFileName( false );

		if( System.IO.File.Exists( filePath ) )
		{
			System.IO.StreamReader fileReader = new System.IO.StreamReader( filePath );
			string saveString = fileReader.ReadLine();
			fileReader.Close();

			OnSuccess( saveString );
        }
        else
        {
			OnFailure( "No save data exists!" );
        }

        yield break;
    }

    public IEnumerator PushCloudSave(
        string saveString, int saveSlotIndex,
        Action OnSuccess, Action<string> OnFailure )
    {
        Debug.Log( "--cloud save--" );
        // Always fails, so callers fall back to local-only behaviour.
        OnFailure( "No cloud saving available" );

        yield break;
    }

    public IEnumerator PullCloudSave(
        int saveSlotIndex,
        Action<string> OnSuccess, Action<string> OnFailure )
    {
        // Always fails; CloudSyncManager treats this as "no conflict".
        OnFailure( "No save data exists!" );

        yield break;
    }





	////---Leaderboard Functions
    ///
    public IEnumerator SubmitScore(
        string leaderboardName, int score,
        Action<IPlatformLeaderboardEntry> OnSuccess, Action<string> OnFailure )
    {
        // Neither callback is called, so nothing waiting on a callback is ever notified.
        yield break;
    }

    //LeaderboardFilterInfo is wrapping all the shit it needed to when
    //we actually had it working online
    public IEnumerator GetScores(
        string leaderboardName,
        LeaderboardFilterInfo filterInfo,
        Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure )
    {
        //no network leaderboard available
        OnFailure( "Could not\nconnect to \nleaderboard" );
        yield break;
    }





	////---Achievement Functions
    ///
	//as of May 12th
	//non-network achievement platforms don't need to do shit
    public void DecorateAchievements( AchievementSystem system )
	{
		return;
	}

    public bool DecoratedAchievementsAreEqual( object Achievement1, object Achievement2 )
	{
		// Reference equality; two boxed value types are never equal here even with the same
		// contents.
		return ( Achievement1 == Achievement2 );
	}

    public void UpdateAchievementProgress(
        OrganTrailAchievement achievement,
        int Progress )
	{
		return;
	}

    public void UnlockAchievement( OrganTrailAchievement achievement )
	{
		return;
	}

    public bool IsAchievementUnlocked( OrganTrailAchievement achievement )
    {
        return false;
    }

    //this string is used for showing achievement
    //get alerts, we can change the string depending
    //on the channel in our project if need be
    public string GetProperAchievementWord()
    {
        return "Achievement";
    }





	////---Keyboard Functions
    ///
    public void ShowKeyboard( string title, string initialString, UITextField textField,
        Action<string, UITextField> OnFinished,
        Action<UITextField> OnCanceled )
    {
    }





	////---Store Functions
	///Practically all non-steam platforms are going to need a function that
	///attempts to store the actual DRM-free version of PS
    public void OpenStore()
    {
    }





	////---Leaderboard Functions
    ///
    public void OpenExternalLeaderboardScreen()
    {
    }

    public string GetExternalLeaderboardString()
    {
        return string.Empty;
    }





	////---DeviceID Functions
    public string GetDeviceID()
    {
        // Gives the runtime platform name, so every machine on one OS reports the same id.
        return Application.platform.ToString();
    }





	////---DLC Functions
    //all DLC is included in the drm-free version of PS4
    //so it's all owned
    public bool UserOwnsDLC( DLCItems item )
    {
        // Any item not listed in the switch is reported as not owned.
        bool owned = false;

        switch( item )
        {
            case DLCItems.EndlessExpansion:
                owned = ComesWithEndless();
                break;

            case DLCItems.FinalCut:
                owned = ComesWithFinalCut();
                break;
        }

        return owned;
    }





	////---TimeStamp Functions

    //if this is switched to UTCNow then all functions serializing time
    //will need to as well
    //   I've also noticed that SectionTwo etc. aren't being serialized, which
    //might be important for checking which level we are on with our conflict saving scheme
    public string GetTimeString()
    {
        // Local time in the current culture; must match the parsing in
        // CloudSyncManager.TestForTimeStampConflict.
        return DateTime.Now.ToString();
    }
}
