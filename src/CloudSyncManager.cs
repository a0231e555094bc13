using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using WelmeRa;

/// <summary>
/// Compares local and cloud save data, merges global progress and decides whether a save slot
/// conflict needs a player prompt.
/// </summary>
public class CloudSyncManager
{
    private void LogDebug(string str)
    {
		
    }

    //PULL CLOUD IS DONE IN 4 STEPS
    //1- CHECK FOR FILE CONFLICTS
    //2- MAKE SURE THAT USER WANTS TO USE CLOUD SAVE
    //3- MERGE CLOUD SAVE AND LOCAL SAVE
    //4- PUSH MERGED SAVE TO CLOUD


    public IEnumerator PullGlobalData( Action<Hashtable> OnSuccess, Action<string> OnFailure )
    {
        // Null until a callback fires; the loop at the end polls it so this coroutine lasts as
        // long as the pull.
        bool? proceed = null;

        CoroutineEventWrapper<string> eventWrapper = new CoroutineEventWrapper<string>();
        eventWrapper.OnSuccess += ( globalDataString ) =>
        {
            // An empty cloud string still reports success, with an empty table, so callers need
            // not tell "no data" from "empty data".
            Hashtable result = new Hashtable();
            if( !string.IsNullOrEmpty( globalDataString ) )
            {
                SaveSystem.Deserialize( globalDataString, ref result );
            }
            OnSuccess.Invoke( result );

            proceed = true;
        };

        eventWrapper.OnFailure += (failureString) =>
        {
            OnFailure.Invoke( failureString );

            proceed = false;
        };

        // Slot -1 asks the platform for the global data rather than a numbered save slot.
        CoreStuff.Instance.StartCoroutine( Platform.PullCloudSave( -1,
            ( globalDataString ) =>
            {
                eventWrapper.Succeed( globalDataString );
            },
            ( failureString ) =>
            {
                eventWrapper.Fail( failureString );
            } )
            );

        // Returns after either callback has run, so OnSuccess or OnFailure has already been
        // invoked when this coroutine ends.
        while( proceed == null ) { yield return null; }
    }

    //this is the main code for step 1- checking for file conflicts
    public IEnumerator PullSaveDataOnFileSelect( int saveSlotIndex, Action<bool, Hashtable, Hashtable> OnComplete )
    {
        // Null while the pull is pending, true after success, false after failure.
        bool? proceed = null;

        //1-we get the cloud save from platform
        //2-we test for conflicts, and prompt user if conflicts found
        //we send back the platform code hashtable
        //we send back T/F as to whether prompt was displayed

        //if we're not prompting, we should be doing cloud syncing elsewhere
		CoroutineEventWrapper<string> eventWrapper = new CoroutineEventWrapper<string>();
		eventWrapper.OnSuccess += ( cloudSaveString ) =>
		{
			Debug.Log( "Pull file success" );
			if( !string.IsNullOrEmpty( cloudSaveString ) )
			{
				Hashtable localSaveSlotData = GenerateLocalSaveSlotData( saveSlotIndex );
				Hashtable cloudSaveData = new Hashtable();
				SaveSystem.Deserialize( cloudSaveString, ref cloudSaveData );

				// The tables are handed back only when a prompt is flagged; every other path
				// passes nulls.
				if( TestForSaveConflictPrompt( saveSlotIndex, localSaveSlotData, cloudSaveData ) )
				{
					//conflict found, we've flagged a prompt
					OnComplete( true, localSaveSlotData, cloudSaveData );
				}
				else
				{
					OnComplete( false, null, null );
				}
			}
			else
			{
				LogDebug( "NO CLOUD SAVE DATA PRESENT" );

				//else there's no save in the cloud for this slot
				OnComplete( false, null, null );
			}

			// Set after OnComplete so callers waiting on this coroutine see the callback's effects
			// first.
			proceed = true;
		};

		eventWrapper.OnFailure += ( failureString ) =>
		{
			LogDebug( "PULL SAVE DATA FAILED: " + failureString );
			// A failed pull reports the same as "no conflict", so the caller cannot tell failure
			// from agreement here.
			OnComplete( false, null, null );

			proceed = false;
		};

		CoreStuff.Instance.StartCoroutine(Platform.PullCloudSave( saveSlotIndex,
			( cloudSaveString ) =>
			{
				Debug.Log( "Cloud String: " + cloudSaveString );

				eventWrapper.Succeed( cloudSaveString );
			},
			( failureString ) =>
			{
				Debug.Log( "Pull Cloud Save Failed");
				eventWrapper.Fail( failureString );
			} )
		);

		while( proceed == null )
		{
			yield return null;
		}
	}

