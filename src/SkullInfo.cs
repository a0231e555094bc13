/*
 * Tracks endless-mode goals with a list of skulls, five active slots that each hold progress
 * toward one unearned skull, and a queue of unlock popups. Increment and Set act only in endless
 * mode. They add to or set a slot's progress, and CheckEarned then marks the skull earned, queues
 * its popup and swaps in the next unearned skull that no slot holds yet. Save writes slot progress
 * and earned flags as one string through Stats, and Load reads it back and reassigns skulls to the
 * slots. Popups show one at a time, and TriggerNextPopup advances the queue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using WelmeRa;

/// <summary>
/// One goal: its type, the text shown in its popup, the progress target CheckEarned compares
/// against, and whether it is earned, which Save persists.
/// </summary>
[Serializable]
public class Skull
{
	public eSkull type;
	public string text;
	public float goal;
	public bool bEarned;
}

public class SkullInfo : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// One active slot. Type copies skull.type, or is None once no unearned skull is left to
	/// assign.
	/// </summary>
	public class ActiveSkull
	{
		public Skull skull;
		public eSkull type;
		public int progress;
	}
	
	private static SkullInfo _instance;
	/// <summary>
	/// Set in Awake, so it is null until an instance has woken.
	/// </summary>
	public static SkullInfo Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public UnityEngine.GameObject skullPopup;
	
	public Skull[] List;
	public List<ActiveSkull> ActiveSkulls;
	
	private eSkull CurrentPopup = eSkull.None;
	private ArrayList QueuedPopups = null;
	
	
	
	/// <summary>
	/// True once the earned count reaches the list length, so an empty list counts as all earned.
	/// </summary>
	public bool bAllEarned
	{
		get
		{
			return GetSkullCount() >= List.Length;
		}
	}
	
	/// <summary>
	/// Creates exactly five slots. The per-slot loops, Save and Load all index slots 0 to 4, so the
	/// count must stay five.
	/// </summary>
	void Awake()
	{
		_instance = this;
		
		ActiveSkulls = new List<ActiveSkull>();
		ActiveSkulls.Add( new ActiveSkull() );
		ActiveSkulls.Add( new ActiveSkull() );
		ActiveSkulls.Add( new ActiveSkull() );
		ActiveSkulls.Add( new ActiveSkull() );
		ActiveSkulls.Add( new ActiveSkull() );
	}
	
	public Skull GetSkull( eSkull eskull )
	{
		foreach ( Skull skull in List )
		{
			if ( eskull == skull.type )
				return skull;
		}
		
		return null;
	}
	
	public int GetSkullCount()
	{
		int total = 0;
		
		foreach ( Skull skull in List )
		{
			if ( skull.bEarned )
				++total;
		}
		
		return total;
	}
	
	
	public void Increment( eSkull eskull, bool save = true )
	{
		Increment( eskull, 1, save );
	}
	
	/// <summary>
	/// Every slot whose type matches gets num added and is checked. Save runs once, and only if at
	/// least one slot matched. Outside endless mode nothing changes.
	/// </summary>
	public void Increment( eSkull eskull, int num, bool save = true )
	{
		if ( Stats.Endless )
		{
			bool bChanged = false;
			
			for ( int i = 0; i < 5; ++i )
			{	
				if ( ActiveSkulls[ i ].type == eskull )
				{
					ActiveSkulls[ i ].progress += num;
					CheckEarned( ActiveSkulls[ i ] );
					bChanged = true;
				}
			}
			
			if ( save && bChanged )
				Save();
		}
	}
	
	public void Set( eSkull eskull, int num, bool save = true )
	{
		if ( Stats.Endless )
		{
			bool bChanged = false;
			
			for ( int i = 0; i < 5; ++i )
			{	
				if ( ActiveSkulls[ i ].type == eskull )
				{
					ActiveSkulls[ i ].progress = num;
					CheckEarned( ActiveSkulls[ i ] );
					bChanged = true;
				}
			}
			
			if ( save && bChanged )
				Save();
		}
	}
	
	
	/// <summary>
	/// Reaching the goal counts, so progress 10 against goal 10.0 qualifies. The slot is then
	/// removed and a fresh one appended, so later slots move down one index and the replacement
	/// sits at index 4. When no unearned skull is left, its type becomes None and a car is unlocked
	/// through CarTypeInfo.
	/// </summary>
	public void CheckEarned( ActiveSkull currentActiveskull )
	{
		if ( currentActiveskull.progress >= currentActiveskull.skull.goal )
		{
			currentActiveskull.skull.bEarned = true;
			
			QueuePopup( currentActiveskull.type );
			
			ActiveSkulls.Remove( currentActiveskull );
			currentActiveskull = new ActiveSkull();
			ActiveSkulls.Add( currentActiveskull );
		
			currentActiveskull.skull = GetNextSkull();
			
			if ( currentActiveskull.skull != null )
				currentActiveskull.type = currentActiveskull.skull.type;
			else
			{
				currentActiveskull.type = eSkull.None;
				CarTypeInfo.UnlockCar( eCar.SamRami );
			}
		}
	}
	
	/// <summary>
	/// Zeroes matching slots in endless mode, without saving or checking goals.
	/// </summary>
	public void ResetProgress( eSkull eskull )
	{
		if ( Stats.Endless )
		{
			for ( int i = 0; i < 5; ++i )
			{
				if ( ActiveSkulls[ i ].type == eskull )
				{
					ActiveSkulls[ i ].progress = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first matching slot's goal truncated to int, so 7.9 becomes 7. Outside endless
	/// mode, or with no match, it logs an error and returns 0.
	/// </summary>
	public int GetGoal( eSkull eskull )
	{
		if ( Stats.Endless )
		{
			for ( int i = 0; i < 5; ++i )
			{
				if ( ActiveSkulls[ i ].type == eskull )
				{
					return ( int )ActiveSkulls[ i ].skull.goal;
				}
			}
		}
		
		UnityEngine.Debug.LogError( "No skull goal found!" );
		return 0;
	}
	
	
	
	/// <summary>
	/// Scans List in order and returns the first skull that is unearned and held by no slot,
	/// compared by reference. bInList stays true only when no slot holds the skull. Returns null
	/// when none qualify.
	/// </summary>
	public Skull GetNextSkull()
	{
		for ( int i = 0; i < List.Length; ++i )
		{
			if ( !List[ i ].bEarned )
			{
				bool bInList = true;
				
				foreach ( ActiveSkull skull in ActiveSkulls )
				{
					if ( skull.skull == List[ i ] )
					{
						bInList = false;
						break;
					}
				}
				
				if ( bInList )
					return List[ i ];
			}
		}

		return null;
	}
	
	/// <summary>
	/// Shows at once only when nothing is showing and Unlocks reports no popups. Otherwise the
	/// skull is appended to the queue unless it is the one showing now, so it can be queued more
	/// than once.
	/// </summary>
	public void QueuePopup( eSkull eName )
	{
		if ( CurrentPopup == eSkull.None && Unlocks.Instance.NoPopups() )
		{
			CurrentPopup = eName;
			Popup( CurrentPopup );
		}
		else if ( CurrentPopup != eName )
		{
		    if ( QueuedPopups == null )
			    QueuedPopups = new ArrayList();
		    QueuedPopups.Add( eName );
		}
	}
	
	/// <summary>
	/// Pops the oldest queued skull and shows it. With an empty queue it clears CurrentPopup, so
	/// QueuePopup can show the next one immediately.
	/// </summary>
	public void TriggerNextPopup()
	{
        if ( QueuedPopups != null && QueuedPopups.Count > 0 )
        {
			CurrentPopup = ( eSkull )QueuedPopups[ 0 ];
			QueuedPopups.RemoveAt( 0 );
            Popup( CurrentPopup );
        }
        else
            CurrentPopup = eSkull.None;
	}
	
	/// <summary>
	/// Spawns the popup prefab and passes it the skull's text. The popup's own timing decides when
	/// the next one is triggered.
	/// </summary>
	public void Popup( eSkull eskull ) 
	{
		UnityEngine.GameObject go = UnityEngine.Object.Instantiate( skullPopup ) as UnityEngine.GameObject;
		
		string skullDesc = GetSkull( eskull ).text;
		go.GetComponent< SkullPopup >().Init( skullDesc );
    }
	
	public bool NoPopups()
	{
		return CurrentPopup == eSkull.None && ( QueuedPopups == null || QueuedPopups.Count <= 0 );
	}
	
	/// <summary>
	/// Writes each slot's progress followed by a comma, then one 1 or 0 per skull in List order.
	/// Progress 3,0,12,0,0 with the first and third of four skulls earned gives "3,0,12,0,0,1010".
	/// Flush is skipped when flush is false.
	/// </summary>
	public void Save( bool flush = true )
	{
		string activeString = string.Empty;
		
		activeString += ActiveSkulls[ 0 ].progress + ",";
		activeString += ActiveSkulls[ 1 ].progress + ",";
		activeString += ActiveSkulls[ 2 ].progress + ",";
		activeString += ActiveSkulls[ 3 ].progress + ",";
		activeString += ActiveSkulls[ 4 ].progress + ",";
        
        foreach ( Skull skull in List )
        {
            if ( skull.bEarned )
                activeString += "1";
            else
                activeString += "0";
        }

        Stats.SerializeString( "SkullInfo", ref activeString, true );

		if ( flush )
		    SaveSystem.Flush();
	}
	
	/// <summary>
	/// Reads back the format Save writes. Nothing is parsed when the stored string is null or
	/// empty, but the slots are still reassigned below.
	/// </summary>
	public void Load()
	{
		string savedData = string.Empty;
		
		Stats.SerializeString( "SkullInfo", ref savedData, false );
		
		if ( !string.IsNullOrEmpty( savedData ) )
		{
			int index;
			int activeCount = 0;
			
			// Each comma-terminated field fills the next slot's progress, and a non-number becomes
			// 0. The fields are consumed, so only the earned flags remain.
			while ( savedData.Contains( "," ) )
			{
				index = savedData.IndexOf( "," );
				
				int test = -1;
				if ( int.TryParse( savedData.Substring( 0, index ), out test ) )
					ActiveSkulls[ activeCount ].progress = test;
				else
					ActiveSkulls[ activeCount ].progress = 0;
				
				savedData = savedData.Substring( index + 1, savedData.Length - index - 1 );
				++activeCount;
			}
			
			activeCount = 0;
			
			// Each remaining character sets one skull's flag, with 1 meaning earned. Extra
			// characters, and skulls past the string's end, are left alone.
			while ( activeCount < List.Length && savedData.Length > 0 )
			{
				if ( savedData.Substring( 0, 1 ) == "1" )
					List[ activeCount ].bEarned = true;
				else
					List[ activeCount ].bEarned = false;
				
				savedData = savedData.Substring( 1, savedData.Length - 1 );
				++activeCount;
			}
		}
		
		// Skulls are not saved per slot, so each slot takes the first unearned skull that no other
		// slot holds, while progress stays with the slot index. Clearing the slot first stops its
		// old skull from excluding itself.
		for ( int i = 0; i < 5; ++i )
		{
			ActiveSkulls[ i ].skull = null;
			ActiveSkulls[ i ].skull = GetNextSkull();
			
			if ( ActiveSkulls[ i ].skull != null )
				ActiveSkulls[ i ].type = ActiveSkulls[ i ].skull.type;
		}
	}
}
