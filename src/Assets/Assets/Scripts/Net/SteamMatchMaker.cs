using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Steamworks;

/// <summary>
/// Match making over Steam lobbies, with the game's UNET traffic carried over Steam P2P by
/// SteamNetworkTransportTunnel.
/// - The host creates a lobby (its data: environment, game name, world, type, ELO score) and a local UNET server;
///   for every member that joins it opens a tunnel that connects to that server.
/// - A joining game searches the public lobbies (same environment, wanted world and type, free slots, ELO score
///   within the search range, nearest ELO first), joins one, opens a tunnel to the lobby's host and connects its
///   NetworkClient to the tunnel's local port.
/// - Invites: a friends-only lobby, Steam's invite dialog or invites to given Steam ids; an invited game joins
///   the lobby SteamInviteManager was told about (+connect_lobby or a join request).
/// The tunnels are pumped every frame from Update (NetManager calls it).
/// </summary>
public class SteamMatchMaker : AbstractMatchMaker, IUpdatable {
  private const int _MAX_MEMBERS = 4;
  private const int _MAX_SEARCH_RESULTS = 20;
  private const string _LOOPBACK_ADDRESS = "127.0.0.1";

  private const string _KEY_ENVIRONMENT = "environment";
  private const string _KEY_NAME = "name";
  private const string _KEY_WORLD = "world";
  private const string _KEY_TYPE = "type";
  private const string _KEY_ELO_SCORE = "elo";
  private const string _ANY = "ANY";

  private const string _DOESNT_EXIST = "DOESNT_EXIST";

  private CSteamID _lobbyId = CSteamID.Nil;
  private CSteamID _hostId = CSteamID.Nil;
  private bool _isHost;

  private bool _searching;
  private bool _creating;
  private bool _joining;
  private bool _joiningInvite;
  private List<CSteamID> _lobbyCandidates = new List<CSteamID>();

  // the lobby being created
  private string _createName;
  private string _createWorld;
  private string _createType;
  private int _createEloScore;

  private CallResult<LobbyMatchList_t> _lobbyMatchListResult;
  private CallResult<LobbyCreated_t> _lobbyCreatedResult;
  private CallResult<LobbyEnter_t> _lobbyEnterResult;
  private Callback<LobbyChatUpdate_t> _lobbyChatUpdateCallback;
  private Callback<P2PSessionRequest_t> _sessionRequestCallback;

  public SteamMatchMaker() {
    _lobbyMatchListResult = CallResult<LobbyMatchList_t>.Create (_HandleLobbyMatchList);
    _lobbyCreatedResult = CallResult<LobbyCreated_t>.Create (_HandleLobbyCreated);
    _lobbyEnterResult = CallResult<LobbyEnter_t>.Create (_HandleLobbyEntered);
    _lobbyChatUpdateCallback = Callback<LobbyChatUpdate_t>.Create (_HandleLobbyChatUpdate);
    _sessionRequestCallback = Callback<P2PSessionRequest_t>.Create (_HandleSessionRequest);
  }

  public CSteamID lobbyId {
    get { return _lobbyId; }
  }

  #region AbstractMatchMaker

  public override void Cleanup() {
    Disconnect ();

    _lobbyMatchListResult.Cancel ();
    _lobbyCreatedResult.Cancel ();
    _lobbyEnterResult.Cancel ();
    _lobbyChatUpdateCallback.Unregister ();
    _sessionRequestCallback.Unregister ();
  }

  public void Update() {
    SteamNetworkTransportTunnel.Update ();
  }

