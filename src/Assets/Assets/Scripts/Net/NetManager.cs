/*
 * Wraps Unity's legacy networking around a Steam matchmaker and re-raises connection and
 * matchmaking events to the rest of the game. The first call to Start or to a public method that
 * calls _CheckInit sets everything up: prefabs are registered, a NetConnectionManager and a
 * SteamMatchMaker are created, and this class subscribes to their events. When a connection
 * succeeds, this class keeps the client, registers its server message handlers, creates the state
 * message helper and asks for one player object per local player. New connections and AddPlayer
 * requests are rejected while the matchmaker disallows new connections. Cleanup unsubscribes from
 * both collaborators and tears them down.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using System.Collections.Generic;
using DG.Tweening;

public class NetManager : MonoBehaviourSingleton<NetManager> {
  /// <summary>
  /// Server handlers for these two ids are registered in _RegisterServerHandlers and removed in
  /// _UnregisterServerHandlers, so both methods read them from here.
  /// </summary>
  private const short TransformMsgType = 110;
  private const short ScaleMsgType = 113;

  //As soon anyone uses the NetManager, it is fully initialized and ready to be used.
  private bool _initialized;
  /// <summary>
  /// Stays null until the first connect; _HandleConnected and _HandleNetworkClientChanged replace
  /// it.
  /// </summary>
  private NetworkClient _networkClient;
  /// <summary>
  /// Created in _Init and set back to null by Cleanup.
  /// </summary>
  private NetConnectionManager _netConnectionManager;
  private AbstractMatchMaker _matchMaker;

  /// <summary>
  /// Local player count for the next connection. FindMatch, CreateMatch and JoinInvitedSession set
  /// it, and _HandleConnected reads it later, so a value of 2 requests players with controller ids
  /// 0 and 1.
  /// </summary>
  private int _localPlayerAmount;
  /// <summary>
  /// Set by matchmaker disconnect or error, and cleared only by ConsumeMatchmakerError.
  /// </summary>
  private bool _matchmakerHadErrorOrDisconnect;
  
  /// <summary>
  /// Resource name of the player prefab, looked up through ResourceManager. It is registered in
  /// _Init and instantiated for each added player in _AddPlayerObject.
  /// </summary>
  public string playerResource = "NET_PLAYER_OBJECT";
  /// <summary>
  /// Extra prefab names. Names added before init are registered in _Init, and names added after
  /// init are registered at once by RegisterResource.
  /// </summary>
  private List<string> _resources = new List<string>();

  #region events
  public event Action connect;
  public event Action disconnect;
  public event Action<NetworkConnection> clientConnect;
  public event Action<NetworkConnection> clientDisconnect;
  public event Action noMatchFound;
  public event Action error;
  public event Action<NetworkClient> networkClientChange;
  public event Action migrateAsClient;
  public event Action migrateAsHost;
  public event Action<string> joinFail;
  public event Action matchmakerDisconnect;
  public event Action matchmakerError;
  #endregion

  /// <summary>
  /// True while hosting a server, or while the client exists and reports a connection.
  /// </summary>
  public bool connected {
    get { return NetworkServer.active || (_networkClient != null && _networkClient.isConnected); }
  }
  public bool connectionAvailable {
    get { return _GetConnectionAvailable (); }
  }
  public NetworkClient networkClient {
    get { return _networkClient; }
  }
  /// <summary>
  /// Rebuilt on every connect and set to null by Disconnect and Cleanup, so callers must allow for
  /// null between sessions.
  /// </summary>
  public NetworkMessageHelper<StringMessage> stateMessageHelper {
    get;
    private set;
  }
  public string gameMode {
    get;
    private set;
  }
  /// <summary>
  /// Passed through to the matchmaker. While there is none, it reads false and writes are dropped.
  /// </summary>
  public bool openToNewPlayers {
    get { return _GetOpenToNewPlayers (); }
    set { _SetOpenToNewPlayers (value); }
  }
  /// <summary>
  /// Returns 0 while no matchmaker exists.
  /// </summary>
  public int eloScore {
    get { return _GetEloScore (); }
  }
  public bool migrated {
    get { return _netConnectionManager != null && _netConnectionManager.migrated; }
  }

  #region functions
  /// <summary>
  /// Initializing here registers the prefabs even if no other code touches the manager early.
  /// </summary>
  private void Start() {
    _CheckInit();
  }

  /// <summary>
  /// Runs once; later calls return at once because of the flag.
  /// </summary>
  private void _Init() {
    if (_initialized) {
      return;
    }

    //have to register these early
    RegisterPrefab (Singleton<ResourceManager>.instance.GetByName(playerResource));
    foreach (string resource in _resources) {
      RegisterPrefab (Singleton<ResourceManager>.instance.GetByName(resource));
    }

    // Keeps the manager, and with it the connection, alive across scene loads.
    DontDestroyOnLoad (gameObject);

    _netConnectionManager = new NetConnectionManager ();
    _netConnectionManager.connect += _HandleConnected;
    _netConnectionManager.disconnect += _HandleDisconnected;
    _netConnectionManager.clientConnect += _HandleClientConnected;
    _netConnectionManager.clientDisconnect += _HandleClientDisconnected;
    _netConnectionManager.error += _HandleError;
    _netConnectionManager.networkClientChange += _HandleNetworkClientChanged;
    _netConnectionManager.migrateAsClient += _HandleMigratedAsClient;
    _netConnectionManager.migrateAsHost += _HandleMigratedAsHost;

    _matchMaker = new SteamMatchMaker ();
    // Hands the matchmaker the same connection manager whose events this class listens to.
    _matchMaker.SetNetConnectionManager (_netConnectionManager);
    _matchMaker.noMatchFound += _HandleNoMatchFound;
    _matchMaker.disconnect += _HandleMatchMakerDisconnect;
    _matchMaker.error += _HandleMatchMakerError;
    _matchMaker.connectionError += _HandleMatchMakerConnectionError;
    _matchMaker.joinFailed += _HandleMatchMakerJoinFailed;

    // Set only after _matchMaker is assigned, because the setter does nothing while the matchmaker
    // is null.
    openToNewPlayers = true; //this is default start value

    _initialized = true;
  }

  /// <summary>
  /// Each collaborator is unsubscribed before its own Cleanup runs, so no events raised during that
  /// teardown reach this manager.
  /// </summary>
  public override void Cleanup() {
    _UnregisterServerHandlers();

    if (_netConnectionManager != null) {
      _netConnectionManager.connect -= _HandleConnected;
      _netConnectionManager.disconnect -= _HandleDisconnected;
      _netConnectionManager.clientConnect -= _HandleClientConnected;
      _netConnectionManager.clientDisconnect -= _HandleClientDisconnected;
      _netConnectionManager.error -= _HandleError;
      _netConnectionManager.networkClientChange -= _HandleNetworkClientChanged;
      _netConnectionManager.migrateAsClient -= _HandleMigratedAsClient;
      _netConnectionManager.migrateAsHost -= _HandleMigratedAsHost;
      _netConnectionManager.Cleanup ();
      _netConnectionManager = null;
    }

    if (_matchMaker != null) {
      _matchMaker.noMatchFound -= _HandleNoMatchFound;
      _matchMaker.disconnect -= _HandleMatchMakerDisconnect;
      _matchMaker.error -= _HandleMatchMakerError;
      _matchMaker.connectionError -= _HandleMatchMakerConnectionError;
      _matchMaker.joinFailed -= _HandleMatchMakerJoinFailed;
      _matchMaker.Cleanup ();
      _matchMaker = null;
    }

    if (stateMessageHelper != null) {
      stateMessageHelper.Cleanup ();
      stateMessageHelper = null;
    }
  } //Cleanup

  /// <summary>
  /// Drives the matchmaker each frame only if it implements IUpdatable.
  /// </summary>
  public void Update() {
    if (_matchMaker != null && _matchMaker is IUpdatable) {
      (_matchMaker as IUpdatable).Update ();
    }
  }

  /// <summary>
  /// The name is stored even after init, and duplicates are stored again.
  /// </summary>
  public void RegisterResource(string resourceName) {
    _resources.Add (resourceName);
    if (_initialized) {
      RegisterPrefab (Singleton<ResourceManager>.instance.GetByName(resourceName));
    }
  }

  public void RegisterPrefab(GameObject prefab) {
    ClientScene.RegisterPrefab (prefab);
  }

  /// <summary>
  /// Registers the prefab with the delegates. If the prefab has a NetworkIdentity, the delegates
  /// are also bound to its assetId.
  /// </summary>
  public void RegisterPrefab(GameObject prefab, SpawnDelegate spawnDelegate, UnSpawnDelegate unspawnDelegate) {
    ClientScene.RegisterPrefab (prefab, spawnDelegate, unspawnDelegate);
    NetworkIdentity identity = prefab.GetComponent<NetworkIdentity> ();
    if (identity != null) {
      ClientScene.RegisterSpawnHandler(identity.assetId, spawnDelegate, unspawnDelegate);
    }
  }

  /// <summary>
  /// The local player count is stored before matchmaking starts, because _HandleConnected reads it
  /// once a connection is made.
  /// </summary>
  public void FindMatch(bool regional, int localPlayerAmount, string selectedWorld = null, string selectedType = null, int eloScore = 0, int eloSearchRange = 0) {
    _CheckInit();
    _localPlayerAmount = localPlayerAmount;
    _matchMaker.FindMatch (regional, localPlayerAmount, selectedWorld, selectedType, eloScore, eloSearchRange);
  }

  public void CreateMatch(int localPlayerAmount, string gameName, string world, string type, int eloScore, bool privateMatch) {
    _CheckInit();
    _localPlayerAmount = localPlayerAmount;
    _matchMaker.CreateMatch (gameName, world, type, eloScore, privateMatch);
  }

  /// <summary>
  /// The message helper is released first, then the matchmaker, then the connection manager.
  /// </summary>
  public void Disconnect() {
    _CheckInit();
    _CleanupNetworkMessageHelpers ();

    _matchMaker.Disconnect ();
    _netConnectionManager.Disconnect ();
  }

  // send steam invite to friends
  public void Invite() {
    _CheckInit();
    _matchMaker.Invite ();
  }

  public void InviteIds(string[] inviteIds, string message) {
    _CheckInit();
    _matchMaker.InviteIds (inviteIds, message);
  }

  /// <summary>
  /// Defaults to one local player when joining from an invite.
  /// </summary>
  public void JoinInvitedSession(int localPlayerAmount = 1) {
    _CheckInit();
    _localPlayerAmount = localPlayerAmount;
    _matchMaker.JoinInvitedSession ();
  }

  /// <summary>
  /// An object counts as orphaned when no peer lists its netId among its playerIds. Of those, only
  /// objects whose NetworkObject names an originating player that NetPlayer.GetPlayerByNetId still
  /// finds are destroyed. Matches are gathered first and destroyed after the scan.
  /// </summary>
  public void CleanupOrphanedObjects() {
    List<GameObject> objsToCleanup = new List<GameObject> ();
    foreach (NetworkInstanceId netId in ClientScene.objects.Keys) {
      bool isOrphaned = true;
      foreach (PeerInfoMessage peer in _netConnectionManager.peers) {
        // Peers with no player list cannot claim any object.
        if (peer.playerIds != null) {
          foreach (PeerInfoPlayer player in peer.playerIds) {
            if (player.netId == netId) {
              isOrphaned = false;
              break;
            }
          }
          // Leaves the peer loop once some peer claims the object.
          if (!isOrphaned) {
            break;
          }
        }
      }
      if (isOrphaned) {
        NetworkIdentity id = ClientScene.objects [netId];
        if (id != null) {
          NetworkObject netObj = id.GetComponent<NetworkObject> ();
          if (netObj != null && NetPlayer.GetPlayerByNetId (netObj.originatingPlayerNetId) != null) {
            //only objects of connected players may belong to this peer.
            //let's clean up rest objects
            objsToCleanup.Add (id.gameObject);
          }
        }
      }
    }

    foreach (GameObject obj in objsToCleanup) {
      Destroy (obj);
    }
  }

  /// <summary>
  /// Removes every client-side networked object, with no filtering.
  /// </summary>
  public void CleanupObjects() {
    ClientScene.DestroyAllClientObjects ();
  }

  /// <summary>
  /// Destroys this side's host player objects before the matchmaker starts migrating.
  /// </summary>
  public void StartHostMigration() {
    _CheckInit();
    //remove all host net players
    NetPlayer[] hostNetPlayers = _netConnectionManager.GetHostNetPlayers ();
    foreach (NetPlayer netPlayer in hostNetPlayers) {
      Destroy (netPlayer.gameObject);
    }

    _matchMaker.StartHostMigration ();
  }

  /// <summary>
  /// Read and reset in one step: returns true once after a matchmaker error or disconnect, then
  /// false until another occurs.
  /// </summary>
  public bool ConsumeMatchmakerError() {
    bool err = _matchmakerHadErrorOrDisconnect;
    _matchmakerHadErrorOrDisconnect = false;
    return err;
  }

  private void _CheckInit() {
    if (!_initialized) {
      _Init();
    }
  }

  /// <summary>
  /// Called on every connect, so the server handles player add, reconnect, transform and scale
  /// messages through this class.
  /// </summary>
  private void _RegisterServerHandlers() {
    NetworkServer.RegisterHandler (MsgType.AddPlayer, _HandlePlayerAddedMessage);
    NetworkServer.RegisterHandler (MsgType.ReconnectPlayer, _HandlePlayerReconnectedMessage);
    NetworkServer.RegisterHandler (TransformMsgType, _HandleTransfromMessage);
    NetworkServer.RegisterHandler (ScaleMsgType, _HandleScaleMessage);
  }

  private void _UnregisterServerHandlers() {
    NetworkServer.UnregisterHandler (MsgType.AddPlayer);
    NetworkServer.UnregisterHandler (MsgType.ReconnectPlayer);
    NetworkServer.UnregisterHandler (TransformMsgType);
    NetworkServer.UnregisterHandler (ScaleMsgType);
  }

  /// <summary>
  /// Any earlier helper is released before a new one is made, so only one exists at a time.
  /// </summary>
  private void _SetupNetworkMessageHelpers() {
    _CleanupNetworkMessageHelpers ();

    stateMessageHelper = new NetworkMessageHelper<StringMessage> (100, true);
    stateMessageHelper.authoritative = true;
  }

  private void _CleanupNetworkMessageHelpers() {
    if (stateMessageHelper != null) {
      stateMessageHelper.Cleanup ();
      stateMessageHelper = null;
    }
  }

  /// <summary>
  /// The player object is named after its connection and controller, so connection 3 with
  /// controller 1 gives "NetPlayer_3_1".
  /// </summary>
  private void _AddPlayerObject(NetworkConnection conn, short playerControllerId) {
    GameObject playerObj = Singleton<ResourceManager>.instance.InstantiateByName(playerResource);
    playerObj.name = "NetPlayer_" + conn.connectionId + "_" + playerControllerId;
    
    NetworkServer.AddPlayerForConnection(conn, playerObj, playerControllerId);
  }

  private void _OnConnect() {
    if(connect != null) {
      connect();
    }
  }

  private void _OnDisconnect() {
    if(disconnect != null) {
      disconnect();
    }
  }

  protected void _OnJoinFail(string errorCode) {
    if(joinFail != null) {
      joinFail(errorCode);
    }
  }

  private void _OnClientConnect(NetworkConnection conn) {
    if(clientConnect != null) {
      clientConnect(conn);
    }
  }

  private void _OnClientDisconnect(NetworkConnection conn) {
    if(clientDisconnect != null) {
      clientDisconnect(conn);
    }
  }

  private void _OnNoMatchFound() {
    if(noMatchFound != null) {
      noMatchFound();
    }
  }

  private void _OnError() {
    if(error != null) {
      error();
    }
  }

  private void _OnMatchmakerDisconnect() {
    if(matchmakerDisconnect != null) {
      matchmakerDisconnect();
    }
  }

  private void _OnMatchmakerError() {
    if(matchmakerError != null) {
      matchmakerError();
    }
  }

  private void _OnNetworkClientChange(NetworkClient networkClient) {
    if(networkClientChange != null) {
      networkClientChange(networkClient);
    }
  }

  private void _OnMigrateAsClient() {
    if(migrateAsClient != null) {
      migrateAsClient();
    }
  }

  private void _OnMigrateAsHost() {
    if(migrateAsHost != null) {
      migrateAsHost();
    }
  }

  private void _HandleNoMatchFound() {
    _OnNoMatchFound ();
  }

  private void _HandleMatchMakerDisconnect() {
    _matchmakerHadErrorOrDisconnect = true;
    _OnMatchmakerDisconnect ();
  }

  private void _HandleMatchMakerError() {
    _matchmakerHadErrorOrDisconnect = true;
    _OnMatchmakerError ();
  }

  private void _HandleMatchMakerConnectionError() {
    _OnError ();
  }

  /// <summary>
  /// Order matters. The client is stored before AddPlayer uses its connection, and the server
  /// handlers and state helper exist before listeners get the connect event. A local player count
  /// of 0 adds no players.
  /// </summary>
  private void _HandleConnected(NetworkClient networkClientIn) {
    _networkClient = networkClientIn;

    _RegisterServerHandlers ();
    _SetupNetworkMessageHelpers ();

    for (int i = 0; i < _localPlayerAmount; ++i) {
      ClientScene.AddPlayer(_networkClient.connection, (short) i);
    }

    _OnConnect ();
  }

  private void _HandleDisconnected() {
    _OnDisconnect ();
  }

  /// <summary>
  /// A new peer is refused when no matchmaker exists, or when new connections are closed and no
  /// migration is running. During migration, peers are let back in even while the match is closed.
  /// </summary>
  private void _HandleClientConnected(NetworkConnection conn) {
    if (_matchMaker == null || (!_matchMaker.newConnectionsAllowed && !_netConnectionManager.migrating)) {
      conn.Disconnect ();
    }
    else {
      _OnClientConnect (conn);
    }
  }

  /// <summary>
  /// The connection's player objects are destroyed before listeners are told it left.
  /// </summary>
  private void _HandleClientDisconnected(NetworkConnection conn) {
    NetPlayer.DestroyPlayersForConnection (conn);
    _OnClientDisconnect (conn);
  }

  private void _HandleError() {
    _OnError ();
  }

  private void _HandleNetworkClientChanged(NetworkClient networkClientIn) {
    _networkClient = networkClientIn;
    _OnNetworkClientChange (_networkClient);
  }

  private void _HandleMigratedAsClient() {
    _OnMigrateAsClient ();
  }

  private void _HandleMigratedAsHost() {
    _OnMigrateAsHost ();
  }

  private void _HandleMatchMakerJoinFailed(string errorCode) {
    _OnJoinFail (errorCode);
  }

  /// <summary>
  /// The message is read before the check. Unlike client connects, a running migration does not
  /// bypass the rule here.
  /// </summary>
  private void _HandlePlayerAddedMessage(NetworkMessage msg) {
    AddPlayerMessage message = msg.ReadMessage<AddPlayerMessage> ();

    if (_matchMaker == null || !_matchMaker.newConnectionsAllowed) {
      msg.conn.Disconnect ();
    } else {
      _AddPlayerObject (msg.conn, message.playerControllerId);
    }
  }

  /// <summary>
  /// Looks up the reconnecting object by netId and ignores the message if none is found. A
  /// playerControllerId of -1 respawns it as a non-player object owned by that connection. Any
  /// other id re-adds it as that connection's player and sends out the peer info again.
  /// </summary>
  private void _HandlePlayerReconnectedMessage(NetworkMessage msg) {
    ReconnectMessage message = msg.ReadMessage<ReconnectMessage> ();
    GameObject obj = ClientScene.FindLocalObject (message.netId);
    if (obj != null) {
      if (message.playerControllerId != -1) {
        NetworkServer.Spawn (obj);
        NetworkServer.AddPlayerForConnection(msg.conn, obj, message.playerControllerId);
        _netConnectionManager.SendPeerInfo ();
      }
      else {
        NetworkServer.SpawnWithClientAuthority (obj, msg.conn);
      }
    }
  }

  private void _HandleTransfromMessage(NetworkMessage msg) {
    NetworkTransformSyncer.HandleTransform (msg);
  }

  private void _HandleScaleMessage(NetworkMessage msg) {
    NetworkScaleSyncer.HandleScale (msg);
  }

  /// <summary>
  /// Reports false while no matchmaker exists.
  /// </summary>
  private bool _GetConnectionAvailable() {
    if (_matchMaker != null) {
      return _matchMaker.connectionAvailable;
    }
    return false;
  }

  private bool _GetOpenToNewPlayers() {
    if (_matchMaker != null) {
      return _matchMaker.openToNewPlayers;
    }
    return false;
  }

  private void _SetOpenToNewPlayers(bool value) {
    if (_matchMaker != null) {
      _matchMaker.openToNewPlayers = value;
    }
  }

  private int _GetEloScore() {
    if (_matchMaker != null) {
      return _matchMaker.eloScore;
    }
    return 0;
  }

  #endregion
}
