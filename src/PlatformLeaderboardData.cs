/*
 * HighScoreInfo is a name and score pair compared by value on both fields. LeaderboardData keeps a
 * paging cursor that starts at 1 and never goes below it. PullScores passes that cursor, with a
 * filter type, to Platform.GetScores on a coroutine started through CoreStuff.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public struct HighScoreInfo
{
	public string name;
	public int score;

    /// <summary>
    /// Two entries match only when name and score are both equal, so ("A", 5) and ("A", 6) stay
    /// distinct; the == and != operators delegate here.
    /// </summary>
    public override bool Equals( object obj )
    {
        if( obj is HighScoreInfo )
        {
            HighScoreInfo other = (HighScoreInfo)obj;
            return ( this.name == other.name ) && ( this.score == other.score );
        }
        else
        {
            return false;
        }
    }

    public static bool operator ==( HighScoreInfo hs1, HighScoreInfo hs2 )
	{
		return hs1.Equals( hs2 );
	}

	public static bool operator !=( HighScoreInfo hs1, HighScoreInfo hs2 )
	{
		return !hs1.Equals( hs2 );
	}
}

public class LeaderboardData
{
	public const string BOARD_CAMPAIGN_EASY = "CampaignEasy";
	public const string BOARD_CAMPAIGN_MEDIUM = "CampaignMedium";
	public const string BOARD_CAMPAIGN_HARD = "CampaignHard";
	public const string BOARD_CAMPAIGN_SUICIDE = "CampaignSuicide";
	public const string BOARD_ENDLESS = "EndlessScore";

	private const int START_INDEX = 1;
	private const int DISPLAY_COUNT = 10;

	private int currentIndex = START_INDEX;

	public LeaderboardData()
	{
		ResetRangeToStart();
	}

	public void ResetRangeToStart()
	{
		currentIndex = START_INDEX;
	}

	public void MoveRange( int amount )
	{
		// The index never drops below START_INDEX: from 1, MoveRange(-10) gives 1, and
		// MoveRange(10) gives 11.
		currentIndex = Mathf.Clamp( currentIndex + amount, START_INDEX, int.MaxValue );
	}

	public void SetStartIndex( int start )
	{
		currentIndex = Mathf.Clamp( start, START_INDEX, int.MaxValue );
	}

	public void GetRange( out int start, out int count )
	{
		start = currentIndex;
		count = DISPLAY_COUNT;
	}

	public void PullScores(
		string leaderboard, LeaderboardFilterType filterType,
		Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure
	)
	{
		LeaderboardFilterInfo filter = new LeaderboardFilterInfo();
		filter.type = filterType;
		filter.data = new LeaderboardRange()
		{
            startIndex = currentIndex,
            count = DISPLAY_COUNT - 1
        };

        CoreStuff.Instance.StartCoroutine( Platform.GetScores( leaderboard, filter, OnSuccess, OnFailure ) );
	}
}