    //we should have already tested for conflicts- by this point we've decided to use cloud
    public Hashtable MergeGlobalData( Hashtable local, Hashtable cloud )
    {
        // Only the keys listed below reach the result; "SkullInfo", though it is a global key, is
        // never merged.
        Hashtable results = new Hashtable();

        List<string> mergeIntKeys = new List<string>();
        mergeIntKeys.Add( "POIs" );
        mergeIntKeys.Add( "Skins" );
        mergeIntKeys.Add( "Cars" );
        mergeIntKeys.Add( "FishCaught" );
        mergeIntKeys.Add( "Tombstone" );

        // Each unlock string is OR-ed digit by digit, so anything unlocked on either side stays
        // unlocked.
        for( int i = 0; i < mergeIntKeys.Count; i++ )
        {
            string key = mergeIntKeys[i];
            string mergedString = MergeBinaryString( key, local, cloud );
            results.Add( key, mergedString );
        }

        string highscoreNamesEasy;
        string highscoreScoresEasy;
        // Each board keeps the top 10 of both lists together, highest score first.
        MergeHighScoreString( "EasyNames",
            "EasyScores",
            local, cloud,
            out highscoreNamesEasy, out highscoreScoresEasy, 10 );
        results.Add( "EasyNames", highscoreNamesEasy );
        results.Add( "EasyScores", highscoreScoresEasy );

        string highscoreNamesNormal;
        string highscoreScoresNormal;
        MergeHighScoreString( "NormalNames",
            "NormalScores",
            local, cloud,
            out highscoreNamesNormal, out highscoreScoresNormal, 10 );
        results.Add( "NormalNames", highscoreNamesNormal );
        results.Add( "NormalScores", highscoreScoresNormal );

        string highscoreNamesHard;
        string highscoreScoresHard;
        MergeHighScoreString( "HardNames",
            "HardScores",
            local, cloud,
            out highscoreNamesHard, out highscoreScoresHard, 10 );
        results.Add( "HardNames", highscoreNamesHard );
        results.Add( "HardScores", highscoreScoresHard );

        string highscoreNamesSuicide;
        string highscoreScoresSuicide;
        MergeHighScoreString( "SuicideNames",
            "SuicideScores",
            local, cloud,
            out highscoreNamesSuicide, out highscoreScoresSuicide, 10 );
        results.Add( "SuicideNames", highscoreNamesSuicide );
        results.Add( "SuicideScores", highscoreScoresSuicide );

        string highscoreNamesEndless;
        string highscoreScoresEndless;
        MergeHighScoreString( "EndlessHighNames",
            "EndlessHighScores",
            local, cloud,
            out highscoreNamesEndless, out highscoreScoresEndless, 10 );
        results.Add( "EndlessHighNames", highscoreNamesEndless );
        results.Add( "EndlessHighScores", highscoreScoresEndless );

        // Each achievement keeps the higher of its two progress values.
        string mergedAchievementsById = MergeAchievementProgress( local, cloud );
        results.Add( "AchievementsOffline", mergedAchievementsById );

        return results;
    }

