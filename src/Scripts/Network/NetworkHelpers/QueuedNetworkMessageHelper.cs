using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


// Send messages will be queued in this class and sent upon establishing a connection to ensure
// that all clients have the same state of collectable assets, with a specified authoritative flag

public class QueuedNetworkMessageHelper<T> : NetworkMessageHelper<T> where T : MessageBase, new()
{
	/// <summary>
	/// Every message sent out is kept for the helper's lifetime so it can be replayed to each new
	/// client.
	/// </summary>
	private List<QueuedMessage> _queuedMessages = new List<QueuedMessage>();
	
	public QueuedNetworkMessageHelper(short msgType) : base(msgType, true)
	{
		// Listen to when a client connects and send all of the receive event queued messages.
		MonoBehaviourSingleton<NetManager>.instance.clientConnect += _HandleClientConnected;
	}
	
	public override void Cleanup()
	{
		// Only unsubscribe while the NetManager singleton still exists.
		if (MonoBehaviourSingleton<NetManager>.exists) {
			MonoBehaviourSingleton<NetManager>.instance.clientConnect -= _HandleClientConnected;
		}
		
		base.Cleanup();
	}
	
	protected override void _SendMessageToClients(T msg, bool forceSend = false, NetworkConnection originatingConnection = null)
	{
		// Unforced sends on an authoritative helper go to server listeners instead; only
		// non-authoritative or forced ones reach clients and the queue.
		if (!authoritative || forceSend) {
			_DoSendMessageToClients(msg, originatingConnection);
			// authorized records forceSend, which decides replay when authoritative.
			_queuedMessages.Add(new QueuedMessage() { message = msg, authorized = forceSend });
		} else if (!_OnServerReceiveMessage(msg)) {
			Debug.LogError("MessageHelper set to authoritative but no event listener registered for serverReceiveMessage event!");
		}
	}
	
	private void _HandleClientConnected(NetworkConnection conn)
	{
		// Replays in send order so a late joiner ends with the same final state.
		foreach (QueuedMessage queuedMsg in _queuedMessages) {
			// Don't resend any non-authorative messages as this is the responsibility of the clients
			// which contain consistent state.
			if (!authoritative || queuedMsg.authorized) {
				NetworkServer.SendToClient(conn.connectionId, _msgType, queuedMsg.message);
			}
		}
	}
}
