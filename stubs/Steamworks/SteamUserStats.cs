// Stand-in for Steamworks.NET's SteamUserStats: leaderboards, stats and achievements kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		sealed class Row
		{
			public ulong User;
			public int Score;
			public long Order;
		}

		// Every board the game asks for exists; it is empty until scores are uploaded.
		static readonly List<string> boardNames = new List<string>();
		static readonly List<List<Row>> boards = new List<List<Row>>();
		static readonly Dictionary<ulong, LeaderboardEntry_t[]> downloads = new Dictionary<ulong, LeaderboardEntry_t[]>();
		static ulong lastDownload;
		static long lastOrder;

		// A stat or achievement is known once set; an unlocked achievement is the only kind kept.
		static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		static readonly HashSet<string> achievements = new HashSet<string>();

		static List<Row> Board(SteamLeaderboard_t board)
		{
			ulong index = board.m_SteamLeaderboard;
			return index >= 1 && index <= (ulong)boards.Count ? boards[(int)index - 1] : null;
		}

		static int BoardIndex(string name)
		{
			int index = boardNames.IndexOf(name);
			if (index < 0)
			{
				boardNames.Add(name);
				boards.Add(new List<Row>());
				index = boards.Count - 1;
			}
			return index;
		}

		// Best first; an equal score keeps the one set earlier ahead.
		static List<Row> Ranked(List<Row> rows)
		{
			List<Row> ranked = new List<Row>(rows);
			ranked.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : a.Order.CompareTo(b.Order));
			return ranked;
		}

		static void SetScore(List<Row> rows, ulong user, int score)
		{
			Row row = rows.Find(r => r.User == user);
			if (row == null)
			{
				row = new Row { User = user };
				rows.Add(row);
			}
			row.Score = score;
			row.Order = ++lastOrder;
		}

		static SteamAPICall_t Downloaded(SteamLeaderboard_t board, List<Row> rows, System.Predicate<int> rankWanted, System.Predicate<Row> rowWanted)
		{
			List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
			if (rows != null)
			{
				List<Row> ranked = Ranked(rows);
				for (int i = 0; i < ranked.Count; i++)
				{
					if (rankWanted(i + 1) && rowWanted(ranked[i]))
					{
						LeaderboardEntry_t entry = new LeaderboardEntry_t();
						entry.m_steamIDUser = new CSteamID(ranked[i].User);
						entry.m_nGlobalRank = i + 1;
						entry.m_nScore = ranked[i].Score;
						entries.Add(entry);
					}
				}
			}
			ulong handle = ++lastDownload;
			downloads[handle] = entries.ToArray();
			LeaderboardScoresDownloaded_t result = new LeaderboardScoresDownloaded_t();
			result.m_hSteamLeaderboard = board;
			result.m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(handle);
			result.m_cEntryCount = entries.Count;
			return SteamAPI.Call(result, rows == null);
		}

		/// <summary>
		/// Steam reports not found for a board the app never created. Here any non-empty name
		/// creates one.
		/// </summary>
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			LeaderboardFindResult_t result = new LeaderboardFindResult_t();
			if (!string.IsNullOrEmpty(pchLeaderboardName))
			{
				result.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)BoardIndex(pchLeaderboardName) + 1);
				result.m_bLeaderboardFound = 1;
			}
			return SteamAPI.Call(result, false);
		}

		// Keep-best: a score no better than the stored one leaves the board as it was.
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t();
			result.m_hSteamLeaderboard = hSteamLeaderboard;
			List<Row> rows = Board(hSteamLeaderboard);
			if (rows == null)
			{
				return SteamAPI.Call(result, true);
			}
			Row mine = rows.Find(r => r.User == SteamUser.LocalId);
			if (mine == null || nScore > mine.Score)
			{
				SetScore(rows, SteamUser.LocalId, nScore);
			}
			List<Row> ranked = Ranked(rows);
			int rank = ranked.FindIndex(r => r.User == SteamUser.LocalId);
			result.m_nScore = ranked[rank].Score;
			result.m_nGlobalRankNew = rank + 1;
			return SteamAPI.Call(result, false);
		}

		// Global: the ranks from nRangeStart to nRangeEnd (1 is the best). Friends: the user has none, so only the user's own entry.
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends)
			{
				return Downloaded(hSteamLeaderboard, Board(hSteamLeaderboard), rank => true, row => row.User == SteamUser.LocalId);
			}
			return Downloaded(hSteamLeaderboard, Board(hSteamLeaderboard), rank => rank >= nRangeStart && rank <= nRangeEnd, row => true);
		}

		public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
		{
			HashSet<ulong> users = new HashSet<ulong>();
			for (int i = 0; i < cUsers && i < prgUsers.Length; i++)
			{
				users.Add(prgUsers[i].m_SteamID);
			}
			return Downloaded(hSteamLeaderboard, Board(hSteamLeaderboard), rank => true, row => users.Contains(row.User));
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			pLeaderboardEntry = new LeaderboardEntry_t();
			LeaderboardEntry_t[] entries;
			if (!downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out entries) || index < 0 || index >= entries.Length)
			{
				return false;
			}
			pLeaderboardEntry = entries[index];
			return true;
		}

		public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard)
		{
			List<Row> rows = Board(hSteamLeaderboard);
			return rows == null ? 0 : rows.Count;
		}

		/// <summary>
		/// Posts nothing. Steam answers with a UserStatsReceived_t callback, while here stats are
		/// ready at once.
		/// </summary>
		public static bool RequestCurrentStats()
		{
			return true;
		}

		/// <summary>
		/// False until the stat is set. Steam gives true and the default for any stat defined for
		/// the app.
		/// </summary>
		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			return pchName != null && stats.TryGetValue(pchName, out pData);
		}

		public static bool SetStat(string pchName, int nData)
		{
			if (string.IsNullOrEmpty(pchName))
			{
				return false;
			}
			stats[pchName] = nData;
			return true;
		}

		// As Steam: true when the query succeeds (every named achievement exists), whether or not it is achieved.
		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = pchName != null && achievements.Contains(pchName);
			return !string.IsNullOrEmpty(pchName);
		}

		public static bool SetAchievement(string pchName)
		{
			if (string.IsNullOrEmpty(pchName))
			{
				return false;
			}
			achievements.Add(pchName);
			return true;
		}

		// Stand-in only: puts another user's score (and name) on a board, replacing any score of theirs.
		public static void StandInSetEntry(string leaderboardName, ulong steamId, string personaName, int score)
		{
			SetScore(boards[BoardIndex(leaderboardName)], steamId, score);
			SteamFriends.SetName(steamId, personaName);
		}

		internal static void Reset()
		{
			boardNames.Clear();
			boards.Clear();
			downloads.Clear();
			lastDownload = 0;
			lastOrder = 0;
			stats.Clear();
			achievements.Clear();
		}
	}
}
