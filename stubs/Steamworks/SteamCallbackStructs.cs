// Stand-in for the Steamworks.NET callback and call-result structs (…_t) that the game and the stand-ins raise.
namespace Steamworks
{
	// Friends / overlay
	public struct GameOverlayActivated_t { public byte m_bActive; }
	public struct PersonaStateChange_t { public ulong m_ulSteamID; public EPersonaChange m_nChangeFlags; }
	public struct GameLobbyJoinRequested_t { public CSteamID m_steamIDLobby; public CSteamID m_steamIDFriend; }

	// User
	public struct SteamServersConnected_t { }
	public struct SteamServerConnectFailure_t { public EResult m_eResult; public bool m_bStillRetrying; }

	// Networking (P2P)
	public struct P2PSessionRequest_t { public CSteamID m_steamIDRemote; }
	public struct P2PSessionConnectFail_t { public CSteamID m_steamIDRemote; public byte m_eP2PSessionError; }

	// User stats / achievements
	public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; public CSteamID m_steamIDUser; }
	public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
	}

	// Leaderboards
	public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}
	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}
	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
		public int m_cDetails;
		public UGCHandle_t m_hUGC;
	}

	// Matchmaking (lobbies)
	public struct LobbyCreated_t { public EResult m_eResult; public ulong m_ulSteamIDLobby; }
	public struct LobbyEnter_t { public ulong m_ulSteamIDLobby; public uint m_rgfChatPermissions; public bool m_bLocked; public uint m_EChatRoomEnterResponse; }
	public struct LobbyMatchList_t { public uint m_nLobbiesMatching; }
	public struct LobbyDataUpdate_t { public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDMember; public byte m_bSuccess; }
	public struct LobbyChatUpdate_t { public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDUserChanged; public ulong m_ulSteamIDMakingChange; public uint m_rgfChatMemberStateChange; }
	public struct LobbyChatMsg_t { public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDUser; public byte m_eChatEntryType; public uint m_iChatID; }
	public struct LobbyInvite_t { public ulong m_ulSteamIDUser; public ulong m_ulSteamIDLobby; public ulong m_ulGameID; }
	public struct LobbyGameCreated_t { public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDGameServer; public uint m_unIP; public ushort m_usPort; }
}
