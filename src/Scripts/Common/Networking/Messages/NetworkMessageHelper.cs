/*
 * Wraps one message type so game code can send it and get events when it arrives. On the server,
 * Send and incoming client messages are relayed to clients, optionally skipping the sender; with
 * authoritative set, relaying waits for serverReceiveMessage listeners and a later Authorize call.
 * On clients, received messages raise receiveMessage and are kept for RetrieveLastMessage. The
 * client handler follows NetManager's current NetworkClient, and Cleanup removes every
 * registration.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkMessageHelper<T> : ICleanup where T : MessageBase, new()
{
    public event Action<MessageBase> receiveMessage;
    public event Action<MessageBase> serverReceiveMessage;

    /// <summary>
    /// When true, server-side messages are held for serverReceiveMessage listeners and go out only
    /// when Authorize is called.
    /// </summary>
    public bool authoritative;

    protected short _msgType;
    private NetworkClient _networkClient;

    private T _lastMessage;
    protected T _lastServerMessage;
    private NetworkConnection _lastOriginatingConnection;

    /// <summary>
    /// When false, a relayed client message skips the connection it came from.
    /// </summary>
    private bool _sendToOriginatingConection;

    public NetworkMessageHelper(short msgType, bool sendToOriginatingConectionIn = true)
    {
        _msgType = msgType;
        _networkClient = NetManager.instance.networkClient;

        _sendToOriginatingConection = sendToOriginatingConectionIn;
        NetworkServer.RegisterHandler(_msgType, _HandleNetworkServerMessage);

        NetManager.instance.networkClientChange += _HandleNetworkClientChanged;
        _HandleNetworkClientChanged(NetManager.instance.networkClient);
    }

    public virtual void Cleanup()
    {
        if (NetManager.exists)
        {
            NetManager.instance.networkClientChange -= _HandleNetworkClientChanged;
        }

        NetworkServer.UnregisterHandler(_msgType);

        _CleanupNetworkClientHandler();
    }

    /// <summary>
    /// A server relays the message itself. A connected client sends it to the server, whose
    /// _HandleNetworkServerMessage then relays it. With neither a server nor a connection, the
    /// message is dropped.
    /// </summary>
    public void Send(T msg)
    {
        // Server is authoritative
        if (NetworkServer.active)
        {
            // Bounce message back to clients
            _lastServerMessage = msg;
            _SendMessageToClients(msg);
        }
        else if (NetManager.instance.connected)
        {
            _networkClient.Send(_msgType, msg);
        }
    }

    /// <summary>
    /// Releases the held server message with forceSend, which bypasses the authoritative check;
    /// with authoritative off or no active server it does nothing.
    /// </summary>
    public void Authorize()
    {
        if (authoritative && NetworkServer.active)
        {
            _SendMessageToClients(_lastServerMessage, true, _lastOriginatingConnection);
        }
    }

    public T RetrieveLastMessage()
    {
        return _lastMessage;
    }

    /// <summary>
    /// Non-authoritative helpers send at once. Authoritative ones pass the message to
    /// serverReceiveMessage listeners, so it goes out only on a later Authorize; with no listener
    /// registered, a warning is logged and it stays unsent.
    /// </summary>
    protected virtual void _SendMessageToClients(T msg, bool forceSend = false, NetworkConnection originatingConnection = null)
    {
        // AWaiting authorization
        if (!authoritative || forceSend)
        {
            _DoSendMessageToClients(msg, originatingConnection);
        }
        else if (!_OnServerReceiveMessage(msg))
        {
            Debug.LogWarning("MessageHelper set to authoritative but no event listener registered for serverReceiveMessage event!");
        }
    }

    protected void _DoSendMessageToClients(T msg, NetworkConnection originatingConnection = null)
    {
        // Per-connection sends skip null slots in NetworkServer.connections and the sender's id;
        // otherwise a single SendToAll covers every client.
        if (originatingConnection != null && !_sendToOriginatingConection)
        {
            foreach (NetworkConnection connection in NetworkServer.connections)
            {
                if (connection != null && connection.connectionId != originatingConnection.connectionId)
                {
                    NetworkServer.SendToClient(connection.connectionId, _msgType, msg);
                }
            }
        }
        else
        {
            NetworkServer.SendToAll(_msgType, msg);
        }

        _lastOriginatingConnection = null;
        _lastServerMessage = null;
    }

    private void _CleanupNetworkClientHandler()
    {
        if (_networkClient != null)
        {
            _networkClient.UnregisterHandler(_msgType);
        }
    }

    protected void _OnReceiveMessage(MessageBase message)
    {
        if (receiveMessage != null)
        {
            receiveMessage(message);
        }
    }

    protected bool _OnServerReceiveMessage(MessageBase message)
    {
        if (serverReceiveMessage != null)
        {
            serverReceiveMessage(message);
            return true;
        }

        return false;
    }

    private void _HandleNetworkClientChanged(NetworkClient networkClient)
    {
        // Unregisters from the old client first, so a replaced client keeps no handler for this
        // type.
        _CleanupNetworkClientHandler();

        this._networkClient = networkClient;
        this._networkClient.RegisterHandler(_msgType, _HandleNetworkClientMessage);
    }

    private void _HandleNetworkClientMessage(NetworkMessage netMsg)
    {
        _lastMessage = netMsg.ReadMessage<T>();
        _OnReceiveMessage(_lastMessage);
    }

    private void _HandleNetworkServerMessage(NetworkMessage netMsg)
    {
        _lastServerMessage = netMsg.ReadMessage<T>();
        // The sender's connection is kept so a later Authorize can exclude it when
        // _sendToOriginatingConection is false.
        _lastOriginatingConnection = netMsg.conn;

        _SendMessageToClients(_lastServerMessage, false, _lastOriginatingConnection);
    }
}
