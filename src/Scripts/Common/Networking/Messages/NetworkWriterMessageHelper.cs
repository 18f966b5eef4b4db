/*
 * Sends raw NetworkWriter payloads under one message type and hands received readers to listeners.
 * Callers get a writer with the type already started from StartWriter, write their fields, then
 * pass it to SendWriterToAll or SendWriterToConnection, which finish and send it only while a
 * server is active. On clients, the handler registered on NetManager's current NetworkClient
 * raises receiveMessage with the message's reader.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkWriterMessageHelper : ICleanup
{
    public event Action<NetworkReader> receiveMessage;

    protected short _msgType;
    private NetworkClient _networkClient;

    public NetworkWriterMessageHelper(short msgType)
    {
        _msgType = msgType;
        _networkClient = NetManager.instance.networkClient;

        NetManager.instance.networkClientChange += _HandleNetworkClientChanged;
        _HandleNetworkClientChanged(NetManager.instance.networkClient);
    }

    public void Cleanup()
    {
        if (NetManager.exists)
        {
            NetManager.instance.networkClientChange -= _HandleNetworkClientChanged;
        }

        _CleanupNetworkClientHandler();
    }

    public NetworkWriter StartWriter()
    {
        NetworkWriter writer = new NetworkWriter();
        writer.StartMessage(_msgType);

        return writer;
    }

    /// <summary>
    /// Every send uses channel 0, and null slots in NetworkServer.connections are skipped. When no
    /// server is active, nothing is sent and the writer is left unfinished.
    /// </summary>
    public void SendWriterToAll(NetworkWriter writer)
    {
        // Server is authoritative
        if (NetworkServer.active)
        {
            writer.FinishMessage();

            foreach (NetworkConnection conn in NetworkServer.connections)
            {
                if (conn != null)
                {
                    conn.SendWriter(writer, 0);
                }
            }
        }
    }

    public void SendWriterToConnection(NetworkWriter writer, NetworkConnection conn)
    {
        if (NetworkServer.active)
        {
            writer.FinishMessage();
            conn.SendWriter(writer, 0);
        }
    }

    private void _CleanupNetworkClientHandler()
    {
        if (_networkClient != null)
        {
            _networkClient.UnregisterHandler(_msgType);
        }
    }

    /// <summary>
    /// Listeners read directly from the message's reader, so they must read fields in the order the
    /// sender wrote them after StartWriter.
    /// </summary>
    protected void _OnReceiveMessage(NetworkReader reader)
    {
        if (receiveMessage != null)
        {
            receiveMessage(reader);
        }
    }

    private void _HandleNetworkClientChanged(NetworkClient networkClient)
    {
        _CleanupNetworkClientHandler();

        this._networkClient = networkClient;
        this._networkClient.RegisterHandler(_msgType, _HandleNetworkClientMessage);
    }

    private void _HandleNetworkClientMessage(NetworkMessage netMsg)
    {
        _OnReceiveMessage(netMsg.reader);
    }
}
