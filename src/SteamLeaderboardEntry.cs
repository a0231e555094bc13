/*
 * Wraps one Steam leaderboard row as an IPlatformLeaderboardEntry, resolving the user's persona
 * name through SteamFriends when constructed.
 */
using Steamworks;

public class SteamLeaderboardEntry : IPlatformLeaderboardEntry
{
	public string Username { get; private set; }

	public int Score { get; private set; }

	public int Rank { get; private set; }

	public SteamLeaderboardEntry(LeaderboardEntry_t info)
	{
		Username = SteamFriends.GetFriendPersonaName(info.m_steamIDUser);
		Score = info.m_nScore;
		Rank = info.m_nGlobalRank;
	}
}
