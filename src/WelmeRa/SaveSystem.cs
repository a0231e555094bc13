/*
 * Keeps every saved value in one in-memory key table and writes it as a single line: a timestamp,
 * then "key : value : type" entries joined by " ; ", then an end marker. The Set and Get methods
 * edit the table and raise a dirty flag, and Flush serializes only when that flag is set, handing
 * the line to CoreStuff to save. DetermineActiveSaveFile picks the newer complete one of two
 * numbered files, and OnLoadSuccess fills the table from loaded text. UpgradeOldSaveFile finds and
 * caches older saves, then MergeOldData reloads the game and PostReloadMerge combines old and
 * current progress and places the old run in a free slot.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace WelmeRa 
{
	public static class SaveSystem
	{
		// Serialization constants
		private const string PARAMETERS_SEPERATOR = ";";
		private const string KEY_VALUE_SEPERATOR = ":";
		/// <summary>
		/// Serialize writes this as the last field, and DetermineActiveSaveFile counts a file as
		/// complete only when its last field equals it.
		/// </summary>
		private const string END_OF_SAVE_FILE_STRING = "SAVEFILEEND1234";
		
		
		// Local variables
		private static Hashtable playerPrefsHashtable = new Hashtable();
		/// <summary>
		/// Dirty flag. Any change to the table sets it, and Flush clears it after handing off the
		/// data.
		/// </summary>
		private static bool _hashTableChanged = false;
		private static bool hashTableChanged { get { return _hashTableChanged; } set { _hashTableChanged = value; } }
		
		/// <summary>
		/// Holds the line built by Serialize until Flush passes it on, then is reset.
		/// </summary>
		private static string serializedOutput = string.Empty;
		/// <summary>
		/// Text being parsed. DetermineActiveSaveFile and UpgradeOldSaveFile also leave it holding
		/// the last file they read.
		/// </summary>
		private static string serializedInput = string.Empty;
		
		
		// Save/Load/Flush Implementation
		private static readonly string fileNameBase = UnityEngine.Application.persistentDataPath + "/PlayerPrefs";
		private static readonly string NewFileNameBase = UnityEngine.Application.persistentDataPath + "/PlayerPrefs";
		private static readonly string OldFileName = UnityEngine.Application.persistentDataPath + "/PlayerPrefs.txt";
		/// <summary>
		/// UpgradeOldSaveFile sets this only when the older folder path differs from this app's.
		/// While it stays empty, the older-folder checks are skipped.
		/// </summary>
		private static string ReallyOldFileName = string.Empty;
		/// <summary>
		/// Chooses between the two numbered files. DetermineActiveSaveFile toggles it while probing
		/// and leaves it on the newer valid file.
		/// </summary>
		private static bool bFirstSaveFile = true;
		
		/// <summary>
		/// Old-format values cached by UpgradeOldSaveFile for PostReloadMerge, because the table is
		/// wiped in between.
		/// </summary>
		private static string OldStatsString = string.Empty;
		private static string OldEndlessString = string.Empty;
		private static string OldTravelUpgrades = string.Empty;
		private static string OldTravelEndless = string.Empty;
		private static string OldMarketAndSupply = string.Empty;
		private static string OldAchievements = string.Empty;
		private static string OldTombstones = string.Empty;
        private static string OldSkulls = string.Empty;
		private static bool bOwnsEndlessExpansion = false;
		/// <summary>
		/// Set when old data has been cached. MergeOldData acts once per setting and clears it.
		/// </summary>
		private static bool bPendingMerge = false;
		/// <summary>
		/// Whether the current slot had no StatsString key before the merge's clears, so
		/// PostReloadMerge can remove the key they create.
		/// </summary>
		private static bool bCurrentSlotWasFree = false;
		/// <summary>
		/// Limits UpgradeOldSaveFile to one run per session.
		/// </summary>
		private static bool bUpgradedOnce = false;
		
		/// <summary>
		/// Gives PlayerPrefs1.txt when bFirstSaveFile is set or ignoreSecond is passed, otherwise
		/// PlayerPrefs2.txt, under the persistent data path.
		/// </summary>
		public static string GetCurrentFileName(bool ignoreSecond = false)
		{
			return bFirstSaveFile || ignoreSecond ? fileNameBase + "1.txt" : fileNameBase + "2.txt";
		}
		
		/// <summary>
		/// Looks for an old save and loads it into the table. If that data has no slot-numbered
		/// keys, it caches the old values and empties the table, so MergeOldData can combine them
		/// after the reload.
		/// </summary>
		public static void UpgradeOldSaveFile()
		{
			if ( bUpgradedOnce )
				return;
			
			bUpgradedOnce = true;
			
			StreamReader reader = null;
			StreamWriter writer = null;
            
            try
            {
                // The older edition's folder is derived by stripping the edition suffix from this
                // app's data path; if the path lacks it, there is no older folder to search.
                string oldDataPath = UnityEngine.Application.persistentDataPath.Replace( "Organ Trail Complete Edition", "Organ Trail" );
                if ( oldDataPath != UnityEngine.Application.persistentDataPath )
                    ReallyOldFileName = System.IO.Path.Combine( oldDataPath, "PlayerPrefs" );
            } 
            catch ( Exception ) {}
			
			UnityEngine.Debug.Log( "Searching for old file with path " + ReallyOldFileName );

			// Candidates in order: PlayerPrefs.txt in this app's data folder, then the older
			// folder's file 2, then its file 1.
			string fileToUse = OldFileName;
			
			if ( !File.Exists( fileToUse ) && ReallyOldFileName != string.Empty )
				fileToUse = ReallyOldFileName + "2.txt";
			
			if ( !File.Exists( fileToUse ) && ReallyOldFileName != string.Empty )
				fileToUse = ReallyOldFileName + "1.txt";
			
			if ( File.Exists( fileToUse ) )
            {
                UnityEngine.Debug.Log( "Attempting to upgrade save file from location " + fileToUse );
				reader = new StreamReader( fileToUse );
				// Only the first line is read. The timestamp prefix gives it the same leading
				// field a Serialize line has.
				serializedInput = DateTime.Now.ToString() + " ; ";
				serializedInput += reader.ReadLine();
				reader.Close();
				
				try
				{
					// Moving the source aside keeps later runs from finding it again. When the
					// source is an older file 2, the file 1 beside it is moved too.
					File.Move( fileToUse, NewFileNameBase + "2.txt.bak" );
					
					if ( fileToUse.EndsWith( "2.txt") )
					{
						string otherfile = fileToUse.Replace( "2.txt", "1.txt" );
						
						if ( File.Exists( otherfile ) )
                        {
                            File.Move( otherfile, NewFileNameBase + "1.txt.bak" );
                        }
					}
				}
				catch ( Exception )
				{
					// A move fails if the .bak already exists, so the retry deletes the backup
					// first. Any further failure is ignored and the source stays where it is.
					try
					{
						File.Delete( NewFileNameBase + "2.txt.bak" );
						File.Move( fileToUse, NewFileNameBase + "2.txt.bak" );
						
						if ( fileToUse.EndsWith( "2.txt" ) )
						{
							string otherfile = fileToUse.Replace( "2.txt", "1.txt" );
							
							if ( File.Exists( otherfile ) )
                            {
    							File.Delete( NewFileNameBase + "1.txt.bak" );
    							File.Move( otherfile, NewFileNameBase + "1.txt.bak" );
                            }
						}
					}
					catch ( Exception ) {}
				}
				
				
				// Adds the old entries to the current table. Fields that are not three-part
				// entries only log warnings.
				Deserialize();

				// The new save converter
				if ( !HasKey( "StatsString0" ) )
				{
					// These calls pass the same false flag SkullInfo.Load reads with, copying the
					// old unsuffixed keys into the cached fields.
					Stats.SerializeString( "StatsString", ref OldStatsString, false );
					Stats.SerializeString( "EndlessProgress", ref OldEndlessString, false );
					Stats.SerializeString( "TravelUpgrades", ref OldTravelUpgrades, false );
					Stats.SerializeString( "TravelEndless", ref OldTravelEndless, false );
					Stats.SerializeString( "MarketSupplyAndValue", ref OldMarketAndSupply, false );
					Stats.SerializeString( "AchievementsOffline", ref OldAchievements, false );
					Stats.SerializeString( "Tombstone", ref OldTombstones, false );
					Stats.SerializeString( "SkullString", ref OldSkulls, false );
					Stats.SerializeBool( "Christmas", ref bOwnsEndlessExpansion, false );
					
					// After this the cached fields are the only copy of the old data until
					// PostReloadMerge.
					playerPrefsHashtable = new System.Collections.Hashtable();
					serializedInput = string.Empty;
					
					bPendingMerge = true;
					UnityEngine.Debug.Log( "Cached off old data pending merge." );
				}
			}
			else
			{
				UnityEngine.Debug.Log( "Couldn't find a file to merge so continuing on." );
			}
		}
		
		/// <summary>
		/// Does nothing unless CoreStuff exists and a platform is set.
		/// </summary>
		public static void ResetSave()
		{
			if ( CoreStuff.Instance != null &&  Platform.IsPlatformSet() )
			{
				WipeSaveData();
				
			    SaveSystem.Flush();
			}
		}
		
		public static void WipeSaveData()
		{
			playerPrefsHashtable = new Hashtable();
			serializedInput = string.Empty;
		}
		
		
		/// <summary>
		/// Splits a string into one-character strings, so "101" gives "1", "0", "1". Used when
		/// merging with an empty delimiter.
		/// </summary>
		public static string[] CreateStringArrayFromEachChar( string StartingString )
		{
			List<string> stringList = new List<string>();
			char localChar;
			
			foreach ( char localChar1 in StartingString )
			{
				localChar = localChar1;	
				stringList.Add( localChar + "" );
			}
			
			return stringList.ToArray();
		}
		
		// Helper function for combining old data into new players.
		public static string MergeStringsFavorLargest( string FirstSave, string SecondSave, string Delimiter )
		{
			bool stringExists = FirstSave != null;
			bool optionalStringExists = SecondSave != null;
			
			if ( stringExists || optionalStringExists )
			{
				string[] splitStrings = stringExists ? ( Delimiter == string.Empty ? CreateStringArrayFromEachChar( FirstSave ) : FirstSave.Split( new string[] { Delimiter }, StringSplitOptions.None ) ) : new string[] { };
				string[] splitOptional = optionalStringExists ? ( Delimiter == string.Empty ? CreateStringArrayFromEachChar( SecondSave ) : SecondSave.Split( new string[] { Delimiter }, StringSplitOptions.None ) ) : new string[] { };
			
				System.Collections.Generic.List<string> finalStringParts = new System.Collections.Generic.List<string>();
				float value1 = 0f, value2 = 0f;
				// Loops to the longer of the two, so no position from either string is dropped.
				int currParam = splitStrings.Length < splitOptional.Length ? splitOptional.Length : splitStrings.Length;
				bool convert1, convert2;
				
				for ( int i = 0; i < currParam; ++i )
				{
					convert1 = false;
					convert2 = false;
					
					if ( splitStrings.Length > i && float.TryParse( splitStrings[ i ], out value1 ) )
						convert1 = true;
					
					if ( splitOptional.Length > i && float.TryParse( splitOptional[ i ], out value2 ) )
						convert2 = true;
					
					if ( convert1 && convert2 )
						finalStringParts.Add( value1 > value2 ? value1 + "" : value2 + "" );
					else if ( convert1 )
						finalStringParts.Add( value1 + "" );
					else if ( convert2 )
						finalStringParts.Add( value2 + "" );
					else
						finalStringParts.Add( "0" );
				}
				
				return string.Join( Delimiter + string.Empty, finalStringParts.ToArray() );
			}
			
			return string.Empty;
		}
		
		// Helper function for the "jank" achievements.  Instead of absolute values now it's multipliers.
		public static string ConvertOldAchievementsToIntValues( string OldFloatValues )
		{
			if ( CoreStuff.Instance == null )
				return OldFloatValues;
			
			string[] floatParams = OldFloatValues.Split( ";".ToCharArray() );
			System.Collections.Generic.List<string> finalStringParts = new System.Collections.Generic.List<string>();
			
			// All 28 achievements are set here.
			for ( int i = 0; i < 28; ++i )
			{
				if ( i < floatParams.Length )
				{
					string curr = floatParams[ i ];
					float achieveValue = 0f;
					// An unparsable part leaves achieveValue at 0, so it converts to 0.
					float.TryParse( curr, out achieveValue );
					OrganTrailAchievement orgAchievement = CoreStuff.Instance.GetAchievement( ( AchievementManager.EAchievementNames )i );
					finalStringParts.Add( ( ( int )( achieveValue * orgAchievement.unlockValue ) ).ToString() );
				}
				else
					finalStringParts.Add( "0" );
			}
			
			return string.Join( ";", finalStringParts.ToArray() ) + ";";
		}
		
		
		/// <summary>
		/// Clears the current run and reloads the game. The merge continues in PostReloadMerge when
		/// the reload calls back.
		/// </summary>
		public static void MergeOldData()
		{
			UnityEngine.Debug.Log( "Merge old data called with " + bPendingMerge + " and current save path " + GetCurrentFileName( false ) );
			
			if ( !bPendingMerge )
				return;
			
			bPendingMerge = false;
			// Recorded before the clears below can create the slot's key.
			bCurrentSlotWasFree = !HasKey( "StatsString" + Stats.CurrentSaveSlot );
			
			Stats.ClearSaveGame( false );
			CoreStuff.Instance.Reload( PostReloadMerge );			
		}
		
		/// <summary>
		/// Combines the cached old data with the freshly loaded save. Skulls, achievements and
		/// tombstones keep the larger value at each position, and ownership is carried over. The
		/// old run then goes into the first free slot, unless its endless string starts with True.
		/// </summary>
		public static void PostReloadMerge()
		{
			UnityEngine.Debug.Log( "New save file loaded, attempting merge." );
			Stats.Load();
			
			string achievements = string.Empty;
			string tombstones = string.Empty;
			string skullString = string.Empty;
			
			Stats.SerializeString( "AchievementsOffline", ref achievements, false );
			Stats.SerializeString( "Tombstone", ref tombstones, false );
			Stats.SerializeString( "SkullInfo", ref skullString, false );
            
            if ( OldSkulls != null && OldSkulls != string.Empty )
            {
                // Each skull string splits at its last comma into progress fields and earned
                // flags. Old "3,0,12,0,0,1010" and current "5,0,0,0,0,0110" merge to "5,0,12,0,0"
                // and "1110", which are rejoined with the comma the split dropped.
                string oldProgressPart = OldSkulls != null && OldSkulls.Contains( "," ) ? OldSkulls.Substring( 0, OldSkulls.LastIndexOf( "," ) ) : string.Empty;
                string oldEarnedPart = OldSkulls != null && OldSkulls.Contains( "," ) ? OldSkulls.Substring( OldSkulls.LastIndexOf( "," ) + 1 ) : string.Empty;
                string currProgressPart = skullString != null && skullString.Contains( "," ) ? skullString.Substring( 0, skullString.LastIndexOf( "," ) ) : string.Empty;
                string currEarnedPart = skullString != null && skullString.Contains( "," ) ? skullString.Substring( skullString.LastIndexOf( "," ) + 1 ) : string.Empty;
                string mergedProgress = MergeStringsFavorLargest( oldProgressPart, currProgressPart, "," );
                string mergedEarned = MergeStringsFavorLargest( oldEarnedPart, currEarnedPart, string.Empty );
			    
                string mergedFinal = mergedProgress + "," + mergedEarned;
                Stats.SerializeString( "SkullInfo", ref mergedFinal, true );
            }
			
			string convertedOldFloatAchieves = ConvertOldAchievementsToIntValues( OldAchievements );
			UnityEngine.Debug.Log( "Achievements converted from float to int:\nFloat: " + OldAchievements + "\nInt: " + convertedOldFloatAchieves );
			string mergedAchieves = MergeStringsFavorLargest( convertedOldFloatAchieves, achievements, ";" );
			// Tombstones are merged per character.
			string mergedTombstones = MergeStringsFavorLargest( OldTombstones, tombstones, string.Empty );
			
			Stats.SerializeString( "AchievementsOffline", ref mergedAchieves, true );
			Stats.SerializeString( "Tombstone", ref mergedTombstones, true );
			
			// Written only when the old data owned the expansion.
			if ( bOwnsEndlessExpansion )
				Stats.SerializeBool( "OwnsFullGame", ref bOwnsEndlessExpansion, true );
			
			Stats.Save();
			
			// In case we were in game because everyone loves hacks. LOVE!!!
			if ( CoreStuff.Instance != null )
			{
			    Stats.ClearSaveGame( false );
			    CoreStuff.Instance.Reload();
			
				Stats.Load();
			}
			
			// The clears above write a cleared run into the current slot; a slot that was free stays free.
			if ( bCurrentSlotWasFree )
				DeleteKey( "StatsString" + Stats.CurrentSaveSlot );
			Flush();
			
			// An old run whose endless string starts with True is not copied into a slot.
			if ( OldEndlessString.StartsWith( "True" ) )
				return;
			
			int slotNum = -1;
			
			// Takes the first of slots 0 to 3 that has no StatsString key.
			if ( !HasKey( "StatsString0" ) )
				slotNum = 0;
			else if ( !HasKey( "StatsString1" ) )
				slotNum = 1;
			else if ( !HasKey( "StatsString2" ) )
				slotNum = 2;
			else if ( !HasKey( "StatsString3" ) )
				slotNum = 3;
			
			if ( slotNum != -1 )
			{
				UnityEngine.Debug.Log( "Old save is now in slot " + slotNum );
				// Copies the five cached run strings under that slot's suffixed keys, then
				// flushes.
				Stats.SerializeString( "StatsString" + slotNum, ref OldStatsString, true );
				Stats.SerializeString( "EndlessProgress" + slotNum, ref OldEndlessString, true );
				Stats.SerializeString( "TravelUpgrades" + slotNum, ref OldTravelUpgrades, true );
				Stats.SerializeString( "TravelEndless" + slotNum, ref OldTravelEndless, true );
				Stats.SerializeString( "MarketSupplyAndValue" + slotNum, ref OldMarketAndSupply, true );
				Flush();
			}
			else
			{
				// With no free slot the old run is not copied, and the outcome is logged.
				string check = string.Empty;
				Stats.SerializeString( "StatsString" + slotNum, ref check, true );
				
				UnityEngine.Debug.Log( "There is no empty save slot to put the old save into!  Save slot 0 string is " + check );
			}
		}
		
		/// <summary>
		/// Reads both numbered files. A file is valid only when its last " ; " field is the end
		/// marker, and its timestamp comes from the first field. If both are valid the later
		/// timestamp wins and a tie goes to file 1; if only file 2 is valid it is chosen; otherwise
		/// file 1 is used.
		/// </summary>
		public static void DetermineActiveSaveFile()
		{
			bool bFirstValid = false;
			System.DateTime firstTime = System.DateTime.Now;
			
			bool bSecondValid = false;
			System.DateTime secondTime = System.DateTime.Now;
			
			bool bBothFilesExist = false;
			StreamReader reader = null;

			bFirstSaveFile = true;

			// Find the first file.
			if ( File.Exists( GetCurrentFileName() ) )
			{
				reader = new StreamReader( GetCurrentFileName() );
				// The ?? covers an empty file, where ReadLine returns null.
				serializedInput = reader.ReadLine() ?? string.Empty;
				
				string[] split = serializedInput.Split( new string[] { " ; " }, StringSplitOptions.None );
				
				if ( split[ split.Length - 1 ] == END_OF_SAVE_FILE_STRING )
				{
					bFirstValid = true;
					firstTime = DateTime.Parse( split[ 0 ] );
				}
				
				reader.Close();
			}
			
			// Clearing the flag makes GetCurrentFileName return file 2 for the probe below.
			bFirstSaveFile = false;
			
			// Find the second file.
			if ( File.Exists( GetCurrentFileName() ) )
			{
				reader = new StreamReader( GetCurrentFileName() );
				serializedInput = reader.ReadLine() ?? string.Empty;

				string[] split = serializedInput.Split( new string[] { " ; " }, StringSplitOptions.None );
				
				if ( split[ split.Length - 1 ] == END_OF_SAVE_FILE_STRING )
				{
					bSecondValid = true;
					
					if ( bFirstValid )
						bBothFilesExist = true;
					
					secondTime = DateTime.Parse( split[ 0 ] );
				}
				
				reader.Close();
			}
			
			bFirstSaveFile = true;
			
			// If both are valid, choose the one most recent.
			if ( bBothFilesExist )
			{
				if ( firstTime < secondTime )
					bFirstSaveFile = false;
			}
			// If just the one exists, set it as the first file.
			else if ( bSecondValid )
				bFirstSaveFile = false;
		}
			
		
		public static void OnSaveSuccess()
		{
		}
		
		/// <summary>
		/// Entries are added to the current table or overwrite it. Keys absent from input are kept.
		/// </summary>
		public static void OnLoadSuccess( string input )
		{
			serializedInput = input;
			Deserialize();
		}
		
		public static void OnIOFailure( string failureReason )
		{
			UnityEngine.Debug.LogError( "IO Failure: " + failureReason );
		}
		
		
		
		// Implementation of Unity calls
		public static bool HasKey( string key )
		{
			return playerPrefsHashtable.ContainsKey( key );
		}
		
		/// <summary>
		/// Adds or replaces the value, and marks the table dirty only when it differs, so rewriting
		/// the same value triggers no save.
		/// </summary>
		public static void SetString( string key, string value )
		{
			bool bHashTableHasChanged = false;
			
			if ( !playerPrefsHashtable.ContainsKey( key ) )
			{
				bHashTableHasChanged = true;
				playerPrefsHashtable.Add( key, value );
			}
			else if ( ( string )playerPrefsHashtable[ key ] != value )
			{
				playerPrefsHashtable[ key ] = value;
				bHashTableHasChanged = true;
			}
			
			// If anything changed in the hashtable, notify our manager
			if ( bHashTableHasChanged )
				hashTableChanged = true;
		}
		
		
		/// <summary>
		/// Same add-or-replace rule as SetString. An existing entry must hold an int, or the
		/// unboxing cast throws.
		/// </summary>
		public static void SetInt( string key, int value )
		{
			bool bHashTableHasChanged = false;
			
			if ( !playerPrefsHashtable.ContainsKey( key ) )
			{
				bHashTableHasChanged = true;
				playerPrefsHashtable.Add( key, value );
			}
			else if ( ( int )playerPrefsHashtable[ key ] != value )
			{
				playerPrefsHashtable[ key ] = value;
				bHashTableHasChanged = true;
			}
			
			// If anything changed in the hashtable, notify our manager
			if ( bHashTableHasChanged )
				hashTableChanged = true;
		}
		
		
		/// <summary>
		/// Same rule, with an existing entry required to hold a float.
		/// </summary>
		public static void SetFloat( string key, float value )
		{
			bool bHashTableHasChanged = false;
			
			if ( !playerPrefsHashtable.ContainsKey( key ) )
			{
				bHashTableHasChanged = true;
				playerPrefsHashtable.Add( key, value );
			}
			else if ( ( float )playerPrefsHashtable[ key ] != value )
			{
				playerPrefsHashtable[ key ] = value;
				bHashTableHasChanged = true;
			}
			
			// If anything changed in the hashtable, notify our manager
			if ( bHashTableHasChanged )
				hashTableChanged = true;
		}
		
		
		/// <summary>
		/// Same rule, with an existing entry required to hold a bool.
		/// </summary>
		public static void SetBool( string key, bool value )
		{
			bool bHashTableHasChanged = false;
			
			if ( !playerPrefsHashtable.ContainsKey( key ) )
			{
				bHashTableHasChanged = true;
				playerPrefsHashtable.Add( key, value );
			}
			else if ( ( bool )playerPrefsHashtable[ key ] != value )
			{
				playerPrefsHashtable[ key ] = value;
				bHashTableHasChanged = true;
			}
			
			// If anything changed in the hashtable, notify our manager
			if ( bHashTableHasChanged )
				hashTableChanged = true;
		}
		
		
		/// <summary>
		/// Returns any stored type as text, or null when the key is missing.
		/// </summary>
		public static string GetString( string key )
		{
			if ( playerPrefsHashtable.ContainsKey( key ) )
				return playerPrefsHashtable[ key ].ToString();
			
			return null;
		}
		
		
		/// <summary>
		/// A missing key is stored with the default and marks the table dirty, so the default is
		/// saved by the next Flush.
		/// </summary>
		public static string GetString( string key, string defaultValue )
		{
			if ( playerPrefsHashtable.ContainsKey( key ) )
				return playerPrefsHashtable[ key ].ToString();
			
			playerPrefsHashtable.Add( key, defaultValue );
			hashTableChanged = true;
			return defaultValue;
		}
		
		
		/// <summary>
		/// Returns 0 when the key is missing. A stored value of another type throws on the cast.
		/// </summary>
		public static int GetInt( string key )
		{
			if ( playerPrefsHashtable.ContainsKey( key ) )
				return ( int )playerPrefsHashtable[ key ];
			
			return 0;
		}
		
		
		/// <summary>
		/// Stores and returns the default when the key is missing, marking the table dirty.
		/// </summary>
		public static int GetInt( string key, int defaultValue )
		{
			if ( playerPrefsHashtable.ContainsKey( key ) )
				return ( int )playerPrefsHashtable[ key ];
			
			playerPrefsHashtable.Add( key, defaultValue );
			hashTableChanged = true;
			return defaultValue;
		}
		
		
		public static float GetFloat( string key )
		{
			if ( playerPrefsHashtable.ContainsKey( key ) )
				return ( float )playerPrefsHashtable[ key ];
			
			return 0f;
		}
		
		
		public static float GetFloat( string key, float defaultValue )
		{
			if ( playerPrefsHashtable.ContainsKey( key ) )
				return ( float )playerPrefsHashtable[ key ];
			
			playerPrefsHashtable.Add( key, defaultValue );
			hashTableChanged = true;
			return defaultValue;
		}
		
		
		public static bool GetBool( string key )
		{
			if ( playerPrefsHashtable.ContainsKey( key ) )
				return ( bool )playerPrefsHashtable[ key ];
			
			return false;
		}
		
		
		public static bool GetBool( string key, bool defaultValue )
		{
			if ( playerPrefsHashtable.ContainsKey( key ) )
				return ( bool )playerPrefsHashtable[ key ];
			
			playerPrefsHashtable.Add( key, defaultValue );
			hashTableChanged = true;
			return defaultValue;			
		}
		
		
		/// <summary>
		/// Marks the table dirty even when the key was absent.
		/// </summary>
		public static void DeleteKey( string key )
		{
			playerPrefsHashtable.Remove( key );
			hashTableChanged = true;
		}
		
		
		/// <summary>
		/// Empties the table and marks it dirty, so the next Flush writes a line with only the
		/// timestamp and end marker.
		/// </summary>
		public static void DeleteAll()
		{
			playerPrefsHashtable.Clear();
			hashTableChanged = true;
		}
		
		
		// Only save if the table is dirty
		public static void Flush( bool saveToCloud = true )
		{
			// While in game during the tutorial nothing is written and the dirty flag stays set,
			// so the changes go out with the first later Flush.
			if ( CoreStuff.Instance.PlayerInGame && Stats.bTutorial )
			{
				UnityEngine.Debug.Log( "Ignoring save call, still in tutorial" );
				return;
			}
			
			if ( hashTableChanged == true )
			{
				// The flag is cleared right after the line is handed to CoreStuff, not in
				// OnSaveSuccess.
				Serialize();
				
				CoreStuff.Instance.SaveGame( serializedOutput, OnSaveSuccess, OnIOFailure, saveToCloud );

				serializedOutput = string.Empty;
				hashTableChanged = false;
			}
		}
			
		
		// Serialize implementation

		private static void Serialize()
		{
		    // Hashtable order is unspecified, so entry order can differ between saves; Deserialize
		    // does not depend on it. Value 12 under key Score becomes "Score : 12 : System.Int32".
		    IDictionaryEnumerator enumerator = playerPrefsHashtable.GetEnumerator();

		    DateTime currentTime = DateTime.Now;
		    // This timestamp is the first field, which DetermineActiveSaveFile parses to compare
		    // the two files.
		    serializedOutput = currentTime.ToString();
			
		    while ( enumerator.MoveNext() )
		    {
		        if ( serializedOutput != string.Empty )
		            serializedOutput += " ; ";
				
		        serializedOutput += EscapeNonSeperators( enumerator.Key.ToString() ) + " : " + EscapeNonSeperators( enumerator.Value.ToString() ) + " : " + enumerator.Value.GetType();
		    }
			
		    serializedOutput += " ; " + END_OF_SAVE_FILE_STRING;
		}
		
		/// <summary>
		/// Same format as the private Serialize, but for any table, returning the line without
		/// touching the saved state.
		/// </summary>
		public static string Serialize( Hashtable hashTable )
		{
			IDictionaryEnumerator enumerator = hashTable.GetEnumerator();
			string SerializedOutput;

			DateTime currentTime = DateTime.Now;
			SerializedOutput = currentTime.ToString();
			
			while ( enumerator.MoveNext() )
			{
				if ( !string.IsNullOrEmpty( SerializedOutput ) )
					SerializedOutput += " ; ";
				
				SerializedOutput += EscapeNonSeperators( enumerator.Key.ToString() ) + " : " + EscapeNonSeperators( enumerator.Value.ToString() ) + " : " + enumerator.Value.GetType();
			}
			
			SerializedOutput += " ; " + END_OF_SAVE_FILE_STRING;
			
			return SerializedOutput;
		}
		
		/// <summary>
		/// Splits on " ; " with its spaces, so an escaped "\;" inside a key or value never splits
		/// an entry. Only fields with three parts become entries; the rest, such as the end marker,
		/// are skipped with a warning.
		/// </summary>
		private static void Deserialize()
		{
			if ( serializedInput == null )
				return;
			
			string[] splitString = serializedInput.Split( new string[] { " ; " }, StringSplitOptions.None );

			// Parse each key and its associated value
			for ( int i = 0; i < splitString.Length; ++i )
			{
				string[] valueString = splitString[ i ].Split( new string[] { " : " }, StringSplitOptions.None );
				
				if ( valueString.Length == 3 ) // Ignore the end of file string
				{
					string key = DeEscapeNonSeperators( valueString[ 0 ] );
					// The type name picks the conversion, and an unknown type stores null.
					object input = GetTypeValue( valueString[ 2 ], DeEscapeNonSeperators( valueString[ 1 ] ) );
					
					if ( !playerPrefsHashtable.ContainsKey( key ) )
						playerPrefsHashtable.Add( key, input );
					else
						playerPrefsHashtable[ key ] = input;
				}
				else
				{
					UnityEngine.Debug.LogWarning( "PlayerPrefs::Deserialize() parameterContent has " + valueString.Length + " elements");
				}
			}
		}
		
		/// <summary>
		/// Counterpart of Deserialize that fills the given table and skips malformed fields without
		/// logging.
		/// </summary>
		public static void Deserialize( string input, ref Hashtable hashTable )
		{
			if ( input == null )
				return;
			
			string[] splitString = input.Split( new string[] { " ; " }, StringSplitOptions.None );

			// Parse each key and its associated value
			for ( int i = 0; i < splitString.Length; ++i )
			{
				string[] valueString = splitString[ i ].Split( new string[] { " : " }, StringSplitOptions.None );
				
				if ( valueString.Length == 3 ) // Ignore the end of file string
				{
					string key = DeEscapeNonSeperators( valueString[ 0 ] );
					object convertedInput = GetTypeValue( valueString[ 2 ], DeEscapeNonSeperators( valueString[ 1 ] ) );
					
					if ( !hashTable.ContainsKey( key ) )
						hashTable.Add( key, convertedInput );
					else
						hashTable[ key ] = convertedInput;
				}
			}
		}
		
		
		// Private conversion utility methods
		private static string EscapeNonSeperators( string inputToEscape )
		{
		    // Backslash-prefixing colons and semicolons keeps them from forming the " : " and " ;
		    // " separators.
		    inputToEscape = inputToEscape.Replace( ":", "\\:" );
		    inputToEscape = inputToEscape.Replace( ";", "\\;" );
			
		    return inputToEscape;
		}
		
		
		/// <summary>
		/// Reverses EscapeNonSeperators.
		/// </summary>
		private static string DeEscapeNonSeperators( string inputToDeEscape )
		{
		    inputToDeEscape = inputToDeEscape.Replace( "\\:", ":" );
		    inputToDeEscape = inputToDeEscape.Replace( "\\;", ";" );
			
		    return inputToDeEscape;
		}
		
		
		/// <summary>
		/// Converts only the type names Serialize writes for string, int, bool and float; any other
		/// name logs an error and returns null. Exceptions from converting badly formed text
		/// propagate to the caller.
		/// </summary>
		public static object GetTypeValue( string typeName, string value )
		{
		    if ( typeName == "System.String" )
		        return value.ToString();
		    else if ( typeName == "System.Int32" )
		        return Convert.ToInt32( value );
		    else if ( typeName == "System.Boolean" )
		        return Convert.ToBoolean( value );
		    else if ( typeName == "System.Single" )
		        return Convert.ToSingle( value );	
			
		    UnityEngine.Debug.LogError( "Unsupported type: " + typeName );
			
		    return null;
		}
	}
}
