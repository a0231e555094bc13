//version 4/12/17
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using WelmeRa;

//Notes:
//current builds: Standalone uses Steam Platform
//

//---Ideas
//multiple cloud saves?
//timestamping functionality

/// you can have more than one platform game object as long as only one isn't being destroyed when SetPlatform is called
public static class Platform
{
    /// <summary>
    /// Null until SetPlatform; every forwarding method below throws before then.
    /// </summary>
    private static IPlatform platform = null;

    ///

    private static float saveRequestTimestamp = 0;
    /// <summary>
    /// Kept so that a new score request can cancel the one still running.
    /// </summary>
    private static Coroutine getScoresCoroutine = null;
    private static Coroutine pushCloudSaveCoroutine = null;
    private static Action<string> pushCloudFail = null;
    private static Coroutine pullCloudSaveCoroutine = null;
    private static Action<string> pullCloudFail = null;

    ///


    public static bool IsPlatformSet()
    {
		if( platform == null )
		{
			return false;
		}

		return true;
    }

	//sets the platform object to be the
	//Steam platform class
    public static void SetPlatform()
	{
		
		// Always creates a SteamPlatform; the DRM-free class is not chosen here.
		GameObject platformObject = new GameObject( "Platform" );

		platform = platformObject.AddComponent<SteamPlatform>();
		
		// Keeps the platform component, which runs every coroutine below, alive across scene
		// loads.
		MonoBehaviour.DontDestroyOnLoad( platformObject );
	}





    ////---Init
    ///
    public static IEnumerator Init( Action OnInit )
    {
        // Platform coroutines run on the platform object, so they stop if that object is
        // destroyed.
        yield return ( platform as MonoBehaviour ).StartCoroutine( platform.Init( OnInit ) );
    }





	////-----------------Platform Capability Functions
	///
    ///
    //Does the platform have an on screen keyboard
    ///probably will use this for naming save files
    ///
    public static bool HasOnScreenKeyboard()
    {
        return platform.HasOnScreenKeyboard();
    }

    //Does the platform have cloud saves

	//NOTE: I'm trying this out with no-cloud saves assumed by lack of xml file
	//in the Resources folder.
    public static bool HasCloudSaves()
    {
        return platform.HasCloudSaves();
    }

    public static bool SupportsLocalMultiplayer()
    {
        return platform.SupportsLocalMultiplayer();
    }

    public static bool SupportsQuitButton()
    {
        return platform.SupportsQuitButton();
    }

    public static bool SupportsVR()
    {
        return platform.SupportsVR();
    }

    public static bool HasTwitter()
    {
        return platform.HasTwitter();
    }

    //can athe achievements completed show an ingame banner
    public static bool ShowInGameAchievementBanner()
    {
        return platform.ShowInGameAchievementBanner();
    }

    //should we allow the gun to be firing in our direction when trying
    //to aim around? this shouldn't really be a part of the platform
    //because it's user preference, and not true to core game mechanics
    //for extra clarification this refers to aimassist using the joysticks only
    //the targeting reticule should still appear
    public static bool AimAssist()
    {
        return platform.AimAssist();
    }

    public static bool SupportsStoreButton()
    {
        return platform.SupportsStoreButton();
    }

    public static bool OverlyCautiousAboutCopywrite()
    {
        return platform.OverlyCautiousAboutCopywrite();
    }

    public static bool HasNetworkLeaderboards()
    {
        return platform.HasNetworkLeaderboards();
    }

    public static bool DisplaysNetworkLeaderboards()
    {
        return platform.DisplaysNetworkLeaderboards();
    }

    public static bool IgnoreControllerInput()
    {
        return platform.IgnoreControllerInput();
    }

    //to be used to adjust ui elements to fit a change in resolution outside
    //of the actual game we are delivering on- used on the xb1 for the rift 2017
    //10-04
    public static float SystemDisplayRatio()
    {
        return platform.SystemDisplayRatio();
    }

    public static bool ComeWithEndless()
    {
        return platform.ComesWithEndless();
    }

    public static bool ComesWithFinalCut()
    {
        return platform.ComesWithFinalCut();
    }




    ///
    ///-----------------Save/Load/TimeStamp Interface Capability Functions
    ///
    ///

    //returns a guid for the players console
    //this is important because of our conflict resolution system
    //which can determine whether two saves were on the same console or not
    ///
    ///
    public static string GetDeviceID()
    {
        return platform.GetDeviceID();
    }

    public static string GetTimeString()
    {
        return platform.GetTimeString();
    }

    //existing code doesn't cover this so the mono behaviour is used
    public static IEnumerator Save( string saveString, float timeStamp, Action OnSuccess, Action<string> OnFailure )
    {
        //if this save string is older than the last one, we back out
        //here. that means that the string in question
        //is older than a POIs string whose coroutine has already
        //fired off.
        if( timeStamp < saveRequestTimestamp )
        {
            // Older requests are refused so that a late save cannot overwrite newer data.
            OnFailure("Trying to save an older request, backing out..");
            yield break;
        }

        ////now we save it- we dont need to, if we stop pushing the other one
        //instead of letting them play out all the way.
        saveRequestTimestamp = timeStamp;

        yield return ( platform as MonoBehaviour ).StartCoroutine( platform.Save( saveString, OnSuccess, OnFailure ) );
    }