  public override void FindMatch(bool regional = true, int targetMatchSpace = 1, string selectedWorld = null, string selectedType = null, int eloScore = 0, int eloSearchRange = 0) {
    if (_searching || _creating || _joining) {
      return;
    }

    if (!SteamManager.Initialized) {
      _OnError ();
      return;
    }

    SteamMatchmaking.AddRequestLobbyListStringFilter (_KEY_ENVIRONMENT, Settings.game.networkEnvironment, ELobbyComparison.k_ELobbyComparisonEqual);
    if (!string.IsNullOrEmpty (selectedWorld) && selectedWorld != _ANY) {
      SteamMatchmaking.AddRequestLobbyListStringFilter (_KEY_WORLD, selectedWorld, ELobbyComparison.k_ELobbyComparisonEqual);
    }
    if (!string.IsNullOrEmpty (selectedType) && selectedType != _ANY) {
      SteamMatchmaking.AddRequestLobbyListStringFilter (_KEY_TYPE, selectedType, ELobbyComparison.k_ELobbyComparisonEqual);
    }
    if (eloSearchRange > 0) {
      SteamMatchmaking.AddRequestLobbyListNumericalFilter (_KEY_ELO_SCORE, eloScore - eloSearchRange, ELobbyComparison.k_ELobbyComparisonEqualToOrGreaterThan);
      SteamMatchmaking.AddRequestLobbyListNumericalFilter (_KEY_ELO_SCORE, eloScore + eloSearchRange, ELobbyComparison.k_ELobbyComparisonEqualToOrLessThan);
    }
    SteamMatchmaking.AddRequestLobbyListNearValueFilter (_KEY_ELO_SCORE, eloScore);
    SteamMatchmaking.AddRequestLobbyListFilterSlotsAvailable (Mathf.Max (1, targetMatchSpace));
    SteamMatchmaking.AddRequestLobbyListDistanceFilter (regional ? ELobbyDistanceFilter.k_ELobbyDistanceFilterDefault : ELobbyDistanceFilter.k_ELobbyDistanceFilterWorldwide);
    SteamMatchmaking.AddRequestLobbyListResultCountFilter (_MAX_SEARCH_RESULTS);

    Debug.Log ("SteamMatchMaker: searching lobbies for world " + (selectedWorld ?? _ANY) + ", type " + (selectedType ?? _ANY) + ", ELO " + eloScore + (eloSearchRange > 0 ? " +/- " + eloSearchRange : " (any)"));

    _searching = true;
    _lobbyMatchListResult.Set (SteamMatchmaking.RequestLobbyList ());
  }

  public override void CreateMatch(string gameName, string world, string type, int eloScore, bool privateMatch) {
    if (_creating) {
      return;
    }

    if (!SteamManager.Initialized) {
      _OnError ();
      return;
    }

    _LeaveLobby ();

    _searching = false;
    _creating = true;
    _createName = gameName;
    _createWorld = world;
    _createType = type;
    _createEloScore = eloScore;

    ELobbyType lobbyType = privateMatch ? ELobbyType.k_ELobbyTypeFriendsOnly : ELobbyType.k_ELobbyTypePublic;
    _lobbyCreatedResult.Set (SteamMatchmaking.CreateLobby (lobbyType, _MAX_MEMBERS));
  }

  public override void Disconnect() {
    _searching = false;
    _creating = false;
    _joining = false;
    _joiningInvite = false;
    _lobbyCandidates.Clear ();
    _lobbyMatchListResult.Cancel ();

    _LeaveLobby ();
  }

  public override void Invite() {
    if (_lobbyId.IsValid ()) {
      Debug.Log ("SteamMatchMaker: inviting friends to lobby " + _lobbyId);
      SteamFriends.ActivateGameOverlayInviteDialog (_lobbyId);
    }
  }

  public override void InviteIds(string[] inviteIds, string message) {
    if (!_lobbyId.IsValid () || inviteIds == null) {
      return;
    }

    foreach (string inviteId in inviteIds) {
      ulong steamId;
      if (ulong.TryParse (inviteId, NumberStyles.Integer, CultureInfo.InvariantCulture, out steamId)) {
        SteamMatchmaking.InviteUserToLobby (_lobbyId, new CSteamID (steamId));
      }
    }
  }

  public override void JoinInvitedSession() {
    CSteamID invitedLobbyId = MonoBehaviourSingleton<SteamInviteManager>.exists ? SteamInviteManager.instance.currentLobbyId : CSteamID.Nil;
    if (!invitedLobbyId.IsValid () || !invitedLobbyId.IsLobby ()) {
      _OnJoinFailed (_DOESNT_EXIST);
      return;
    }

    _LeaveLobby ();
    _searching = false;
    _joiningInvite = true;
    _JoinLobby (invitedLobbyId);
  }