    //this should test all of the global data since the global save
    //doesn't seem to get a timestamp
    public bool TestForGlobalDataConflict( Hashtable first, Hashtable second )
    {
        // Global data has no timestamp, so any differing key counts as a conflict; a key missing
        // on one side compares as an empty string.
        List<string> keys = GetGlobalDataKeys();
        for( int i = 0; i < keys.Count; i++ )
        {
            string key = keys[i];

            string firstString = string.Empty;
            if( first.ContainsKey( key ) )
            {
                firstString = (string)first[key];
            }

            string secondString = string.Empty;
            if( second.ContainsKey( key ) )
            {
                secondString = (string)second[key];
            }

            // Strings are compared as text, so the same data in a different order still reports a
            // conflict.
            if( firstString != secondString )
            {
                return true;
            }
        }

        return false;
    }


    //only call this method from pull on file select (or similar)
    //because it sets off a prompt
    private bool TestForSaveConflictPrompt( int saveSlot, Hashtable local, Hashtable cloud )
    {
        // A prompt is shown only when the timestamps call for it, a slot key differs, and the
        // cloud save holds a live, non-tutorial game.
        bool showPrompt = false;

        //first we test the time stamps- if they are the same there is no conflict
		//unless some sort of edge case...
		//EDGE CASE: 
		// 1-Start save A, die
		// B- play offline 
		// 2- quit save A, reload and delete it
		// C- Start Save A play online and die
		//True behaviour should be to keep the C save over the A save

		string cloudSavedGlobalUDID = "CloudSaveUDID" + saveSlot;

		// Throws if the key holds a non-string value; a missing key gives null.
		string localGlobalUDIDString = (string)local[ cloudSavedGlobalUDID];

		// Despite the variable name, true means the cloud stamp is newer or the stamps could not
		// be compared.
		bool timeStampsAreEqual = TestForTimeStampConflict( saveSlot, local, cloud );

		if( timeStampsAreEqual )
		{
			Debug.Log( "time conflict found" );
            string cloudSavedGlobalUDIDString = (string)cloud[cloudSavedGlobalUDID];
            
			//then we test the save keys
			List<string> saveKeys = GetSaveSlotKeys( saveSlot );
			for( int i = 0; i < saveKeys.Count; i++ )
			{
				string key = saveKeys[i];

				string localString = string.Empty;
				string cloudString = string.Empty;

                if( local.ContainsKey( key ) )
                {
                    localString = (string)local[key];
                }

                if( cloud.ContainsKey( key ) )
                {
                    cloudString = (string)cloud[key];
                }

                LogDebug( "FOR KEY: " + key + "\nLocal: " + localString + "\nCloud: " + cloudString );

				if( localString != cloudString )
				{
                    LogDebug( "CONFLICT FOUND FOR KEY: " + key + ":\n" + localString +"\n " + cloudString );
                    //possible conflict found- we have to make sure that
                    //both saves were games in process
                    //or there could be a problem
                    //where a user would have their progress reset
                    //even if the game they are playing locally
                    //is newer
                    showPrompt = true;
                    // One differing key is enough to flag the slot.
                    break;
				}
			}
		}

        // The cloud stats are read before the Loaded event to rule out cloud saves not worth
        // offering.
        if( showPrompt )
        {
			//this code isn't working yet because the stats string
			//never gets pushed on new game.
            Debug.Log( "Conflict found!" );
			string cloudStatsString = string.Empty;

            if( cloud.ContainsKey( "StatsString" + saveSlot ) )
            {
                cloudStatsString = (string)cloud["StatsString" + saveSlot];

				//This loading code is a bit convoluted because
                //we are peeking at the stats strings b4 the Loaded event
                //in Stats_V2.cs
                string cloudEndlessProgress = string.Empty;
                if( cloud.ContainsKey( "EndlessProgress" + saveSlot ) )
                {
                    cloudEndlessProgress = (string)cloud["EndlessProgress" + saveSlot];
                }
                
                SaveSlotInstance cloudSaveSlot =
					new SaveSlotInstance( cloudStatsString, cloudEndlessProgress );

                // A cloud save in the tutorial, or whose first player has no health left, is never
                // offered over the local one.
                if( cloudSaveSlot.bTutorial
					|| cloudSaveSlot.players[0].health <= 0 )
                {
                    LogDebug( "CONFLICT FORCED OFF: CLOUD SAVE IS IN TUTORIAL" );
                    showPrompt = false;
                }
            }
            else
            {
                // With no cloud stats string, the prompt is always suppressed.
                Debug.Log( "Ignoring conflict... cloud save has no Stats String!" );
                LogDebug( "CONFLICT FORCED OFF: NEITHER SAVE HAS STATS PROGRESS" );
                showPrompt = false;
			}
        }

        return showPrompt;
    }
    /// <summary>
    /// Returns true ("conflict") when the cloud stamp is missing or unparsable, or is later than
    /// the local stamp; false only when cloud is the same or older.
    /// </summary>
    private bool TestForTimeStampConflict( int saveSlot, Hashtable local, Hashtable cloud )
    {
        // Stamps are written with DateTime.Now.ToString(), local time in the current culture, and
        // parsed back with DateTime.TryParse.
        string key = "TimeStamp" + saveSlot;

        //i like the idea of making this time stamp generated in the platform
        //since it won't be deleted or edited by the user, sorta
        //and it will be on a centralized time that we know,
        //we don't have to worry if someone changes their clock
        string localString = (string)local[key];

        bool conflictFound = true;
        if( cloud.ContainsKey( key ) )
        {
            string cloudString = (string)cloud[key];

            DateTime localTime;
            DateTime cloudTime;

            if( DateTime.TryParse( localString, out localTime ) &&
                DateTime.TryParse( cloudString, out cloudTime )
                )
            {
                Debug.Log( "Timestamps- local: " + localTime.ToString() +
                            ", cloud: " + cloudTime.ToString() );
                //if that time precedes the local time, we end here
                if( cloudTime > localTime )
                {
                    LogDebug( "CONFLICT FOUND WITH TIME STAMP, PROMPTING USER" );
                }
                else
                {
                    conflictFound = false;
                }
            }
        }

        return conflictFound;
    }
    /// <summary>
    /// ORs two strings of 0/1 digits; the shorter side is padded with zeros, e.g. "0000100" |
    /// "0011000" = "0011100", and "01" | "0010" = "0110".
    /// </summary>
    private string MergeBinaryString( string key, Hashtable first, Hashtable second )
    {
        string firstString = string.Empty;
        // Only string values are read; a missing or non-string value is treated as empty.
        if( first.ContainsKey( key ) && first[key].GetType() == typeof( string ) )
        {
            firstString = (string)first[key];
        }

        string secondString = string.Empty;
        if( second.ContainsKey( key ) && second[key].GetType() == typeof( string ) )
        {
            secondString = (string)second[key];
        }

        // The result is as long as the longer input.
        int maxLength = firstString.Length > secondString.Length ? firstString.Length : secondString.Length;

        string result = string.Empty;
        for( int i = 0; i < maxLength; i++ )
        {
            int firstVal = 0;
            int secondVal = 0;
            if( firstString.Length > i )
            {
                // int.Parse throws on any character that is not a digit.
                firstVal = int.Parse( firstString[i].ToString() );
            }
            if( secondString.Length > i )
            {
                secondVal = int.Parse( secondString[i].ToString() );
            }

            //0000100 POIs local
            //0011000 cloud
            //0011100
            //0000101
            //0011101

            result += (firstVal | secondVal).ToString();
        }

        return result;
    }
    /// <summary>
    /// Merges two name/score lists into one list of at most capacity entries, highest score first.
    /// </summary>
    private void MergeHighScoreString(
        string nameKey, string scoreKey,
        Hashtable local, Hashtable cloud,
        out string mergedNameString, out string mergedScoreString,
        int capacity )
    {
        List<HighScoreInfo> localLeaderboard = new List<HighScoreInfo>();
        // A side with either key missing contributes nothing.
        if( local.ContainsKey( nameKey ) && local.ContainsKey( scoreKey ) )
        {
            string nameString = (string)local[nameKey];
            string scoreString = (string)local[scoreKey];
            localLeaderboard = Stats.DeserializeScoreStrings( nameString, scoreString );
        }

        List<HighScoreInfo> cloudLeaderboard = new List<HighScoreInfo>();
        if( cloud.ContainsKey( nameKey ) && cloud.ContainsKey( scoreKey ) )
        {
            string nameString = (string)cloud[nameKey];
            string scoreString = (string)cloud[scoreKey];
            cloudLeaderboard = Stats.DeserializeScoreStrings( nameString, scoreString );
        }

        string mergedMapString = string.Empty;
        //not sure whether we should filter for duplicates
        //here
        List<HighScoreInfo> mergedList = localLeaderboard.Union( cloudLeaderboard ).ToList();

        mergedList.Sort(
            delegate ( HighScoreInfo h1, HighScoreInfo h2 )
            {
                // Negated to sort high scores first; List.Sort is not stable, so the order of
                // equal scores is not fixed.
                return -h1.score.CompareTo( h2.score );
            }
        );

        //great, we have a filtered high score list
        //take the first x amount of items
        mergedList = mergedList.Take( capacity ).ToList();

        Stats.SerializeScoreStrings( mergedList, capacity,
                out mergedNameString, out mergedScoreString );
    }