    public static IEnumerator Load( Action<string> OnSuccess, Action<string> OnFailure )
    {
        yield return ( platform as MonoBehaviour ).StartCoroutine( platform.Load( OnSuccess, OnFailure ) );
    }

    public static void ForceStopCloudPush()
    {
        // Stopping a coroutine runs no callback, so the stored OnFailure is invoked here so
        // waiters are not left hanging.
        if( pushCloudSaveCoroutine != null )
        {
            MonoBehaviour mono = platform as MonoBehaviour;
            mono.StopCoroutine( pushCloudSaveCoroutine );
            pushCloudSaveCoroutine = null;

            if( pushCloudFail != null )
            {
                pushCloudFail( "Force quit cloud push" );
                pushCloudFail = null;
            }
        }
    }

    public static IEnumerator PushCloudSave(
        string saveString, int saveSlotIndex,
        Action OnSuccess, Action<string> OnFailure
        )
    {
        MonoBehaviour mono = platform as MonoBehaviour;

        // Only one push is tracked; starting a second one replaces the handle and the failure
        // callback of the first.
        pushCloudSaveCoroutine = mono.StartCoroutine( platform.PushCloudSave( saveString, saveSlotIndex, OnSuccess, OnFailure ) );

        // Assigned after StartCoroutine; a push that finishes at once still has its handle and
        // callback cleared below.
        pushCloudFail = OnFailure;

        yield return pushCloudSaveCoroutine;

        pushCloudSaveCoroutine = null;
        pushCloudFail = null;
    }

    public static void ForceStopCloudPull()
	{
		if( pullCloudSaveCoroutine != null)
		{
			MonoBehaviour mono = platform as MonoBehaviour;
			mono.StopCoroutine( pullCloudSaveCoroutine );
			pullCloudSaveCoroutine = null;

			if( pullCloudFail != null )
			{
				pullCloudFail( "Force quit cloud pull" );
				pullCloudFail = null;
			}
		}
	}

    public static IEnumerator PullCloudSave(
        int saveSlotIndex,
       Action<string> OnSuccess, Action<string> OnFailure
        )
    {
        MonoBehaviour mono = platform as MonoBehaviour;

        // Same single-slot tracking as the push: a new pull replaces the one being tracked.
        pullCloudSaveCoroutine = mono.StartCoroutine( platform.PullCloudSave( saveSlotIndex, OnSuccess, OnFailure ) );

        pullCloudFail = OnFailure;

        yield return pullCloudSaveCoroutine;

        pullCloudSaveCoroutine = null;
        pullCloudFail = null;
    }

    ///
    ///-----------------Network Leaderboards


    public static IEnumerator SubmitScore(
        string leaderboardName, int score,
        Action<IPlatformLeaderboardEntry> OnSuccess, Action<string> OnFailure )
    {
        yield return (platform as MonoBehaviour).StartCoroutine( platform.SubmitScore(leaderboardName, score, OnSuccess, OnFailure) );
    }

    public static IEnumerator GetScores(
        string leaderboardName, LeaderboardFilterInfo filterInfo,
        Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure )
    {
        MonoBehaviour mono = platform as MonoBehaviour;
        // Only the newest request runs; the stopped one never calls its callbacks.
        if( getScoresCoroutine != null )
        {
            mono.StopCoroutine( getScoresCoroutine );
        }

        getScoresCoroutine = mono.StartCoroutine( platform.GetScores( leaderboardName, filterInfo, OnSuccess, OnFailure ) );
        yield return getScoresCoroutine;
    }




    ///
    ///-----------------Achievements

    public static bool DecoratedAchievementsAreEqual( object Achievement1, object Achievement2 )
	{
		return platform.DecoratedAchievementsAreEqual( Achievement1, Achievement2 );
	}

    public static void DecorateAchievements( AchievementSystem system )
    {
        platform.DecorateAchievements( system );
    }

    public static void UpdateAchievementProgress( OrganTrailAchievement achievement, int progress )
    {
        platform.UpdateAchievementProgress( achievement, progress );
    }

    public static void UnlockAchievement( OrganTrailAchievement achievement )
    {
        platform.UnlockAchievement( achievement );
    }

    public static bool IsAchievementUnlocked( OrganTrailAchievement achievement )
    {
        return platform.IsAchievementUnlocked( achievement );
    }

    public static string GetProperAchievementWord()
    {
        return platform.GetProperAchievementWord();
    }

    ///
    ///-----------------Keyboard

    public static void ShowKeyboard( string title, string initialString, UITextField textField,
    Action<string, UITextField> OnFinished,
    Action<UITextField> OnCanceled )
    {
        platform.ShowKeyboard( title, initialString, textField, OnFinished, OnCanceled );
    }

    ///
    ///-----------------Store

    public static void OpenStore()
    {
        platform.OpenStore();
    }

    //Leaderboard Web Browser

    public static void OpenExternalLeaderboardScreen()
    {
        platform.OpenExternalLeaderboardScreen();
    }

    public static string GetExternalLeaderboardString()
    {
        return platform.GetExternalLeaderboardString();
    }

    ///
    ///-------------Downloadalbe Content

    public static bool UserOwnsDLC( DLCItems item )
    {
        return ( platform.UserOwnsDLC( item ) );
    }
}