  public override void StartHostMigration() {
    if (!_lobbyId.IsValid ()) {
      base.StartHostMigration ();
      return;
    }

    // the new host is the first member of the lobby other than the old host (Steam hands the lobby to it too)
    CSteamID newHostId = CSteamID.Nil;
    int memberCount = SteamMatchmaking.GetNumLobbyMembers (_lobbyId);
    for (int i = 0; i < memberCount; i++) {
      CSteamID member = SteamMatchmaking.GetLobbyMemberByIndex (_lobbyId, i);
      if (member != _hostId) {
        newHostId = member;
        break;
      }
    }

    _CloseTunnels ();

    if (!newHostId.IsValid ()) {
      _OnDisconnect ();
      return;
    }

    _hostId = newHostId;
    if (newHostId == SteamUser.GetSteamID ()) {
      Debug.Log ("SteamMatchMaker: taking over as host of lobby " + _lobbyId);
      _isHost = true;
      _netConnectionManager.StartMigratedHost ();
      SteamMatchmaking.SetLobbyJoinable (_lobbyId, _openToNewPlayers);
      _OpenHostTunnels ();
    } else {
      Debug.Log ("SteamMatchMaker: reconnecting to the new host " + newHostId);
      _isHost = false;
      _OpenTunnel (newHostId, false);
      _netConnectionManager.ConnectMigrated (_LOOPBACK_ADDRESS, SteamNetworkTransportTunnel.port);
    }
  }

  protected override void _SetOpenToNewPlayers(bool openToNewPlayers) {
    base._SetOpenToNewPlayers (openToNewPlayers);

    if (_isHost && _lobbyId.IsValid ()) {
      SteamMatchmaking.SetLobbyJoinable (_lobbyId, openToNewPlayers);
    }
  }

  protected override bool _GetConnectionAvailable() {
    return SteamManager.Initialized && SteamUser.BLoggedOn ();
  }

  #endregion

  #region private

  private void _JoinLobby(CSteamID lobby) {
    Debug.Log ("SteamMatchMaker: joining lobby " + lobby);
    _joining = true;
    _lobbyEnterResult.Set (SteamMatchmaking.JoinLobby (lobby));
  }

  private void _JoinNextCandidate() {
    while (_lobbyCandidates.Count > 0) {
      CSteamID candidate = _lobbyCandidates [0];
      _lobbyCandidates.RemoveAt (0);

      if (SteamMatchmaking.GetLobbyOwner (candidate) != SteamUser.GetSteamID ()) {
        _JoinLobby (candidate);
        return;
      }
    }

    _searching = false;
    _OnNoMatchFound ();
  }

  private void _LeaveLobby() {
    _CloseTunnels ();

    if (_lobbyId.IsValid ()) {
      Debug.Log ("SteamMatchMaker: leaving lobby " + _lobbyId);
      SteamMatchmaking.LeaveLobby (_lobbyId);
    }

    _lobbyId = CSteamID.Nil;
    _hostId = CSteamID.Nil;
    _isHost = false;
  }

  private void _OpenTunnel(CSteamID steamId, bool toServer) {
    if (SteamNetworkTransportTunnel.allTunnels.ContainsKey (steamId)) {
      return;
    }

    SteamNetworkTransportTunnel tunnel = new SteamNetworkTransportTunnel (steamId, toServer, _netConnectionManager.hostTopology, _netConnectionManager.serverPort);
    tunnel.error += _HandleTunnelError;
  }

  // The host: a tunnel to its server for every other member of the lobby.
  private void _OpenHostTunnels() {
    CSteamID me = SteamUser.GetSteamID ();
    int memberCount = SteamMatchmaking.GetNumLobbyMembers (_lobbyId);
    for (int i = 0; i < memberCount; i++) {
      CSteamID member = SteamMatchmaking.GetLobbyMemberByIndex (_lobbyId, i);
      if (member.IsValid () && member != me) {
        _OpenTunnel (member, true);
      }
    }
  }

