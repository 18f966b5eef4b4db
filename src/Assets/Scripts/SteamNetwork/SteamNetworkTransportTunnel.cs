using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using Steamworks;

/**
 * Steam works based network tunnel replacing UNET's NetworkTransport.
 * A separate instace of this class should be instantiated for each Steam P2P connection.
 **/
public class SteamNetworkTransportTunnel : ICleanup
{
    private Callback<P2PSessionRequest_t> _sessionRequestCallback;
    private Callback<P2PSessionConnectFail_t> _connectFailCallback;

    // We won't process more that this number of messages from each socket during update cycle.
    private const int _MAX_MESSAGES_PER_UPDATE = 10;

    // Max supported message size
    private const int _MAX_MESSAGE_SIZE = 65535;

    private const byte _CONNECT = 1;
    /// <summary>
    /// A zeroed byte reads as _DISCONNECT, which is how the one-byte state message sent on
    /// disconnect is recognised.
    /// </summary>
    private const byte _DISCONNECT = 0;

    // Second port number and host id UNET transport tunnel is sending/receiving messages to/from:
    public static int port { get; private set; }

    /// <summary>
    /// The first tunnel creates one NetworkTransport host shared by all tunnels; later constructor
    /// calls reuse it and ignore their topology and port for it.
    /// </summary>
    private static bool _networkTransportInitialized = false;
    private static int _channelCount;
    private static int _socketId;
    private static Dictionary<int, SteamNetworkTransportTunnel> _tunnelByConnectionId = new Dictionary<int, SteamNetworkTransportTunnel>();
    private static List<CSteamID> _tunnelsToRemove = new List<CSteamID>();
    private bool _destroying;

    // SteamId this instance of SteamNetworkTransportTunnel is tunnelling for:
    private CSteamID _steamId;

    // Local connection ID this transport tunnel represents. Note that SteamNetworkTransportTunnels
    // are created for the remote connection IDs as well, so the total number of tunnels will
    // be 2x amount of clients:
    private int _connectionId = _INVALID_CONNECTION_ID;

    private const int _INVALID_CONNECTION_ID = 1;

    // 1:1 relationship - a tunnel handles one client-to-server connection:
    public static Dictionary<CSteamID, SteamNetworkTransportTunnel> allTunnels = new Dictionary<CSteamID, SteamNetworkTransportTunnel>();

    // We need to maintain order of the connections in the match:
    public static List<CSteamID> orderedSteamIds = new List<CSteamID>();

    // Is this transport tunnel representing a connection to the server?
    private bool _isHost;

    public event System.Action<SteamNetworkTransportTunnel> error;

    private static bool _enableLogging = false;

    /* -- public methods -- */

    /**
     * Construct a transport tunnel and, if the appropriate flag is set, create a
     * connection to the server.
     * - steamId: steam id this tunnel handles traffic for
     * - isHost: is this tunnel handling a server connection?
     * - topology: topology with single connection created for us
     * - serverPort: server port we're linking over
     **/
    public SteamNetworkTransportTunnel(CSteamID steamId, bool isHost, HostTopology topology, int serverPort)
    {
        if (!_networkTransportInitialized)
        {
            NetworkTransport.Init();
            _channelCount = topology.DefaultConfig.ChannelCount;
            // The tunnel socket binds one above the server port, e.g. server 7777 -> 7778, so both
            // can listen on the same machine.
            port = serverPort + 1;
            _socketId = NetworkTransport.AddHost(topology, port);
            _networkTransportInitialized = true;
        }

        _Log("Creating SteamNetworkTransportTunnel for " + steamId + ", host: " + isHost + ", port: " + serverPort);

        _steamId = steamId;
        _isHost = isHost;

        _sessionRequestCallback = Callback<P2PSessionRequest_t>.Create(_HandleSessionRequest);
        _connectFailCallback = Callback<P2PSessionConnectFail_t>.Create(_HandleConnectFail);

        if (_isHost)
        {
            byte error;
            // Only the host tunnel opens a loopback connection to the local server; other tunnels
            // keep _INVALID_CONNECTION_ID.
            _connectionId = NetworkTransport.Connect(_socketId, "127.0.0.1", serverPort, 0, out error);
            _CheckNetworkTransportError(error);
        }
        // Dictionary.Add throws if the key is already present, so each connection ID and each
        // Steam ID can map to only one tunnel.
        _tunnelByConnectionId.Add(_connectionId, this);

        // Tunnel handling pairs of 1) client 2) server connections - both should map to the same instance:
        allTunnels.Add(_steamId, this);
        orderedSteamIds.Add(_steamId);
    }

    /**
     * Cleanup tunnel on exit
     **/
    public static void CleanupTunnels()
    {
        // Iterates over a copy so the dictionary can change while tunnels clean up.
        List<SteamNetworkTransportTunnel> tunnels = new List<SteamNetworkTransportTunnel>(allTunnels.Values);
        foreach (var tunnel in tunnels)
        {
            tunnel.Cleanup();
        }
    }

