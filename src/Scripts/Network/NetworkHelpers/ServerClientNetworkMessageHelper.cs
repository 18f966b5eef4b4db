using System;
using UnityEngine;
using UnityEngine.Networking;


// Unlike the associated NetworkMessageHelper and NetworkServerClientMessageHelper, when using
// this class we explicitly define 2 differnt message types, one for client to server and another
// for server to client. This allows us to build server side messages appropriately to support
// managing multiple clients and sending packets to each.

public class ServerClientNetworkMessageHelper<T1, T2> : ICleanup
	where T1 : MessageBase, new()
	where T2 : MessageBase, new()
{
	// Events
	public event Action<MessageBase> clientReceiveMessage;
	public event Action<MessageBase> serverReceiveMessage;

	// Protected Variables
	protected short _msgType;

	// Private Variables
	private NetworkClient _networkClient;

	// Constructor
	public ServerClientNetworkMessageHelper(short msgType)
	{
		_msgType = msgType;
		
		// Always respond to server side receive message events
		NetworkServer.RegisterHandler(_msgType, _HandleNetworkClientMessage);
		
		// Proxy to the client side receive message event
		MonoBehaviourSingleton<NetManager>.instance.networkClientChange += _HandleNetworkClientChanged;
		// The change event only covers later clients, so attach to the current one now.
		_HandleNetworkClientChanged(MonoBehaviourSingleton<NetManager>.instance.networkClient);
	}
	
	public virtual void Cleanup()
	{
		if (MonoBehaviourSingleton<NetManager>.exists) {
			MonoBehaviourSingleton<NetManager>.instance.networkClientChange -= _HandleNetworkClientChanged;
		}

		// Unregisters the whole message type on the server, including any other handler registered
		// for it.
		NetworkServer.UnregisterHandler(_msgType);
		_CleanupNetworkClientHandler();
	}
	
	public void SendToClients(T1 serverMessage)
	{
		if (NetworkServer.active) {
			// Both directions share _msgType; server-to-client carries T1 and client-to-server
			// carries T2, and each handler reads the matching type.
			NetworkServer.SendToAll(_msgType, serverMessage);
		}
	}
	
	public void SendToServer(T2 clientMessage)
	{
		if (MonoBehaviourSingleton<NetManager>.instance.connected) {
			// Sends only while NetManager reports a connection.
			_networkClient.Send(_msgType, clientMessage);
		}
	}
	
	private void _CleanupNetworkClientHandler()
	{
		if (_networkClient != null) {
			_networkClient.UnregisterHandler(_msgType);
		}
	}
	
	protected void _OnClientReceiveMessage(MessageBase message)
	{
		if (clientReceiveMessage != null) {
			clientReceiveMessage(message);
		}
	}
	
	protected void _OnServerReceiveMessage(MessageBase message)
	{
		if (serverReceiveMessage != null) {
			serverReceiveMessage(message);
		}
	}
	
	private void _HandleNetworkClientChanged(NetworkClient networkClient)
	{
		// Unregister from the previous client first so it stops delivering to this helper.
		_CleanupNetworkClientHandler();
		
		_networkClient = networkClient;
		_networkClient.RegisterHandler(_msgType, _HandleNetworkServerMessage);
	}
	
	private void _HandleNetworkServerMessage(NetworkMessage netServerMsg)
	{
		T1 serverMsg = netServerMsg.ReadMessage<T1>();
		_OnClientReceiveMessage(serverMsg);
	}
	
	private void _HandleNetworkClientMessage(NetworkMessage netClientMsg)
	{
		T2 clientMsg = netClientMsg.ReadMessage<T2>();
		_OnServerReceiveMessage(clientMsg);
	}
}