  private void _CloseTunnels() {
    if (SteamNetworkTransportTunnel.allTunnels.Count > 0) {
      foreach (SteamNetworkTransportTunnel tunnel in SteamNetworkTransportTunnel.allTunnels.Values) {
        tunnel.error -= _HandleTunnelError;
      }
      SteamNetworkTransportTunnel.CleanupTunnels ();
      // drop the closed tunnels now, so new ones for the same ids can be made right away
      SteamNetworkTransportTunnel.Update ();
    }
  }

  private void _CloseTunnel(CSteamID steamId) {
    SteamNetworkTransportTunnel tunnel;
    if (SteamNetworkTransportTunnel.allTunnels.TryGetValue (steamId, out tunnel)) {
      tunnel.error -= _HandleTunnelError;
      tunnel.Cleanup ();
    }
  }

  private bool _IsLobbyMember(CSteamID steamId) {
    int memberCount = SteamMatchmaking.GetNumLobbyMembers (_lobbyId);
    for (int i = 0; i < memberCount; i++) {
      if (SteamMatchmaking.GetLobbyMemberByIndex (_lobbyId, i) == steamId) {
        return true;
      }
    }
    return false;
  }

  private static string _JoinErrorCode(EChatRoomEnterResponse response) {
    switch (response) {
      case EChatRoomEnterResponse.k_EChatRoomEnterResponseFull:
        return ROOM_FULL;
      case EChatRoomEnterResponse.k_EChatRoomEnterResponseNotAllowed:
        return GAME_STARTED;
      case EChatRoomEnterResponse.k_EChatRoomEnterResponseBanned:
        return INVALID_USER;
      case EChatRoomEnterResponse.k_EChatRoomEnterResponseError:
        return NET_ERROR;
      default:
        return _DOESNT_EXIST;
    }
  }

  #endregion

  #region handlers

  private void _HandleLobbyMatchList(LobbyMatchList_t result, bool ioFailure) {
    if (!_searching) {
      return;
    }

    if (ioFailure) {
      _searching = false;
      Debug.LogError ("SteamMatchMaker: listing lobbies failed");
      _OnError ();
      return;
    }

    _lobbyCandidates.Clear ();
    for (int i = 0; i < result.m_nLobbiesMatching; i++) {
      CSteamID lobby = SteamMatchmaking.GetLobbyByIndex (i);
      if (lobby.IsValid ()) {
        _lobbyCandidates.Add (lobby);
      }
    }

    Debug.Log ("SteamMatchMaker: " + _lobbyCandidates.Count + " lobbies found");
    _JoinNextCandidate ();
  }

  private void _HandleLobbyCreated(LobbyCreated_t result, bool ioFailure) {
    if (!_creating) {
      // given up meanwhile (disconnected): don't stay in a lobby nobody hosts
      if (!ioFailure && result.m_eResult == EResult.k_EResultOK) {
        SteamMatchmaking.LeaveLobby (new CSteamID (result.m_ulSteamIDLobby));
      }
      return;
    }

    _creating = false;

    if (ioFailure || result.m_eResult != EResult.k_EResultOK) {
      Debug.LogWarning ("SteamMatchMaker: creating a lobby failed: " + result.m_eResult);
      _OnDisconnect ();
      return;
    }

    _lobbyId = new CSteamID (result.m_ulSteamIDLobby);
    _hostId = SteamUser.GetSteamID ();
    _isHost = true;
    eloScore = _createEloScore;

    SteamMatchmaking.SetLobbyData (_lobbyId, _KEY_ENVIRONMENT, Settings.game.networkEnvironment);
    SteamMatchmaking.SetLobbyData (_lobbyId, _KEY_NAME, _createName ?? string.Empty);
    SteamMatchmaking.SetLobbyData (_lobbyId, _KEY_WORLD, _createWorld ?? string.Empty);
    SteamMatchmaking.SetLobbyData (_lobbyId, _KEY_TYPE, _createType ?? string.Empty);
    SteamMatchmaking.SetLobbyData (_lobbyId, _KEY_ELO_SCORE, _createEloScore.ToString (CultureInfo.InvariantCulture));
    SteamMatchmaking.SetLobbyJoinable (_lobbyId, _openToNewPlayers);

    Debug.Log ("SteamMatchMaker: created lobby " + _lobbyId + " (" + _createWorld + " " + _createType + ", ELO " + _createEloScore + ")");

    _netConnectionManager.StartHost ();

    _OnCreate ();
  }

