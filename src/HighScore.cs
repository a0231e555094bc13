/*
 * Shows local and online high scores for four campaign difficulties and endless mode. Local mode
 * reads ten-entry arrays from Stats each frame. Online and friends modes first ask the leaderboard
 * for the player's own rank; that callback then requests the current page, and OnScoresRetrieved
 * fills the name and score lists. Update calls UpdateDisplay every frame, and the bIsLoading flag
 * lets it switch between an animated loading view and the results. Paging buttons move the window
 * held by leaderboardData, redraw, and fetch again.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighScore : MonoBehaviour
{
	private enum HighScoreLocation
	{
		Local = 0,
		Online,
		Friends
	}
	
	private static HighScore instance;
	/// <summary>
	/// Static handle to the most recently awakened instance.
	/// </summary>
	public static HighScore Instance => instance;

	public GameObject modeSelect;
	public GameObject onlineSelect;
	public GameObject onlineNav;
	public UIButton onlineButton;
	public UIButton backTen;
	public UIButton backHundred;
	public UIButton forwardTen;
	public UIButton forwardHundred;
	public UIButton endlessButton;
	public UIButton myBest;
	public SpriteText title;
	public SpriteText names;
	public SpriteText scores;
	public SpriteText message;

	private bool bIsCampaign;
	/// <summary>
	/// Campaign difficulty from 1 (Easy) to 4 (Suicide); it is ignored when bIsCampaign is false.
	/// </summary>
	private int difficulty = 1;
	private HighScoreLocation hsLocation;
	private bool bIsLoading;
	private int ellipsesCount = 1;
	private float loadTimer;
	
	private LeaderboardData leaderboardData;
	/// <summary>
	/// Always refilled to ten slots by ResetNamesAndScores; OnScoresRetrieved writes into these
	/// slots rather than adding.
	/// </summary>
	private List<string> Names = new List<string>();
	private List<int> Scores = new List<int>();
	private List<IPlatformLeaderboardEntry> leaderboardEntries = new List<IPlatformLeaderboardEntry>();
	private int totalLeaderboardCount;
	string errorString = string.Empty;
	/// <summary>
	/// One-based rank from the Me query, or -1 when there is none; MyBest works only when it is
	/// above zero.
	/// </summary>
	private int myRank = -1;

	private void Awake()
	{
		instance = this;

		// The panel starts hidden, and OnEnable resets it to local campaign scores whenever it is
		// shown.
		gameObject.SetActive(false);
		hsLocation = HighScoreLocation.Local;
		bIsCampaign = true;
		
		ResetNamesAndScores();
		
		leaderboardData = new LeaderboardData();
	}

	void OnEnable()
	{
		errorString = string.Empty;
		hsLocation = HighScoreLocation.Local;
		bIsCampaign = true;
		onlineNav.SetActive(false);
		ResetNamesAndScores();

		// The online button appears only when the platform has network leaderboards. Its label is
		// Filter when the game draws them itself; otherwise the platform supplies the label for
		// its external screen.
		if (Platform.HasNetworkLeaderboards())
		{
			onlineButton.gameObject.SetActive(true);
			if (Platform.DisplaysNetworkLeaderboards())
			{
				onlineButton.Text = "Filter";
			}
			else
			{
				onlineButton.Text = Platform.GetExternalLeaderboardString();
			}
		}
		else
		{
			onlineButton.gameObject.SetActive(false);
		}

		message.Text = string.Empty;
	}

	void Update()
	{
		UpdateDisplay();
	}

	/// <summary>
	/// Replaces the ten placeholder slots in order with the fetched entries, keeps the raw entries
	/// for paging checks, and ends loading.
	/// </summary>
	private void OnScoresRetrieved( List<IPlatformLeaderboardEntry> entries, int leaderboardCount )
	{
		Debug.Log( "Scores retrieved. Count: " + entries.Count );

		ResetNamesAndScores();

		for( int i = 0; i < entries.Count; ++i )
		{
			IPlatformLeaderboardEntry entry = entries[ i ];
			Names[ i ] = entry.Username;
			Scores[ i ] = entry.Score;

			Debug.Log( "Found " + entry.Rank + ". " + entry.Username + ": " + entry.Score );
		}

		leaderboardEntries = entries;
		totalLeaderboardCount = leaderboardCount;
		bIsLoading = false;
	}

	private void OnScoreSubmitted( IPlatformLeaderboardEntry entry )
	{
		Debug.Log( "Submitted " + entry.Rank + ". " + entry.Username + ": " + entry.Score );
	}

	/// <summary>
	/// Ends loading with the reason stored, so the next redraw shows the reason in place of scores.
	/// </summary>
	private void OnScoresFailure( string failureReason )
	{
		Debug.LogWarning( failureReason );
		errorString = failureReason;
		bIsLoading = false;
	}

	public void UpdateDisplay()
	{
		// Local mode never shows the loading view, even though InitializeMyRank sets bIsLoading in
		// every mode.
		if( bIsLoading && hsLocation != HighScoreLocation.Local )
		{
			backTen.controlIsEnabled = false;
			backHundred.controlIsEnabled = false;
			forwardTen.controlIsEnabled = false;
			forwardHundred.controlIsEnabled = false;
			myBest.controlIsEnabled = false;
			
			int startIndex, range;
			leaderboardData.GetRange( out startIndex, out range );

			string titleString = "Online ";
			if( hsLocation == HighScoreLocation.Friends )
			{
				titleString = "Friends ";
			}

			// The range label is inclusive, so start 1 with range 10 shows 1 - 10.
			title.Text = titleString + DiffString() + "\n" + startIndex + " - " + (startIndex + (range - 1));
			names.Text = "Loading";
			loadTimer += Time.deltaTime;
			if( loadTimer > 0.25f )
			{
				// The dot count cycles 1, 2, 3, then wraps to 0, which Max raises back to 1,
				// advancing every quarter second.
				ellipsesCount = Mathf.Max( 1, ( ellipsesCount + 1 ) % 4 );
				loadTimer = 0f;
			}
			
			string ellipses = string.Empty;
			for( int i = 0; i < ellipsesCount; ++i )
			{ 
				ellipses += ".";
			}
			scores.Text = ellipses;
		}
		else
		{
			onlineNav.SetActive( true );
			int startIndex, range;
			leaderboardData.GetRange( out startIndex, out range );
			
			// Starts are one-based, so going back is possible only past the first row.
			if( startIndex > 1 )
			{
				backTen.controlIsEnabled = true;
				backHundred.controlIsEnabled = true;
			}
			else
			{
				backTen.controlIsEnabled = false;
				backHundred.controlIsEnabled = false;
			}
			
			// Forward paging needs a full page; a short page means the end of the board.
			if( leaderboardEntries.Count >= range )
			{
				forwardTen.controlIsEnabled = true;
				forwardHundred.controlIsEnabled = true;
			}
			else
			{
				forwardTen.controlIsEnabled = false;
				forwardHundred.controlIsEnabled = false;
			}

			myBest.controlIsEnabled = myRank > 0;

			if( hsLocation == HighScoreLocation.Local )
			{
				onlineNav.SetActive( false );
				message.Text = string.Empty;
				string tempNames = string.Empty;
				string tempScores = string.Empty;
				title.Text = "Local " + DiffString() + " Top 10";

				string[] names;
				int[] scores;
				GetLocalHighScoreData( bIsCampaign, difficulty, out names, out scores );
				// Assumes each Stats array holds at least ten entries.
				for( int i = 0; i < 10; i++ )
				{
					tempNames += names[ i ] + "\n";
					tempScores += scores[ i ] + "\n";
				}

				this.names.Text = tempNames;
				this.scores.Text = tempScores;
			}
			else
			{
				string tempNames = string.Empty;
				string tempScores = string.Empty;
			
				int startIndex2, range2;
				leaderboardData.GetRange( out startIndex2, out range2 );

				// Shows no more rows than the page range or the entries received, whichever is
				// fewer.
				int maxPlayerCount = Mathf.Min( range2, leaderboardEntries.Count );
				int highestRank = maxPlayerCount - 1;
				string titleString = "Online ";
				if( hsLocation == HighScoreLocation.Friends )
				{
					titleString = "Friends ";
				}

				string titleText = titleString + DiffString() + "\n" + startIndex2 + " - " + (startIndex2 + (range2 - 1));
				
				if( string.IsNullOrEmpty( errorString ) )
				{
					if( maxPlayerCount == 0 )
					{
						message.Text = "No Scores Found";
						
						names.Text = string.Empty;
						scores.Text = string.Empty;
					}
					else
					{
						for( int i = 0; i < maxPlayerCount; i++ )
						{
							tempNames += Names[ i ] + "\n";
							tempScores += Scores[ i ] + "\n";
						}
					}
				}
				else
				{
					// An error replaces the message but leaves the name and score columns empty.
					message.Text = errorString;
				}

				title.Text = titleText;
				names.Text = tempNames;
				scores.Text = tempScores;
			}
		}
	}

	public string DiffString()
	{
		if( !bIsCampaign )
		{
			return "Endless";
		}
		
		switch( difficulty )
		{
			case 1:
				return "Easy";
			case 2:
				return "Normal";
			case 3:
				return "Difficult";
			case 4:
				return "Suicide";
			default:
				Debug.LogError( "Should never be reached!" );
				return "Easy";
		}
	}

	/// <summary>
	/// Reads the difficulty field, not diff, to pick the campaign arrays; a difficulty outside 1 to
	/// 4 leaves both outputs null. Endless reads its own arrays.
	/// </summary>
	public void GetLocalHighScoreData( bool isCampaign, int diff, out string[] names, out int[] scores )
	{
		names = null;
		scores = null;
		if( isCampaign )
		{
			switch( difficulty )
			{
				case 1:
					names = Stats.EasyNames;
					scores = Stats.EasyScores;
					break;
				case 2:
					names = Stats.NormalNames;
					scores = Stats.NormalScores;
					break;
				case 3:
					names = Stats.HardNames;
					scores = Stats.HardScores;
					break;
				case 4:
					names = Stats.SuicideNames;
					scores = Stats.SuicideScores;
					break;
			}
		}
		else
		{
			names = Stats.EndlessHighNames;
			scores = Stats.EndlessHighScores;
		}
	}

	public void Back()
	{
		GameManager.CloseHighScores();
	}

	public void ResetNamesAndScores()
	{
		Names = new List<string>();
		Scores = new List<int>();
		for( int i = 0; i < 10; i++ )
		{
			Names.Add( string.Empty );
			Scores.Add( 0 );
		}
	}

	/// <summary>
	/// Opens mode selection; the endless option is enabled only for owners of the expansion.
	/// </summary>
	public void ModeToggle()
	{
		message.Text = string.Empty;
		modeSelect.SetActive( true );
		if( Stats.bOwnsEndlessExpansion )
		{
			endlessButton.controlIsEnabled = true;
		}
		else
		{
			endlessButton.controlIsEnabled = false;
		}
	}

	// campaign
	public void Easy()
	{
		// Each mode button sets the mode, redraws, closes the selector, rewinds paging to the
		// start, then fetches the player's rank, which in turn fetches the page.
		bIsCampaign = true;
		difficulty = 1;
		UpdateDisplay();
		modeSelect.SetActive( false );
		leaderboardData.ResetRangeToStart();
		InitializeMyRank();
	}

	public void Medium()
	{
		bIsCampaign = true;
		difficulty = 2;
		UpdateDisplay();
		modeSelect.SetActive( false );
		leaderboardData.ResetRangeToStart();
		InitializeMyRank();
	}

	public void Hard()
	{
		bIsCampaign = true;
		difficulty = 3;
		UpdateDisplay();
		modeSelect.SetActive( false );
		leaderboardData.ResetRangeToStart();
		InitializeMyRank();
	}

	public void Suicide()
	{
		bIsCampaign = true;
		difficulty = 4;
		UpdateDisplay();
		modeSelect.SetActive( false );
		leaderboardData.ResetRangeToStart();
		InitializeMyRank();
	}

	// endless
	public void Endless()
	{
		bIsCampaign = false;
		UpdateDisplay();
		modeSelect.SetActive( false );
		leaderboardData.ResetRangeToStart();
		InitializeMyRank();
	}

	/// <summary>
	/// Does nothing for local scores. Otherwise it marks loading, clears any old error, and
	/// requests the current page, either filtered to friends or from everyone.
	/// </summary>
	private void FetchHighScore()
	{
		message.Text = string.Empty;
		if( hsLocation == HighScoreLocation.Local )
		{
			return;
		}

		bIsLoading = true;
		errorString = string.Empty;

		if( hsLocation == HighScoreLocation.Friends )
		{
			leaderboardData.PullScores( GetCurrentLeaderboard(), LeaderboardFilterType.Friends, OnScoresRetrieved, OnScoresFailure );
		}
		else if( hsLocation == HighScoreLocation.Online )
		{
			leaderboardData.PullScores( GetCurrentLeaderboard(), LeaderboardFilterType.All, OnScoresRetrieved, OnScoresFailure );
		}
	}

	private string GetCurrentLeaderboard()
	{
		// Endless is the default; campaign maps difficulty 2 to 4 to their own board, and anything
		// else falls back to Easy.
		string leaderboardName = "EndlessScore";
		if( bIsCampaign )
		{
			switch( difficulty )
			{
				case 1:
				default:
					leaderboardName = "CampaignEasy";
					break;
				case 2:
					leaderboardName = "CampaignMedium";
					break;
				case 3:
					leaderboardName = "CampaignHard";
					break;
				case 4:
					leaderboardName = "CampaignSuicide";
					break;
			}
		}

		return leaderboardName;
	}

	public void MyBest()
	{
		message.Text = string.Empty;
		if( myRank > 0 )
		{
			// Starts the page five places above the player's rank, so rank 37 asks for a page
			// starting at 32.
			leaderboardData.SetStartIndex( myRank - 5 );
			FetchHighScore();
		}
	}

	public void BackHundred()
	{
		leaderboardData.MoveRange( -100 );
		UpdateDisplay();
		FetchHighScore();
	}

	public void BackTen()
	{
		leaderboardData.MoveRange( -10 );
		UpdateDisplay();
		FetchHighScore();
	}

	public void ForwardTen()
	{
		int startIndex, range;
		leaderboardData.GetRange( out startIndex, out range );

		// Moves 10 when more than 10 rows lie past the start; otherwise the rows left rounded down
		// to a whole page, e.g. total 57 from start 51 with range 10 gives 0.
		int maxMovement = totalLeaderboardCount > ( startIndex + 10 ) ? 10 : ( ( totalLeaderboardCount - startIndex ) / range ) * range;
		int movement = Mathf.Min( 10, maxMovement );
		Debug.Log( "move : " + movement );
		leaderboardData.MoveRange( movement );

		UpdateDisplay();
		FetchHighScore();
	}

	public void ForwardHundred()
	{
		int startIndex, range;
		leaderboardData.GetRange( out startIndex, out range );

		// Same rule as ForwardTen with 100: a total of 350 from start 201 moves 100, and a total
		// of 250 from start 201 moves (49 / 10) * 10 = 40.
		int maxMovement = totalLeaderboardCount > ( startIndex + 100 ) ? 100 : ( ( totalLeaderboardCount - startIndex ) / range ) * range;
		int movement = Mathf.Min( 100, maxMovement );
		Debug.Log( "move: " + movement );
		leaderboardData.MoveRange( movement );

		UpdateDisplay();
		FetchHighScore();
	}

	public void GetOnlineScores()
	{
		// When the game draws the boards itself, a choice between local, online and friends is
		// shown; otherwise the platform's own screen opens.
		if( Platform.DisplaysNetworkLeaderboards() )
		{
			onlineSelect.SetActive( true );
		}
		else
		{
			Platform.OpenExternalLeaderboardScreen();
		}
	}

	public void Local()
	{
		onlineSelect.SetActive( false );
		hsLocation = HighScoreLocation.Local;
		UpdateDisplay();
	}

	public void Online()
	{
		onlineSelect.SetActive( false );
		hsLocation = HighScoreLocation.Online;
		// The rank is requested before redrawing, so the first redraw already shows the loading
		// view.
		InitializeMyRank();
		UpdateDisplay();
	}

	public void Friends()
	{
		onlineSelect.SetActive( false );
		hsLocation = HighScoreLocation.Friends;
		InitializeMyRank();
		UpdateDisplay();
	}

	public void CloseMode()
	{
		modeSelect.SetActive( false );
	}

	public void CloseOnline()
	{
		onlineSelect.SetActive( false );
	}

	/// <summary>
	/// Clears the old rank and sets loading. For network modes it runs a Me query whose callbacks,
	/// on success or failure, then fetch the page itself.
	/// </summary>
	private void InitializeMyRank()
	{
		myRank = -1;
		bIsLoading = true;
		if( hsLocation != HighScoreLocation.Local )
		{
			leaderboardData.PullScores( GetCurrentLeaderboard(), LeaderboardFilterType.Me, OnFoundMyLeaderboardScore, OnFindMyScoreFail );
		}
	}

	private void OnFoundMyLeaderboardScore( List<IPlatformLeaderboardEntry> scores, int totalScores )
	{
		// Clearing the entries disables forward paging until the page fetched below arrives. The
		// total from this query limits ForwardTen and ForwardHundred.
		leaderboardEntries.Clear();
		totalLeaderboardCount = totalScores;

		if( scores.Count > 0 )
		{
			myRank = scores[ 0 ].Rank;
		}
		else
		{
			myRank = -1;
		}

		FetchHighScore();
	}

	private void OnFindMyScoreFail( string failReason )
	{
		myRank = -1;
		FetchHighScore();
	}
}
