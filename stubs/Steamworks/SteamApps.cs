// Stand-in for Steamworks.NET's SteamApps: the licence and DLC checks, which answer not owned unless a test sets them.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamApps
	{
		// Stand-in only: set by a test's own code, never by the stand-in or the game.
		public static bool StandInOwned;

		// Stand-in only: DLC app ids a test has marked installed.
		public static readonly HashSet<uint> StandInInstalledDlc = new HashSet<uint>();

		public static bool BIsSubscribed()
		{
			return StandInOwned;
		}

		public static bool BIsDlcInstalled(AppId_t appID)
		{
			return StandInInstalledDlc.Contains(appID.m_AppId);
		}
	}
}
