// Stand-in for Steamworks.NET SteamFriends (persona names, avatars, overlay calls that only log; no friends).
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>
	/// The local user has no friends. Names of other users are known when they run on this machine (the loopback
	/// user registry) or appear on a leaderboard. The overlay is never active: the ActivateGameOverlay* calls log
	/// what would have been shown and raise no GameOverlayActivated_t.
	/// </summary>
	public static class SteamFriends
	{
		private const string UNKNOWN_NAME = "[unknown]";

		private static readonly Dictionary<ulong, string> _knownNames = new Dictionary<ulong, string>();
		private static readonly HashSet<ulong> _requested = new HashSet<ulong>();

		internal static void ResetState()
		{
			_knownNames.Clear();
			_requested.Clear();
		}

		internal static void RememberName(CSteamID user, string name)
		{
			if (!string.IsNullOrEmpty(name) && user != SteamClientState.localUser) _knownNames[user.m_SteamID] = name;
		}

		private static string _FindName(CSteamID user)
		{
			if (SteamClientState.initialized && user == SteamClientState.localUser) return SteamClientState.personaName;
			string name;
			if (_knownNames.TryGetValue(user.m_SteamID, out name)) return name;
			name = SteamLoopback.LookupPersonaName(user);
			if (name != null) _knownNames[user.m_SteamID] = name;
			return name;
		}

		public static string GetPersonaName()
		{
			return SteamClientState.initialized ? SteamClientState.personaName : string.Empty;
		}

		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			return _FindName(steamIDFriend) ?? UNKNOWN_NAME;
		}

		/// <summary>
		/// False when the user's name and avatar are known already; otherwise true, and a PersonaStateChange_t for the
		/// user follows on the next SteamAPI.RunCallbacks().
		/// </summary>
		public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly)
		{
			if (_FindName(steamIDUser) != null || _requested.Contains(steamIDUser.m_SteamID))
			{
				return false;
			}
			_requested.Add(steamIDUser.m_SteamID);
			CallbackDispatcher.Post(new PersonaStateChange_t
			{
				m_ulSteamID = steamIDUser.m_SteamID,
				m_nChangeFlags = bRequireNameOnly ? EPersonaChange.k_EPersonaChangeName : EPersonaChange.k_EPersonaChangeName | EPersonaChange.k_EPersonaChangeAvatar
			});
			return true;
		}

		public static int GetMediumFriendAvatar(CSteamID steamIDFriend)
		{
			return SteamUtils.AvatarImage(steamIDFriend, 64);
		}

		public static bool HasFriend(CSteamID steamIDFriend, EFriendFlags iFriendFlags)
		{
			return false;
		}

		public static void ActivateGameOverlay(string pchDialog)
		{
			_LogOverlay("dialog '" + pchDialog + "'");
		}

		public static void ActivateGameOverlayToWebPage(string pchURL)
		{
			_LogOverlay("web page " + pchURL);
		}

		public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
		{
			_LogOverlay("invite dialog for lobby " + steamIDLobby);
		}

		private static void _LogOverlay(string what)
		{
			UnityEngine.Debug.Log("[Steam] overlay not available, not shown: " + what);
		}
	}
}
