/*
 * Wraps Unity's UNET NetworkServer and NetworkClient to host, join and migrate a peer-to-peer
 * session, and re-raises what happens as its own events. Each StartHost and Connect variant first
 * calls Disconnect to tear down every client and any running server, then creates one client, kept
 * in _networkClient, whose handlers route messages to the private _Handle methods. While hosting,
 * server handlers rebuild and resend a peer list whenever a client connects or disconnects or a
 * NetPlayer is created. Clients store that list in peers and _oldServerConnectionId, which
 * StartMigratedHost and ConnectMigrated later rely on. Authority changes are broadcast with a
 * custom message type so each peer's player list stays current.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;
using NetworkSystem = UnityEngine.Networking.NetworkSystem;

/// <summary>
/// Usage:
/// - Setup actions
/// - Then call a variant of Connect to start a connection
/// - When finished make a call to Disconnect
/// </summary>
public class NetConnectionManager : ICleanup {
    private const int _DEFAULT_SERVER_PORT = 9000;

    /// <summary>
    /// Custom message type for authority changes; it is registered on clients in
    /// _RegisterClientHandlers and sent to every server connection by _HandleAuthorityAssigned.
    /// </summary>
    private const short _PEER_AUTHORITY_MSG_TYPE = 17;
    /// <summary>
    /// Passed to ClientScene.SetReconnectId in Disconnect to clear any stored reconnect data.
    /// </summary>
    private const int _RECONNECT_ID_INVALID = -1;
    /// <summary>
    /// Marks peer player entries for objects that are not bound to a player controller, both when
    /// building the peer list and when applying authority messages.
    /// </summary>
    private const short _PLAYER_CONTROLLER_ID_INVALID = -1;

    public event Action<NetworkClient> connect;
    public event Action disconnect;
    public event Action<NetworkConnection> clientConnect;
    public event Action<NetworkConnection> clientDisconnect;
    public event Action error;
    public event Action<NetworkClient> networkClientChange;
    public event Action migrateAsClient;
    public event Action migrateAsHost;

    public event Action<NetworkSystem.PeerInfoMessage[]> preSendPeerInfo;

    /// <summary>
    /// Port used by StartHost, Connect(string), ConnectMigrated(string) and StartMigratedHost; the
    /// overloads that take a port or an endpoint ignore it.
    /// </summary>
    public int serverPort = 9000;
    public HostTopology hostTopology;

    public bool enableLogging;

    /// <summary>
    /// Last peer list received from the host; null until the first NetworkInfo message. Each new
    /// message replaces it, and authority messages edit its entries in place.
    /// </summary>
    public NetworkSystem.PeerInfoMessage[] peers { get; private set; }
    /// <summary>
    /// Set when a migration starts. The client path clears it in _HandleConnected, and Disconnect
    /// resets it.
    /// </summary>
    public bool migrating { get; private set; }
    /// <summary>
    /// True once a migration has completed, either at the end of StartMigratedHost or when the
    /// migrated client reconnects; Disconnect resets it.
    /// </summary>
    public bool migrated { get; private set; }

    /// <summary>
    /// The one client this manager tracks. It is set by _CreateNetworkClient, _ConnectToLocalServer
    /// and StartMigratedHost and nulled by Disconnect, so the migration methods need a connection
    /// to have been made first.
    /// </summary>
    private NetworkClient _networkClient;
    /// <summary>
    /// Kept from the MatchInfo overloads so StartMigratedHost can pass it to BecomeHost.
    /// </summary>
    private MatchInfo _matchInfo;

    /// <summary>
    /// This client's connection id on the current host, taken from the last peer list; BecomeHost
    /// receives it along with peers.
    /// </summary>
    private int _oldServerConnectionId;

    /// <summary>
    /// Builds a topology allowing 4 connections, with channel 0 reliable and channel 1 unreliable
    /// in order of AddChannel, and installs the authority callback. The callback is a static
    /// assignment, so the most recently constructed manager replaces any earlier one.
    /// </summary>
    public NetConnectionManager() {
        migrating = false;
        migrated = false;

        var connectionConfig = new ConnectionConfig();
        connectionConfig.AddChannel(QosType.Reliable);
        connectionConfig.AddChannel(QosType.Unreliable);
        hostTopology = new HostTopology(connectionConfig, 4);

        // Listen for authorities
        NetworkIdentity.clientAuthorityCallback = _HandleAuthorityAssigned;
    }

    // This cleanup method is required to ensure the object isn't referenced and cleaned up (causes freezing).
    public void Cleanup() {
        Disconnect();
    }

    /// <summary>
    /// Server handlers are registered before Listen so the first connect messages are routed. The
    /// host then connects its own local client, so it acts as both server and client.
    /// </summary>
    public void StartHost() {
        Disconnect();

        _Log("Starting Host...");

        _RegisterServerHandlers();

        NetworkServer.Configure(hostTopology);
        NetworkServer.Listen(serverPort);

        _ConnectToLocalServer();
    }

    /// <summary>
    /// Same order as the plain StartHost, but it listens through the match and keeps matchInfo for
    /// a later migration.
    /// </summary>
    public void StartHost(MatchInfo matchInfo) {
        Disconnect();

        _Log("Starting Host...");

        _matchInfo = matchInfo;

        _RegisterServerHandlers();

        NetworkServer.Configure(hostTopology);
        NetworkServer.Listen(matchInfo, serverPort);

        _ConnectToLocalServer();
    }

    /// <summary>
    /// Each Connect overload drops any existing session, then creates a fresh client with handlers
    /// attached. The outcome arrives later through _HandleConnected, _HandleDisconnected or
    /// _HandleError.
    /// </summary>
    public void Connect(EndPoint secureTunnelEndPoint) {
        Disconnect();

        _Log("Connecting to endpoint " + secureTunnelEndPoint + "...");

        var networkClient = _CreateNetworkClient();
        networkClient.Connect(secureTunnelEndPoint);
    }

    public void Connect(MatchInfo matchInfo) {
        Disconnect();

        _Log("Connecting to matchinfo " + matchInfo + "...");

        // Stored so that a later StartMigratedHost on this peer can reuse the match.
        _matchInfo = matchInfo;

        var networkClient = _CreateNetworkClient();
        networkClient.Connect(matchInfo);
    }

    public void Connect(string ip) {
        Disconnect();

        _Log("Connecting to ip " + ip + "...");

        var networkClient = _CreateNetworkClient();
        // Uses serverPort, so it must match the port the host listens on.
        networkClient.Connect(ip, serverPort);
    }

    public void Connect(string ip, int port) {
        Disconnect();

        _Log("Connecting to ip " + ip + ":" + port + "...");

        var networkClient = _CreateNetworkClient();
        networkClient.Connect(ip, port);
    }

    // This, including Cleanup, must be the only location where NetConnectionManager disconnect, shutdown, etc. are call.
    // Doing it elsewhere can lead to arbitrary freezing of networking that is very hard to track down.
    public void Disconnect() {
        _Log("Disconnecting...");

        migrating = false;
        migrated = false;

        // Disconnect and shutdown all clients
        var networkClients = NetworkClient.allClients.ToArray();
        // Loops over a snapshot from ToArray so that shutting clients down does not disturb the
        // collection being iterated. Handlers are removed before Disconnect and Shutdown, so any
        // messages produced during teardown are not routed to this manager.
        foreach (var networkClient in networkClients) {
            _UnregisterClientHandlers(networkClient);
            networkClient.Disconnect();
            networkClient.Shutdown();
        }

        // Every tracked client has just been shut down, so the reference is dropped and a later
        // Connect or StartHost creates a new one.
        _networkClient = null;

        // Disconnect server
        if (NetworkServer.active) {
            // Server handlers and the NetPlayer.create subscription exist only while hosting, so
            // they are removed only when the server is active.
            _UnregisterServerHandlers();
            // First disconnect all clients
            NetworkServer.DisconnectAll();
            // Then require NetworkServer to be reinitialized on next connection
            NetworkServer.Shutdown();
        }

        // Clear reconnect data
        ClientScene.SetReconnectId(_RECONNECT_ID_INVALID, null);
    }

    /// <summary>
    /// Promotes this peer to host after the old host is lost. It reuses _networkClient, _matchInfo,
    /// _oldServerConnectionId and peers from the last peer list, so a peer list must have been
    /// received first. BecomeHost returns the client to keep, which is why handlers are
    /// re-registered on the returned object and networkClientChange is raised before migrateAsHost.
    /// </summary>
    public void StartMigratedHost() {
        _Log("Starting Migrated Host...");

        migrated = false;
        migrating = true;

        if (_networkClient != null) {
            _UnregisterClientHandlers(_networkClient);
        }

        _RegisterServerHandlers();

        NetworkServer.Configure(hostTopology);
        // Configure is called before BecomeHost so the new server uses the same topology as a
        // normal host.
        _networkClient = NetworkServer.BecomeHost(_networkClient, serverPort, _matchInfo, _oldServerConnectionId, peers);

        _RegisterClientHandlers(_networkClient);
        _OnNetworkClientChange(_networkClient);
        migrated = true;

        _OnMigrateAsHost();
    }

    /// <summary>
    /// Reconnects the existing client to a new host. It suspends authority on objects this peer
    /// owned, drops the local players and closes the old connection, then connects again.
    /// _HandleConnected completes the migration by setting migrated and raising migrateAsClient.
    /// </summary>
    public void ConnectMigrated(string ip) {
        _Log("Connecting Migrated to ip " + ip + "...");

        migrated = false;
        migrating = true;

        _NotifyNetworkObjects();

        // Needs _networkClient to be set; it stays set after a normal Connect and is nulled only
        // by Disconnect.
        _PrepareClientForConnectMigrated(_networkClient);
        _networkClient.Connect(ip, serverPort);
    }

    public void ConnectMigrated(string ip, int port) {
        _Log("Connecting Migrated to ip " + ip + ":" + port + "...");

        migrated = false;
        migrating = true;

        _NotifyNetworkObjects();

        _PrepareClientForConnectMigrated(_networkClient);
        _networkClient.Connect(ip, port);
    }

    public void ConnectMigrated(EndPoint secureTunnelEndPoint) {
        _Log("Connecting Migrated to endpoint " + secureTunnelEndPoint + "...");

        migrated = false;
        migrating = true;

        _NotifyNetworkObjects();

        _PrepareClientForConnectMigrated(_networkClient);
        _networkClient.Connect(secureTunnelEndPoint);
    }

    /// <summary>
    /// Public entry to _SendPeerInfo; it does nothing unless this peer is running the server.
    /// </summary>
    public void SendPeerInfo() {
        _SendPeerInfo();
    }

    /// <summary>
    /// Finds the first peer flagged isHost and returns the NetPlayers whose netId appears in that
    /// peer's playerIds. For example, if the host peer lists netIds 3 and 7 and NetPlayer.players
    /// holds netIds 3, 5 and 7, the players with 3 and 7 are returned. The result is empty when
    /// there is no peer list, no host entry, or a host with no players.
    /// </summary>
    public NetPlayer[] GetHostNetPlayers() {
        var netPlayers = new List<NetPlayer>();
        if (peers == null) {
            return netPlayers.ToArray();
        }
        foreach (var peer in peers) {
            if (peer.isHost) {
                if (peer.playerIds != null) {
                    foreach (var netPlayer in NetPlayer.players) {
                        // NetPlayer has always netId... (not currently a nullable type)
                        foreach (var peerPlayer in peer.playerIds) {
                            // netIds are compared by Value, and the inner break stops at the first
                            // match, so each NetPlayer is added at most once.
                            if (peerPlayer.netId.Value == netPlayer.netId.Value) {
                                netPlayers.Add(netPlayer);
                                break;
                            }
                        }
                    }
                }

                // The host was found so we need to exit the loop
                break;
            }
        }
        return netPlayers.ToArray();
    }

    /// <summary>
    /// Swaps the tracked client for a local client connected to this process's own server.
    /// </summary>
    private NetworkClient _ConnectToLocalServer() {
        _Log("Connecting to Local Server...");

        if (_networkClient != null) {
            _UnregisterClientHandlers(_networkClient);
        }

        _networkClient = ClientScene.ConnectLocalServer();
        _RegisterClientHandlers(_networkClient);
        return _networkClient;
    }

    private NetworkClient _CreateNetworkClient() {
        _networkClient = new NetworkClient();
        _RegisterClientHandlers(_networkClient);
        return _networkClient;
    }

    private void _RegisterClientHandlers(NetworkClient networkClient) {
        networkClient.RegisterHandler(MsgType.Connect, _HandleConnected);
        networkClient.RegisterHandler(MsgType.Disconnect, _HandleDisconnected);
        networkClient.RegisterHandler(MsgType.Error, _HandleError);
        // The safe variant is used for the two messages that carry custom payloads, peer lists and
        // authority changes.
        networkClient.RegisterHandlerSafe(MsgType.NetworkInfo, _HandlePeerInfo);
        networkClient.RegisterHandlerSafe(_PEER_AUTHORITY_MSG_TYPE, _HandlePeerAuthorityMessage);
    }

    private void _UnregisterClientHandlers(NetworkClient networkClient) {
        networkClient.UnregisterHandler(MsgType.Connect);
        networkClient.UnregisterHandler(MsgType.Disconnect);
        networkClient.UnregisterHandler(MsgType.Error);
        networkClient.UnregisterHandler(MsgType.NetworkInfo);
        networkClient.UnregisterHandler(_PEER_AUTHORITY_MSG_TYPE);
    }

    /// <summary>
    /// The NetPlayer.create subscription makes the host resend the peer list whenever a player
    /// spawns; it is paired with the removal in _UnregisterServerHandlers.
    /// </summary>
    private void _RegisterServerHandlers() {
        NetPlayer.create += _HandleNetPlayerCreated;

        NetworkServer.RegisterHandler(MsgType.Connect, _HandleClientConnected);
        NetworkServer.RegisterHandler(MsgType.Disconnect, _HandleClientDisconnected);
        NetworkServer.RegisterHandler(MsgType.Error, _HandleError);
    }

    private void _UnregisterServerHandlers() {
        NetPlayer.create -= _HandleNetPlayerCreated;

        NetworkServer.UnregisterHandler(MsgType.Connect);
        NetworkServer.UnregisterHandler(MsgType.Disconnect);
        NetworkServer.UnregisterHandler(MsgType.Error);
    }

    /// <summary>
    /// Builds one PeerInfoMessage per non-null server connection, holding its address, port, host
    /// flag and owned objects, then sends the whole list to each connection. oldServerConnectionId
    /// is set to the recipient's own id, so each client can find itself: with connections 0
    /// (local), 1 and 2, the copy sent to connection 1 carries 1, and that client flags the peer
    /// with connectionId 1 as isYou.
    /// </summary>
    private void _SendPeerInfo() {
        if (!NetworkServer.active) {
            return;
        }

        _Log("Sending Peer Info...");

        var peerListMessage = new NetworkSystem.PeerListMessage();
        var peers = new List<NetworkSystem.PeerInfoMessage>();

        for (var i = 0; i < NetworkServer.connections.Count; i++) {
            var conn = NetworkServer.connections[i];
            if (conn == null) {
                continue;
            }

            string address;
            int port;
            NetworkID networkId;
            NodeID nodeId;
            byte byteError;
            NetworkTransport.GetConnectionInfo(NetworkServer.serverHostId, conn.connectionId, out address, out port, out networkId, out nodeId, out byteError);
            // Removes the IPv4-mapped IPv6 prefix so other peers receive a plain IPv4 address.
            address = address.Replace("::ffff:", string.Empty);
            var peerInfo = new NetworkSystem.PeerInfoMessage();
            peerInfo.connectionId = conn.connectionId;
            // Local connections belong to this host's own client; they are reported as the host,
            // with the listen port.
            if (NetworkServer.localConnections.Contains(conn)) {
                // Our connection (eg if the host started the match), don't reveal its actual address
                peerInfo.address = "<host>";
                peerInfo.port = NetworkServer.listenPort;
                peerInfo.isHost = true;
            } else {
                peerInfo.address = address;
                peerInfo.port = port;
                peerInfo.isHost = false;
            }

            var peerPlayers = new List<NetworkSystem.PeerInfoPlayer>();
            // Collects the players whose connection to the client is this connection, keeping
            // their controller ids.
            foreach (var netPlayer in NetPlayer.players) {
                if (netPlayer.connectionToClient != null && netPlayer.connectionToClient.connectionId == conn.connectionId) {
                    var peerPlayer = new NetworkSystem.PeerInfoPlayer();
                    peerPlayer.netId = netPlayer.netId;
                    peerPlayer.playerControllerId = netPlayer.playerControllerId;
                    peerPlayers.Add(peerPlayer);
                }
            }

            // Adds active objects this connection has client authority over that are not player
            // objects, marked with the invalid controller id. Inactive or missing objects are
            // skipped.
            if (conn.clientOwnedObjects != null) {
                foreach (var clientOwnedObject in conn.clientOwnedObjects) {
                    var client = NetworkServer.FindLocalObject(clientOwnedObject);
                    if (client != null && client.activeSelf) {
                        var networkIdentity = client.GetComponent<NetworkIdentity>();
                        //NOTE: Assumes all client owned objects are not bound to a player controller
                        if (networkIdentity.playerControllerId == _PLAYER_CONTROLLER_ID_INVALID) {
                            var peerPlayer = new NetworkSystem.PeerInfoPlayer();
                            peerPlayer.netId = clientOwnedObject;
                            peerPlayer.playerControllerId = _PLAYER_CONTROLLER_ID_INVALID;
                            peerPlayers.Add(peerPlayer);
                        }
                    }
                }
            }

            // playerIds is left null when the connection owns nothing, which is why readers check
            // it for null.
            if (peerPlayers.Count > 0) {
                peerInfo.playerIds = peerPlayers.ToArray();
            }

            peers.Add(peerInfo);
        }

        peerListMessage.peers = peers.ToArray();

        // Subscribers to preSendPeerInfo receive the array before it is sent. The same message
        // object is then reused, with only oldServerConnectionId changed for each recipient.
        if (peerListMessage.peers.Length > 0) {
            _OnPreSendPeerInfo(peerListMessage.peers);

            // Send our peers to all connections
            foreach (var conn in NetworkServer.connections) {
                if (conn == null) {
                    continue;
                }

                // Remote connections that are no longer connected are skipped, but the host's
                // local connections are always sent to.
                if (conn.isConnected || NetworkServer.localConnections.Contains(conn)) {
                    // Local connections are connections for our host client(s)
                    peerListMessage.oldServerConnectionId = conn.connectionId;
                    conn.Send(MsgType.NetworkInfo, peerListMessage);
                }
            }
        } else {
            _Log("No peers to send...");
        }
    }

    /// <summary>
    /// Clears the client's local players and closes its connection to the old host, leaving the
    /// NetworkClient object for the caller to reconnect.
    /// </summary>
    private void _PrepareClientForConnectMigrated(NetworkClient networkClient) {
        ClientScene.localPlayers.Clear();
        networkClient.connection.Disconnect();
    }

    /// <summary>
    /// For the entries of this peer's own record (isYou), calls OnSuspendAuthority on each object
    /// that is found locally and has a NetworkObject component; other objects are skipped.
    /// </summary>
    private void _NotifyNetworkObjects() {
        if (peers != null) {
            foreach (var peer in peers) {
                if (peer.isYou) {
                    if (peer.playerIds != null) {
                        foreach (var peerPlayer in peer.playerIds) {
                            var clientObject = ClientScene.FindLocalObject(peerPlayer.netId);
                            if (clientObject != null) {
                                // NetworkObject doesn't inherit from NetworkBehaviour, so this must be done differently.
                                var networkObject = clientObject.GetComponent<NetworkObject>();
                                if (networkObject != null) {
                                    networkObject.OnSuspendAuthority();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The _On methods raise their event only when it has subscribers, since raising an event with
    /// no subscribers would throw.
    /// </summary>
    private void _OnConnect(NetworkClient networkClient) {
        if (connect != null) {
            connect(networkClient);
        }
    }

    private void _OnDisconnect() {
        if (disconnect != null) {
            disconnect();
        }
    }

    private void _OnClientConnect(NetworkConnection conn) {
        if (clientConnect != null) {
            clientConnect(conn);
        }
    }

    private void _OnClientDisconnect(NetworkConnection conn) {
        if (clientDisconnect != null) {
            clientDisconnect(conn);
        }
    }

    private void _OnError() {
        if (error != null) {
            error();
        }
    }

    private void _OnNetworkClientChange(NetworkClient networkClient) {
        if (networkClientChange != null) {
            networkClientChange(networkClient);
        }
    }

    private void _OnMigrateAsClient() {
        if (migrateAsClient != null) {
            migrateAsClient();
        }
    }

    private void _OnMigrateAsHost() {
        if (migrateAsHost != null) {
            migrateAsHost();
        }
    }

    private void _OnPreSendPeerInfo(NetworkSystem.PeerInfoMessage[] newPeers) {
        if (preSendPeerInfo != null) {
            preSendPeerInfo(newPeers);
        }
    }

    private void _LogPeers(NetworkSystem.PeerInfoMessage[] peersToLog = null) {
        if (!enableLogging) {
            return;
        }

        if (peersToLog == null) {
            peersToLog = peers;
        }

        if (peersToLog != null) {
            string info = "Current known peers:\n";
            foreach (var peer in peersToLog) {
                info = info + peer.ToString() + "\n\tPlayerIds:\n";
                if (peer.playerIds != null && peer.playerIds.Length > 0) {
                    foreach (var peerPlayer in peer.playerIds) {
                        info = info + "\t\t" + peerPlayer.netId.Value + ": " + peerPlayer.playerControllerId + "\n";
                    }
                } else {
                    info += "\t\t<none>\n";
                }
            }
            _Log(info);
        }
    }

    private void _Log(string message, GameObject gameObject = null) {
        if (!enableLogging) {
            return;
        }

        if (gameObject != null) {
            Debug.Log(message, gameObject);
        } else {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Fires connect with the tracked client. If a client-side migration is in progress, it also
    /// completes it and raises migrateAsClient.
    /// </summary>
    private void _HandleConnected(NetworkMessage msg) {
        _Log("Connected!");

        _OnConnect(_networkClient);

        if (migrating) {
            migrating = false;
            migrated = true;

            _OnMigrateAsClient();
        }
    }

    private void _HandleDisconnected(NetworkMessage msg) {
        // Logged as an error even when enableLogging is off.
        Debug.LogError("Disconnected!");

        _OnDisconnect();
    }

    private void _HandleClientConnected(NetworkMessage msg) {
        _Log("Client Connected");

        // The peer list is resent before clientConnect is raised, so every connection learns of
        // the newcomer.
        _SendPeerInfo();

        _OnClientConnect(msg.conn);
    }

    private void _HandleClientDisconnected(NetworkMessage msg) {
        _Log("Client Disconnected");

        _SendPeerInfo();

        _OnClientDisconnect(msg.conn);
    }

    private void _HandleError(NetworkMessage msg) {
        // Reads the error code and logs it together with its NetworkError name.
        var errorMessage = msg.ReadMessage<NetworkSystem.ErrorMessage>();

        Debug.LogError("Received error [" + errorMessage.errorCode + "] - " + Enum.GetName(typeof(NetworkError), (NetworkError)errorMessage.errorCode));

        _OnError();
    }

    private void _HandleNetPlayerCreated(NetPlayer player) {
        _SendPeerInfo();
    }

    /// <summary>
    /// Replaces peers with the received list and flags as isYou the entry whose connectionId equals
    /// oldServerConnectionId, which is this client's id on the host.
    /// </summary>
    private void _HandlePeerInfo(NetworkMessage msg) {
        _Log("Received Peer Info...");

        var peerListMessage = msg.ReadMessage<NetworkSystem.PeerListMessage>();
        peers = peerListMessage.peers;
        _oldServerConnectionId = peerListMessage.oldServerConnectionId;

        // Loop peers and find remote peer's connection for oldServerConnectionId, flagging it as ours.
        foreach (var peer in peers) {
            if (peer.connectionId == _oldServerConnectionId) {
                peer.isYou = true;
                break;
            }
        }

        // Inform the client, remote server we've previously connected to, who their peers are
        if (!NetworkServer.active) {
            // Only a pure client stores the reconnect id and peers with ClientScene, since the
            // host is the server itself.
            ClientScene.SetReconnectId(_oldServerConnectionId, peers);
        }

        _LogPeers();
    }

    /// <summary>
    /// Informs the local server, and its clients, that an object has been assigned authority to a connection
    /// </summary>
    private void _HandleAuthorityAssigned(NetworkConnection conn, NetworkIdentity networkIdentity, bool authorityState) {
        // Runs on the server when UNET changes an object's client authority. Inactive objects are
        // skipped; otherwise the change is sent to every non-null connection, including the host's
        // own local client, so every peer list is updated the same way.
        if (networkIdentity.gameObject == null || !networkIdentity.gameObject.activeSelf) {
            // Specified object doesn't exist anymore
            return;
        }

        var peerAuthorityMessage = new NetworkSystem.PeerAuthorityMessage();
        peerAuthorityMessage.connectionId = conn.connectionId;
        peerAuthorityMessage.netId = networkIdentity.netId;
        peerAuthorityMessage.authorityState = authorityState;

        // Send the message to all connections (server and its clients)
        for (var i = 0; i < NetworkServer.connections.Count; i++) {
            var connection = NetworkServer.connections[i];
            if (connection != null) {
                connection.Send(_PEER_AUTHORITY_MSG_TYPE, peerAuthorityMessage);
            }
        }
    }

    /// <summary>
    /// Fired after a peer is assigned a client authority over an object
    /// </summary>
    private void _HandlePeerAuthorityMessage(NetworkMessage netMsg) {
        // Authority messages are ignored until a peer list has arrived, because there is no entry
        // to update.
        if (peers == null) {
            return;
        }

        _Log("Received Peer Authority...");

        var peerAuthorityMessage = netMsg.ReadMessage<NetworkSystem.PeerAuthorityMessage>();

        // Find peer for peerAuthorityMessage.connectionId and assign peerAuthorityMessage.netId to its playerIds array
        var isYou = false;
        // Works on a copy of the matching peer's playerIds. Gaining authority adds the netId with
        // the invalid controller id, but returns early without logging if it is already listed.
        // Losing authority removes the first entry with that netId. The array is then replaced.
        foreach (var peer in peers) {
            if (peer.connectionId == peerAuthorityMessage.connectionId) {
                var peerPlayers = new List<NetworkSystem.PeerInfoPlayer>();
                if (peer.playerIds != null) {
                    peerPlayers.AddRange(peer.playerIds);
                }
                if (peerAuthorityMessage.authorityState) {
                    // Add
                    foreach (var peerPlayer in peerPlayers) {
                        if (peerPlayer.netId == peerAuthorityMessage.netId) {
                            // Does it exist already? Bail
                            return;
                        }
                    }
                    var newPeerPlayer = new NetworkSystem.PeerInfoPlayer();
                    newPeerPlayer.netId = peerAuthorityMessage.netId;
                    newPeerPlayer.playerControllerId = _PLAYER_CONTROLLER_ID_INVALID;
                    peerPlayers.Add(newPeerPlayer);
                } else {
                    // Remove
                    foreach (var peerPlayer in peerPlayers) {
                        if (peerPlayer.netId == peerAuthorityMessage.netId) {
                            peerPlayers.Remove(peerPlayer);
                            break;
                        }
                    }
                }
                peer.playerIds = peerPlayers.ToArray();
                isYou = peer.isYou;
                break;
            }
        }

        // If the peer that was assigned authority is local, notify our instance
        if (isYou && peerAuthorityMessage.authorityState) {
            // Only when this peer gained authority: OnResumeAuthority is called if the object
            // exists locally and has a NetworkObject. If the object is not found locally, an
            // ObjectDestroy message for that netId is sent back over the connection the message
            // arrived on.
            var newObject = ClientScene.FindLocalObject(peerAuthorityMessage.netId);
            if (newObject != null) {
                var networkObject = newObject.GetComponent<NetworkObject>();
                // The object authored might not be a NetworkObject, so just check for null
                if (networkObject != null) {
                    networkObject.OnResumeAuthority();
                }
            } else {
                netMsg.conn.Send(MsgType.ObjectDestroy, new DestroyObjectMessage(peerAuthorityMessage.netId));
            }
        }

        // Logs the updated peer list; the early return for a netId that is already listed skips
        // this.
        _LogPeers();
    }
}