  private void _HandleLobbyEntered(LobbyEnter_t result, bool ioFailure) {
    CSteamID lobby = new CSteamID (result.m_ulSteamIDLobby);
    EChatRoomEnterResponse response = ioFailure ? EChatRoomEnterResponse.k_EChatRoomEnterResponseError : (EChatRoomEnterResponse)result.m_EChatRoomEnterResponse;

    if (!_joining) {
      // given up meanwhile (disconnected)
      if (response == EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess) {
        SteamMatchmaking.LeaveLobby (lobby);
      }
      return;
    }

    _joining = false;
    bool invited = _joiningInvite;
    _joiningInvite = false;

    if (response != EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess) {
      Debug.Log ("SteamMatchMaker: could not join lobby " + lobby + ": " + response);
      if (invited) {
        _OnJoinFailed (_JoinErrorCode (response));
      } else {
        _JoinNextCandidate ();
      }
      return;
    }

    _searching = false;
    _lobbyCandidates.Clear ();

    _lobbyId = lobby;
    _hostId = SteamMatchmaking.GetLobbyOwner (lobby);
    _isHost = false;

    int lobbyEloScore;
    eloScore = int.TryParse (SteamMatchmaking.GetLobbyData (lobby, _KEY_ELO_SCORE), NumberStyles.Integer, CultureInfo.InvariantCulture, out lobbyEloScore) ? lobbyEloScore : 0;

    Debug.Log ("SteamMatchMaker: joined lobby " + lobby + " hosted by " + _hostId);

    // our UNET client talks to the host's server through the tunnel's local port
    _OpenTunnel (_hostId, false);
    _netConnectionManager.Connect (_LOOPBACK_ADDRESS, SteamNetworkTransportTunnel.port);

    _OnJoin ();
  }

  private void _HandleLobbyChatUpdate(LobbyChatUpdate_t update) {
    if (!_lobbyId.IsValid () || update.m_ulSteamIDLobby != _lobbyId.m_SteamID) {
      return;
    }

    CSteamID member = new CSteamID (update.m_ulSteamIDUserChanged);
    if (member == SteamUser.GetSteamID ()) {
      return;
    }

    EChatMemberStateChange change = (EChatMemberStateChange)update.m_rgfChatMemberStateChange;
    if ((change & EChatMemberStateChange.k_EChatMemberStateChangeEntered) != 0) {
      if (_isHost) {
        _OpenTunnel (member, true);
      }
    } else {
      // left, disconnected, kicked or banned
      if (_isHost || member == _hostId) {
        Debug.Log ("SteamMatchMaker: " + member + " left lobby " + _lobbyId);
        _CloseTunnel (member);
      }
    }
  }

  // The host accepts the P2P traffic of the lobby's members (a member's first packets may come before the lobby
  // tells about it joining).
  private void _HandleSessionRequest(P2PSessionRequest_t request) {
    if (!_isHost || !_lobbyId.IsValid ()) {
      return;
    }

    CSteamID remote = request.m_steamIDRemote;
    if (!_IsLobbyMember (remote) && !_openToNewPlayers) {
      return;
    }

    _OpenTunnel (remote, true);
    SteamNetworking.AcceptP2PSessionWithUser (remote);
  }

  private void _HandleTunnelError(SteamNetworkTransportTunnel tunnel) {
    tunnel.error -= _HandleTunnelError;
    Debug.LogWarning ("SteamMatchMaker: a P2P tunnel failed");
  }

  #endregion
}
