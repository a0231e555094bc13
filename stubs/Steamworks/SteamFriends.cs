// Stand-in for Steamworks.NET's SteamUser and SteamFriends: one local user, names of other users known once requested.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUser
	{
		internal const ulong LocalId = 76561197960265729;

		public static CSteamID GetSteamID()
		{
			return new CSteamID(LocalId);
		}
	}

	public static class SteamFriends
	{
		internal const string LocalName = "Player";

		static readonly Dictionary<ulong, string> names = new Dictionary<ulong, string>();
		static readonly HashSet<ulong> known = new HashSet<ulong>();

		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			ulong id = steamIDFriend.m_SteamID;
			if (id == SteamUser.LocalId)
			{
				return LocalName;
			}
			string name;
			return known.Contains(id) && names.TryGetValue(id, out name) ? name : "[unknown]";
		}

		// True when the name is not known yet: a PersonaStateChange_t follows on the next RunCallbacks.
		public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly)
		{
			ulong id = steamIDUser.m_SteamID;
			if (id == SteamUser.LocalId || known.Contains(id))
			{
				return false;
			}
			PersonaStateChange_t change = new PersonaStateChange_t();
			change.m_ulSteamID = id;
			SteamAPI.Post(change, () => known.Add(id));
			return true;
		}

		public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
		{
			Debug.Log("Steam stand-in: no overlay; store page of app " + nAppID.m_AppId + " not shown.");
		}

		internal static void SetName(ulong id, string name)
		{
			names[id] = name;
		}

		internal static void Reset()
		{
			names.Clear();
			known.Clear();
		}
	}
}