    /// <summary>
    /// Returns the serialized per-achievement maximum of local and cloud progress.
    /// </summary>
    private string MergeAchievementProgress( Hashtable local, Hashtable cloud )
    {
        Dictionary<AchievementManager.EAchievementNames, int> localAchievements =
            new Dictionary<AchievementManager.EAchievementNames, int>();

        if( local.ContainsKey( "AchievementsOffline" ) )
        {
            string serializedAchievements = (string)local["AchievementsOffline"];
            localAchievements = AchievementSystem.DeserializeAchievements( serializedAchievements );
        }

        Dictionary<AchievementManager.EAchievementNames, int> cloudAchievements =
            new Dictionary<AchievementManager.EAchievementNames, int>();
        if( cloud.ContainsKey( "AchievementsOffline" ) )
        {
            string serializedAchievements = (string)cloud["AchievementsOffline"];
            cloudAchievements = AchievementSystem.DeserializeAchievements( serializedAchievements );
        }

        Dictionary<AchievementManager.EAchievementNames, int> mergedDict =
            new Dictionary<AchievementManager.EAchievementNames, int>();

        // When both sides have data, every id from 0 up to NumAchievements is read from both
        // dictionaries; an id missing on either side counts as zero progress.
        if( localAchievements.Count > 0 && cloudAchievements.Count > 0 )
        {
            for( int i = 0; i < (int)AchievementManager.EAchievementNames.NumAchievements; i++ )
            {
                AchievementManager.EAchievementNames achievement = (AchievementManager.EAchievementNames)i;
                int localAchievementProgress;
                localAchievements.TryGetValue( achievement, out localAchievementProgress );
                int cloudAchievementProgress;
                cloudAchievements.TryGetValue( achievement, out cloudAchievementProgress );

                // The higher progress wins, e.g. local 3 and cloud 5 gives 5.
                int cachedProgress = localAchievementProgress > cloudAchievementProgress ? localAchievementProgress : cloudAchievementProgress;

                mergedDict.Add( achievement, cachedProgress );
            }
        }
        else if( localAchievements.Count > 0 )
        {
            // With only one side present, that side is used as it is.
            mergedDict = localAchievements;
        }
        else if( cloudAchievements.Count > 0 )
        {
            mergedDict = cloudAchievements;
        }
        else
        {
            LogDebug( "WE SHOULDN'T EVER GET HERE! Achievement merging error: no achievement data found locally or on cloud" );
        }

        string serializedAchievePerUser = AchievementSystem.SerializeAchievementData( mergedDict );

        return serializedAchievePerUser;
    }

