// Stand-in for the Steamworks.NET handle and id types (CSteamID, AppId_t, SteamAPICall_t, leaderboard handles) and enums.
using System;

namespace Steamworks
{
	public enum EUniverse { k_EUniverseInvalid = 0, k_EUniversePublic = 1, k_EUniverseBeta = 2, k_EUniverseInternal = 3, k_EUniverseDev = 4, k_EUniverseMax }

	public enum EAccountType
	{
		k_EAccountTypeInvalid = 0, k_EAccountTypeIndividual = 1, k_EAccountTypeMultiseat = 2, k_EAccountTypeGameServer = 3,
		k_EAccountTypeAnonGameServer = 4, k_EAccountTypePending = 5, k_EAccountTypeContentServer = 6, k_EAccountTypeClan = 7,
		k_EAccountTypeChat = 8, k_EAccountTypeConsoleUser = 9, k_EAccountTypeAnonUser = 10, k_EAccountTypeMax
	}

	[Flags]
	public enum EChatSteamIDInstanceFlags
	{
		k_EChatAccountInstanceMask = 0x00000FFF,
		k_EChatInstanceFlagClan = (0x000FFFFF + 1) >> 1,
		k_EChatInstanceFlagLobby = (0x000FFFFF + 1) >> 2,
		k_EChatInstanceFlagMMSLobby = (0x000FFFFF + 1) >> 3,
	}

	public enum EResult
	{
		k_EResultOK = 1, k_EResultFail = 2, k_EResultNoConnection = 3, k_EResultInvalidPassword = 5, k_EResultLoggedInElsewhere = 6,
		k_EResultInvalidProtocolVer = 7, k_EResultInvalidParam = 8, k_EResultFileNotFound = 9, k_EResultBusy = 10,
		k_EResultInvalidState = 11, k_EResultInvalidName = 12, k_EResultAccessDenied = 15, k_EResultTimeout = 16,
		k_EResultServiceUnavailable = 20, k_EResultNotLoggedOn = 21, k_EResultLimitExceeded = 25, k_EResultNoMatch = 42,
	}

	public enum EP2PSend { k_EP2PSendUnreliable = 0, k_EP2PSendUnreliableNoDelay = 1, k_EP2PSendReliable = 2, k_EP2PSendReliableWithBuffering = 3 }

	public enum EP2PSessionError
	{
		k_EP2PSessionErrorNone = 0, k_EP2PSessionErrorNotRunningApp = 1, k_EP2PSessionErrorNoRightsToApp = 2,
		k_EP2PSessionErrorDestinationNotLoggedIn = 3, k_EP2PSessionErrorTimeout = 4, k_EP2PSessionErrorMax = 5
	}

	public enum ELeaderboardSortMethod { k_ELeaderboardSortMethodNone = 0, k_ELeaderboardSortMethodAscending = 1, k_ELeaderboardSortMethodDescending = 2 }

	public enum ELeaderboardDisplayType { k_ELeaderboardDisplayTypeNone = 0, k_ELeaderboardDisplayTypeNumeric = 1, k_ELeaderboardDisplayTypeTimeSeconds = 2, k_ELeaderboardDisplayTypeTimeMilliSeconds = 3 }

