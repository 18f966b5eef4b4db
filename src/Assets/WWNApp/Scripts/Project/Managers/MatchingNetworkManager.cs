/*
 * Defines the shared base for matchmaking back ends, plus a small holder for a host's address and
 * port. AbstractMatchMaker gives no-op virtual operations for finding, creating, inviting and
 * disconnecting, which subclasses override. It exposes C# events that subclasses raise through
 * protected _On methods. Host migration and peer addressing go through the NetConnectionManager
 * injected with SetNetConnectionManager, which must be set before those methods are called.
 */
using System;
using System.Net;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;

public class HostInfo
{
    public string ipAddress;
    public int port;

    public HostInfo(string ipAddressIn, int portIn)
    {
        ipAddress = ipAddressIn;
        port = portIn;
    }
}

public abstract class AbstractMatchMaker : ICleanup
{
    public const string ROOM_FULL = "ROOM_FULL";
    public const string GAME_STARTED = "GAME_STARTED";
    public const string INVALID_USER = "INVALID_USER";
    public const string NET_ERROR = "NET_ERROR";

    protected NetConnectionManager _netConnectionManager;

    protected bool _openToNewPlayers = true;

    public event System.Action noMatchFound;
    public event System.Action create;
    public event System.Action join;
    public event System.Action disconnect;
    public event System.Action error;
    public event System.Action connectionError;
    public event System.Action<string> joinFailed;

    /// <summary>
    /// Reads and writes go through virtual hooks, so a subclass can back this flag with its own
    /// state.
    /// </summary>
    public bool openToNewPlayers
    {
        get
        {
            return _GetOpenToNewPlayers();
        }
        set
        {
            _SetOpenToNewPlayers(value);
        }
    }

    public bool connectionAvailable
    {
        get
        {
            return _GetConnectionAvailable();
        }
    }

    /// <summary>
    /// By default this mirrors openToNewPlayers, while connectionAvailable is always true unless
    /// overridden.
    /// </summary>
    public bool newConnectionsAllowed
    {
        get
        {
            return _GetNewConnectionsAllowed();
        }
    }

    public int eloScore { get; protected set; }

    public virtual void Cleanup()
    {

    }

    public virtual void FindMatch(bool regional = true, int targetMatchSpace = 1, string selectedWorld = null, string selectedType = null, int eloScore = 0, int eloSearchRange = 0)
    {

    }

    public virtual void CreateMatch(string gameName, string world, string type, int eloScore, bool privateMatch)
    {

    }

    public virtual void Disconnect()
    {

    }

    public virtual void Invite()
    {

    }

    public virtual void InviteIds(string[] inviteIds, string message)
    {

    }

    public virtual void JoinInvitedSession()
    {

    }

    /// <summary>
    /// Picks the first peer, in the manager's list order, that is not the current host. If that
    /// peer is this client, it becomes the new host; otherwise this client connects to that peer's
    /// address.
    /// </summary>
    public virtual void StartHostMigration()
    {
        PeerInfoMessage candidatePeer = null;

        foreach (PeerInfoMessage peer in _netConnectionManager.peers)
        {
            if (peer.isHost == false)
            {
                candidatePeer = peer;
                break;
            }
        }

        if (candidatePeer.isYou)
        {
            _netConnectionManager.StartMigratedHost();
        }
        else
        {
            _netConnectionManager.ConnectMigrated(candidatePeer.address);
        }
    }

    public virtual EndPoint GetPeerEndPoint(PeerInfoMessage peer)
    {
        IPAddress ipAddress = IPAddress.Parse(peer.address);
        return new IPEndPoint(ipAddress, peer.port);
    }

    public virtual void SetNetConnectionManager(NetConnectionManager netConnectionManager)
    {
        _netConnectionManager = netConnectionManager;
    }

    /// <summary>
    /// Each _On method raises its event only when a handler is attached, so raising with no
    /// subscribers does nothing.
    /// </summary>
    protected void _OnNoMatchFound()
    {
        if (noMatchFound != null)
        {
            noMatchFound();
        }
    }

    protected void _OnJoin()
    {
        if (join != null)
        {
            join();
        }
    }

    protected void _OnCreate()
    {
        if (create != null)
        {
            create();
        }
    }

    protected void _OnDisconnect()
    {
        if (disconnect != null)
        {
            disconnect();
        }
    }

    protected void _OnError()
    {
        if (error != null)
        {
            error();
        }
    }

    protected void _OnConnectionError()
    {
        if (connectionError != null)
        {
            connectionError();
        }
    }

    protected void _OnJoinFailed(string errorCode)
    {
        if (joinFailed != null)
        {
            joinFailed(errorCode);
        }
    }

    protected virtual bool _GetOpenToNewPlayers()
    {
        return _openToNewPlayers;
    }

    protected virtual void _SetOpenToNewPlayers(bool openToNewPlayers)
    {
        _openToNewPlayers = openToNewPlayers;
    }

    protected virtual bool _GetConnectionAvailable()
    {
        return true;
    }

    protected virtual bool _GetNewConnectionsAllowed()
    {
        return _openToNewPlayers;
    }
}