    /**
     * Cleanup stuff on exit
     **/
    public void Cleanup()
    {
        // Cleanup runs once per tunnel; removal from the lookup tables is deferred to Update so
        // they aren't modified mid-iteration.
        if (_destroying)
        {
            return;
        }

        _Log("Cleaning up tunnel " + _steamId);

        _sessionRequestCallback.Unregister();
        _connectFailCallback.Unregister();

        byte error;
        NetworkTransport.Disconnect(_socketId, _connectionId, out error);

        _destroying = true;
        _tunnelsToRemove.Add(_steamId);
    }

    /**
     * Send and receive both UNET and Steam messages
     **/
    public static void Update()
    {
        if (!_networkTransportInitialized)
        {
            return;
        }

        // Each queued Steam ID is closed and dropped from all three collections together, keeping
        // them consistent.
        for (int i = 0, l = _tunnelsToRemove.Count; i < l; ++i)
        {
            CSteamID steamId = _tunnelsToRemove[i];
            _Log("Removing tunnel " + steamId);
            SteamNetworking.CloseP2PSessionWithUser(steamId);
            _tunnelByConnectionId.Remove(allTunnels[steamId]._connectionId);
            allTunnels.Remove(steamId);
            orderedSteamIds.Remove(steamId);
        }
        _tunnelsToRemove.Clear();

        _UpdateNetworkTransport();

        // Channels 0 to _channelCount - 1 carry data; the extra channel _channelCount carries the
        // connection state flag.
        for (int channelId = 0; channelId < (_channelCount + 1); ++channelId)
        {
            _UpdateSteamP2P(channelId);
        }
    }

    /* -- private static methods -- */

    // Poll for and process NetworkTransport messages for tunnels by every Update cycle:
    private static void _UpdateNetworkTransport()
    {
        NetworkEventType networkEvent;
        // At most 10 events are handled per Update; the rest wait for the next frame.
        int messageLimit = _MAX_MESSAGES_PER_UPDATE;

        do
        {
            // Receive messages:
            int connectionId, channelId;
            int messageSize = _MAX_MESSAGE_SIZE;
            byte[] messageBuffer = new byte[messageSize];
            int dataSize;
            byte error;
            networkEvent = NetworkTransport.ReceiveFromHost(_socketId, out connectionId, out channelId, messageBuffer, messageSize, out dataSize, out error);

            SteamNetworkTransportTunnel tunnel = _tunnelByConnectionId.ContainsKey(connectionId) ? _tunnelByConnectionId[connectionId] : null;
            // The error is checked before the Nothing test, so a failed receive errors its tunnel,
            // or cleans up all tunnels when the connection is unknown, even without an event.
            bool hadError = !_CheckNetworkTransportError(error, tunnel);

            // If we didn't get a message, return we're done
            if (networkEvent == NetworkEventType.Nothing)
            {
                // We're done processing
                continue;
            }

            if (tunnel != null && !tunnel._destroying && !hadError)
            {
                // Forward message to steam:
                switch (networkEvent)
                {
                    case NetworkEventType.DataEvent:
                        tunnel._ForwardMessageToSteam(messageBuffer, dataSize, channelId);
                        break;
                    // We'll use DataEvent as a proxy to connect/disconnect messages:
                    case NetworkEventType.ConnectEvent:
                        break;
                    case NetworkEventType.DisconnectEvent:
                        // The zeroed byte is _DISCONNECT; returning stops processing for this
                        // frame after the tunnel is queued for removal.
                        tunnel._ForwardMessageToSteam(new byte[1], 1, _channelCount); // Send special, 1 byte message on on channel _channelCount for the connection state flag
                        tunnel.Cleanup();
                        return;
                    default:
                        if (LogFilter.logError)
                        {
                            Debug.LogError("[" + Time.realtimeSinceStartup + "] Unknown network message type received: " + networkEvent);
                        }
                        break;
                }
            }
            else if (!hadError)
            {
                Debug.LogWarning("[" + Time.realtimeSinceStartup + "] Received NetworkTransport message from unknown/destroying connection ID " + connectionId + ", discarding...");
            }

        } while (networkEvent != NetworkEventType.Nothing && --messageLimit > 0);
    }