	public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodNone = 0, k_ELeaderboardUploadScoreMethodKeepBest = 1, k_ELeaderboardUploadScoreMethodForceUpdate = 2 }

	public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0, k_ELeaderboardDataRequestGlobalAroundUser = 1, k_ELeaderboardDataRequestFriends = 2, k_ELeaderboardDataRequestUsers = 3 }

	[Flags]
	public enum EPersonaChange
	{
		k_EPersonaChangeName = 0x0001, k_EPersonaChangeStatus = 0x0002, k_EPersonaChangeComeOnline = 0x0004, k_EPersonaChangeGoneOffline = 0x0008,
		k_EPersonaChangeGamePlayed = 0x0010, k_EPersonaChangeGameServer = 0x0020, k_EPersonaChangeAvatar = 0x0040,
	}

	[Flags]
	public enum EFriendFlags { k_EFriendFlagNone = 0x00, k_EFriendFlagBlocked = 0x01, k_EFriendFlagImmediate = 0x04, k_EFriendFlagAll = 0xFFFF }

	public enum ELobbyType { k_ELobbyTypePrivate = 0, k_ELobbyTypeFriendsOnly = 1, k_ELobbyTypePublic = 2, k_ELobbyTypeInvisible = 3 }

	public enum ELobbyComparison
	{
		k_ELobbyComparisonEqualToOrLessThan = -2, k_ELobbyComparisonLessThan = -1, k_ELobbyComparisonEqual = 0,
		k_ELobbyComparisonGreaterThan = 1, k_ELobbyComparisonEqualToOrGreaterThan = 2, k_ELobbyComparisonNotEqual = 3
	}

	public enum ELobbyDistanceFilter { k_ELobbyDistanceFilterClose = 0, k_ELobbyDistanceFilterDefault = 1, k_ELobbyDistanceFilterFar = 2, k_ELobbyDistanceFilterWorldwide = 3 }

	public enum EChatRoomEnterResponse
	{
		k_EChatRoomEnterResponseSuccess = 1, k_EChatRoomEnterResponseDoesntExist = 2, k_EChatRoomEnterResponseNotAllowed = 3,
		k_EChatRoomEnterResponseFull = 4, k_EChatRoomEnterResponseError = 5, k_EChatRoomEnterResponseBanned = 6,
	}

	[Flags]
	public enum EChatMemberStateChange
	{
		k_EChatMemberStateChangeEntered = 0x0001, k_EChatMemberStateChangeLeft = 0x0002, k_EChatMemberStateChangeDisconnected = 0x0004,
		k_EChatMemberStateChangeKicked = 0x0008, k_EChatMemberStateChangeBanned = 0x0010,
	}

	public enum EChatEntryType { k_EChatEntryTypeInvalid = 0, k_EChatEntryTypeChatMsg = 1 }

	public struct AccountID_t : IEquatable<AccountID_t>
	{
		public uint m_AccountID;
		public AccountID_t(uint value) { m_AccountID = value; }
		public override string ToString() { return m_AccountID.ToString(); }
		public override bool Equals(object other) { return other is AccountID_t && this == (AccountID_t)other; }
		public override int GetHashCode() { return m_AccountID.GetHashCode(); }
		public bool Equals(AccountID_t other) { return m_AccountID == other.m_AccountID; }
		public static bool operator ==(AccountID_t x, AccountID_t y) { return x.m_AccountID == y.m_AccountID; }
		public static bool operator !=(AccountID_t x, AccountID_t y) { return !(x == y); }
		public static explicit operator AccountID_t(uint value) { return new AccountID_t(value); }
		public static explicit operator uint(AccountID_t that) { return that.m_AccountID; }
	}

	/// <summary>A Steam id: universe (8 bits) | account type (4 bits) | instance (20 bits) | account id (32 bits).</summary>
	[Serializable]
	public struct CSteamID : IEquatable<CSteamID>, IComparable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();

		public ulong m_SteamID;

		public CSteamID(ulong ulSteamID) { m_SteamID = ulSteamID; }

		public CSteamID(AccountID_t unAccountID, EUniverse eUniverse, EAccountType eAccountType)
			: this(unAccountID, eAccountType == EAccountType.k_EAccountTypeClan || eAccountType == EAccountType.k_EAccountTypeGameServer ? 0u : 1u, eUniverse, eAccountType)
		{
		}

		public CSteamID(AccountID_t unAccountID, uint unAccountInstance, EUniverse eUniverse, EAccountType eAccountType)
		{
			m_SteamID = 0;
			Set(unAccountID, unAccountInstance, eUniverse, eAccountType);
		}

		private void Set(AccountID_t unAccountID, uint unInstance, EUniverse eUniverse, EAccountType eAccountType)
		{
			m_SteamID = ((ulong)unAccountID.m_AccountID & 0xFFFFFFFFul)
				| (((ulong)unInstance & 0xFFFFFul) << 32)
				| (((ulong)eAccountType & 0xFul) << 52)
				| (((ulong)eUniverse & 0xFFul) << 56);
		}

		public AccountID_t GetAccountID() { return new AccountID_t((uint)(m_SteamID & 0xFFFFFFFFul)); }
		public uint GetUnAccountInstance() { return (uint)((m_SteamID >> 32) & 0xFFFFFul); }
		public EAccountType GetEAccountType() { return (EAccountType)((m_SteamID >> 52) & 0xFul); }
		public EUniverse GetEUniverse() { return (EUniverse)((m_SteamID >> 56) & 0xFFul); }

		public bool IsValid()
		{
			EAccountType type = GetEAccountType();
			if (type <= EAccountType.k_EAccountTypeInvalid || type >= EAccountType.k_EAccountTypeMax) return false;
			EUniverse universe = GetEUniverse();
			if (universe <= EUniverse.k_EUniverseInvalid || universe >= EUniverse.k_EUniverseMax) return false;
			if (type == EAccountType.k_EAccountTypeIndividual && (GetAccountID().m_AccountID == 0 || GetUnAccountInstance() > 4)) return false;
			if (type == EAccountType.k_EAccountTypeClan && (GetAccountID().m_AccountID == 0 || GetUnAccountInstance() != 0)) return false;
			if (type == EAccountType.k_EAccountTypeGameServer && GetAccountID().m_AccountID == 0) return false;
			return true;
		}

		public bool IsLobby()
		{
			return GetEAccountType() == EAccountType.k_EAccountTypeChat
				&& (GetUnAccountInstance() & (uint)EChatSteamIDInstanceFlags.k_EChatInstanceFlagLobby) != 0;
		}

		public override string ToString() { return m_SteamID.ToString(); }
		public override bool Equals(object other) { return other is CSteamID && this == (CSteamID)other; }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public int CompareTo(CSteamID other) { return m_SteamID.CompareTo(other.m_SteamID); }
		public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
		public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
		public static explicit operator CSteamID(ulong value) { return new CSteamID(value); }
		public static explicit operator ulong(CSteamID that) { return that.m_SteamID; }
	}

	public struct AppId_t : IEquatable<AppId_t>, IComparable<AppId_t>
	{
		public static readonly AppId_t Invalid = new AppId_t(0);
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
		public override string ToString() { return m_AppId.ToString(); }
		public override bool Equals(object other) { return other is AppId_t && this == (AppId_t)other; }
		public override int GetHashCode() { return m_AppId.GetHashCode(); }
		public bool Equals(AppId_t other) { return m_AppId == other.m_AppId; }
		public int CompareTo(AppId_t other) { return m_AppId.CompareTo(other.m_AppId); }
		public static bool operator ==(AppId_t x, AppId_t y) { return x.m_AppId == y.m_AppId; }
		public static bool operator !=(AppId_t x, AppId_t y) { return !(x == y); }
		public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
		public static explicit operator uint(AppId_t that) { return that.m_AppId; }
	}

	public struct SteamAPICall_t : IEquatable<SteamAPICall_t>
	{
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0x0ul);
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
		public override string ToString() { return m_SteamAPICall.ToString(); }
		public override bool Equals(object other) { return other is SteamAPICall_t && this == (SteamAPICall_t)other; }
		public override int GetHashCode() { return m_SteamAPICall.GetHashCode(); }
		public bool Equals(SteamAPICall_t other) { return m_SteamAPICall == other.m_SteamAPICall; }
		public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y) { return x.m_SteamAPICall == y.m_SteamAPICall; }
		public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y) { return !(x == y); }
		public static explicit operator SteamAPICall_t(ulong value) { return new SteamAPICall_t(value); }
		public static explicit operator ulong(SteamAPICall_t that) { return that.m_SteamAPICall; }
	}

	public struct SteamLeaderboard_t : IEquatable<SteamLeaderboard_t>
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
		public override string ToString() { return m_SteamLeaderboard.ToString(); }
		public override bool Equals(object other) { return other is SteamLeaderboard_t && this == (SteamLeaderboard_t)other; }
		public override int GetHashCode() { return m_SteamLeaderboard.GetHashCode(); }
		public bool Equals(SteamLeaderboard_t other) { return m_SteamLeaderboard == other.m_SteamLeaderboard; }
		public static bool operator ==(SteamLeaderboard_t x, SteamLeaderboard_t y) { return x.m_SteamLeaderboard == y.m_SteamLeaderboard; }
		public static bool operator !=(SteamLeaderboard_t x, SteamLeaderboard_t y) { return !(x == y); }
		public static explicit operator SteamLeaderboard_t(ulong value) { return new SteamLeaderboard_t(value); }
		public static explicit operator ulong(SteamLeaderboard_t that) { return that.m_SteamLeaderboard; }
	}

	public struct SteamLeaderboardEntries_t : IEquatable<SteamLeaderboardEntries_t>
	{
		public ulong m_SteamLeaderboardEntries;
		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
		public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
		public override bool Equals(object other) { return other is SteamLeaderboardEntries_t && this == (SteamLeaderboardEntries_t)other; }
		public override int GetHashCode() { return m_SteamLeaderboardEntries.GetHashCode(); }
		public bool Equals(SteamLeaderboardEntries_t other) { return m_SteamLeaderboardEntries == other.m_SteamLeaderboardEntries; }
		public static bool operator ==(SteamLeaderboardEntries_t x, SteamLeaderboardEntries_t y) { return x.m_SteamLeaderboardEntries == y.m_SteamLeaderboardEntries; }
		public static bool operator !=(SteamLeaderboardEntries_t x, SteamLeaderboardEntries_t y) { return !(x == y); }
		public static explicit operator SteamLeaderboardEntries_t(ulong value) { return new SteamLeaderboardEntries_t(value); }
		public static explicit operator ulong(SteamLeaderboardEntries_t that) { return that.m_SteamLeaderboardEntries; }
	}

	public struct UGCHandle_t : IEquatable<UGCHandle_t>
	{
		public static readonly UGCHandle_t Invalid = new UGCHandle_t(0xffffffffffffffff);
		public ulong m_UGCHandle;
		public UGCHandle_t(ulong value) { m_UGCHandle = value; }
		public override string ToString() { return m_UGCHandle.ToString(); }
		public override bool Equals(object other) { return other is UGCHandle_t && this == (UGCHandle_t)other; }
		public override int GetHashCode() { return m_UGCHandle.GetHashCode(); }
		public bool Equals(UGCHandle_t other) { return m_UGCHandle == other.m_UGCHandle; }
		public static bool operator ==(UGCHandle_t x, UGCHandle_t y) { return x.m_UGCHandle == y.m_UGCHandle; }
		public static bool operator !=(UGCHandle_t x, UGCHandle_t y) { return !(x == y); }
	}
}