    /// <summary>
    /// Per-slot keys, each with the slot number added as a suffix, e.g. slot 2 gives
    /// "StatsString2".
    /// </summary>
    private List<string> GetSaveSlotKeys( int slot )
    {
        List<string> saveKeys = new List<string>();
        saveKeys.Add( "StatsString" + slot );
        saveKeys.Add( "EndlessProgress" + slot );
        saveKeys.Add( "TravelUpgrades" + slot );
        saveKeys.Add( "TravelEndless" + slot );
        saveKeys.Add( "MarketSupplyAndValue" + slot );

        return saveKeys;
    }

    /// <summary>
    /// Also the keys compared by TestForGlobalDataConflict; MergeGlobalData handles every key but
    /// "SkullInfo".
    /// </summary>
    private List<string> GetGlobalDataKeys()
    {
        List<string> globalDataKeys = new List<string>();

        globalDataKeys.Add( "Tombstone" );
        globalDataKeys.Add( "POIs" );
        globalDataKeys.Add( "Skins" );
        globalDataKeys.Add( "Cars" );
        globalDataKeys.Add( "FishCaught" );

        globalDataKeys.Add( "EasyNames" );
        globalDataKeys.Add( "EasyScores" );
        globalDataKeys.Add( "NormalNames" );
        globalDataKeys.Add( "NormalScores" );
        globalDataKeys.Add( "HardNames" );
        globalDataKeys.Add( "HardScores" );
        globalDataKeys.Add( "SuicideNames" );
        globalDataKeys.Add( "SuicideScores" );
        globalDataKeys.Add( "EndlessHighNames" );
        globalDataKeys.Add( "EndlessHighScores" );

        //skull info has to be saved because we remove skulls
        //so until we have a p. system that lets us merge that
        //we'll have to just take it from the cloud
        globalDataKeys.Add( "AchievementsOffline" );
		globalDataKeys.Add( "SkullInfo" );

		return globalDataKeys;
    }