    // Poll for and process Steam P2P messages for tunnels by every Update cycle:
    private static void _UpdateSteamP2P(int channelId)
    {
        int messageLimit;
        uint packetSize;
        // Up to 10 packets per channel per Update; a failed read still uses one of them.
        for (messageLimit = _MAX_MESSAGES_PER_UPDATE; SteamNetworking.IsP2PPacketAvailable(out packetSize, channelId) && messageLimit > 0; --messageLimit)
        {
            byte[] packet = new byte[packetSize];
            uint bytesRead = 0;
            CSteamID remoteSteamId;

            if (!SteamNetworking.ReadP2PPacket(packet, packetSize, out bytesRead, out remoteSteamId, channelId))
            {
                // We shouldn't ever get this, since previous call to SteamNetworking.IsP2PPacketAvailable() tells us there's a packet to read:
                continue;
            }

            if (allTunnels.ContainsKey(remoteSteamId))
            {
                allTunnels[remoteSteamId]._ForwardMessageToNetworkTransport(channelId, packet, packetSize);
            }
            else
            {
                // We shouldn't ever get this, transport event with an unknown connecion ID means something went VERY wrong!
                Debug.LogWarning("[" + Time.realtimeSinceStartup + "] Received SteamP2P packet from unknown steam ID " + remoteSteamId + ", discarding...");
            }
        }
    }

    private static bool _CheckNetworkTransportError(byte error, SteamNetworkTransportTunnel tunnel = null)
    {
        // With a tunnel, only that tunnel errors out; without one, every tunnel is cleaned up.
        // Returns false on error.
        if (error != (byte)NetworkError.Ok)
        {
            Debug.LogError("[" + Time.realtimeSinceStartup + "] NetworkTransport error: " + (NetworkError)error);
            if (tunnel != null)
            {
                tunnel._OnError();
            }
            else
            {
                // We'll just remove the errored out tunnel - the other one(s) will fail eventually, too
                CleanupTunnels();
            }
            return false;
        }
        return true;
    }

    // An easy to turn logging on/off:
    private static void _Log(string message)
    {
        if (_enableLogging)
        {
            Debug.Log("[" + Time.realtimeSinceStartup + "] " + message);
        }
    }

    /* -- private instance methods -- */

    // Forward NetworkTransport messages to Steam:
    private void _ForwardMessageToSteam(byte[] messageBuffer, int messageSize, int channelId)
    {
        if (_destroying)
        {
            return;
        }

        // An empty message is not forwarded.
        if (messageSize <= 0)
        {
            Debug.LogWarning("[" + Time.realtimeSinceStartup + "] Ignoring NetworkTransport message of size " + messageSize + " on channel " + channelId);
            return;
        }

        // Translate send all transport message(s) to send single Steam P2P message(s) and hope they get read from the other side before
        // the next one(s) come a knocking...
        SteamNetworking.SendP2PPacket(_steamId, messageBuffer, (uint)(messageSize), EP2PSend.k_EP2PSendReliable, channelId);
    }

    // Forward messages from Steam to NetworkTransport:
    private void _ForwardMessageToNetworkTransport(int channelId, byte[] messageBuffer, uint messageSize)
    {
        if (_destroying)
        {
            return;
        }

        if (messageSize <= 0)
        {
            Debug.LogWarning("[" + Time.realtimeSinceStartup + "] Ignoring SteamP2P message of size " + messageSize + " on channel " + channelId);
            return;
        }

        // Connect/disconnect SteamP2P messages should all arrive via extra, "connection state channel",
        // we'll use this information to propagate connection state to the NetworkTransport:
        if (channelId < _channelCount)
        {
            byte error;
            NetworkTransport.Send(_socketId, _connectionId, channelId, messageBuffer, (int)messageSize, out error);
            _CheckNetworkTransportError(error, this);
        }
        else
        {
            // State messages must be exactly one byte; only _DISCONNECT acts, and any other value
            // is ignored.
            if (messageSize == 1)
            {
                if (messageBuffer[0] == _DISCONNECT)
                {
                    _Log("Received disconnect message from SteamP2P, disconnecting...");
                    Cleanup();
                }
                return;
            }
            Debug.LogWarning("[" + Time.realtimeSinceStartup + "] Received incorrect message size for connection status channel: " + messageSize);
        }
    }

    private void _OnError()
    {
        // Cleanup runs before error handlers are called, so they see the tunnel already marked as
        // destroying.
        Cleanup();
        if (error != null)
        {
            error(this);
        }
    }

    private void _HandleSessionRequest(P2PSessionRequest_t sessionRequest)
    {
        // Every tunnel registers its own callbacks, so only the tunnel for the requesting Steam ID
        // accepts the session.
        if (sessionRequest.m_steamIDRemote == _steamId)
        {
            _Log("Accepting session request from " + _steamId);
            if (!SteamNetworking.AcceptP2PSessionWithUser(sessionRequest.m_steamIDRemote))
            {
                Debug.LogError("[" + Time.realtimeSinceStartup + "] Failed attempt to accept P2P Session with user " + sessionRequest.m_steamIDRemote);
            }
        }
    }

    private void _HandleConnectFail(P2PSessionConnectFail_t connectFail)
    {
        // Failure callbacks reach every tunnel; only the one for the failed Steam ID reacts.
        if (connectFail.m_steamIDRemote == _steamId)
        {
            Debug.LogError("[" + Time.realtimeSinceStartup + "] Connection to Steam ID " + _steamId + " failed, error: " + (EP2PSessionError)connectFail.m_eP2PSessionError);
            _OnError();
        }
    }
}