    /// <summary>
    /// Collects the slot keys plus its timestamp; keys whose serialized value is empty are left
    /// out.
    /// </summary>
    public Hashtable GenerateLocalSaveSlotData( int slot )
    {
        Hashtable slotData = new Hashtable();

        List<string> saveKeys = GetSaveSlotKeys( slot );

        string timeStampKey = "TimeStamp" + slot;
        // The timestamp is gathered here for TestForTimeStampConflict but not compared as a save
        // key.
        saveKeys.Add( timeStampKey );

        for( int i = 0; i < saveKeys.Count; i++ )
        {
            string key = saveKeys[i];
            string serializedString = string.Empty;
            Stats.SerializeString( key, ref serializedString, false );
            if( !string.IsNullOrEmpty( serializedString ) )
            {
                slotData.Add( key, serializedString );
            }
        }

        return slotData;
    }

    /// <summary>
    /// Keys the save system does not have are left out, not stored as empty.
    /// </summary>
    public Hashtable GenerateGlobalSaveData()
    {
		LogDebug( "generate global save data" );
        List<string> globalDataKeys = GetGlobalDataKeys();

		LogDebug( "global save keys "+ globalDataKeys.Count );
        Hashtable result = new Hashtable();
        for( int i = 0; i < globalDataKeys.Count; i++ )
        {
            string key = globalDataKeys[i];
            if( SaveSystem.HasKey( key ) )
            {
                string s = string.Empty;
                Stats.SerializeString( key, ref s, false );
				LogDebug( "data found for key " + key + ": " + s );
                result.Add( key, s );
            }
			else
			{
				LogDebug( "Missing data for: " + key );
			}
        }

        return result;
    }
}
