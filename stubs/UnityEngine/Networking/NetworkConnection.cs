// Stand-in for UnityEngine.Networking.NetworkConnection (UNET HLAPI): one connection, its message handlers and framing; plus the in-memory connections of a host's own client.
using System;
using System.Collections.Generic;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	public class NetworkConnection : IDisposable
	{
		public int hostId = -1;
		public int connectionId = -1;
		public bool isReady;
		public string address;
		public float lastMessageTime;
		public bool logNetworkMessages = false;
		public NetworkError lastError;

		private readonly List<PlayerController> m_PlayerControllers = new List<PlayerController>();
		private readonly HashSet<NetworkIdentity> m_VisList = new HashSet<NetworkIdentity>();
		private HashSet<NetworkInstanceId> m_ClientOwnedObjects;
		private Dictionary<short, NetworkMessageDelegate> m_MessageHandlersDict;
		private readonly NetworkMessage m_MessageInfo = new NetworkMessage();
		private readonly NetworkWriter m_Writer = new NetworkWriter();
		private HostTopology m_Topology;
		private bool m_Disposed;

		public List<PlayerController> playerControllers { get { return m_PlayerControllers; } }
		public HashSet<NetworkInstanceId> clientOwnedObjects { get { return m_ClientOwnedObjects; } }
		public virtual bool isConnected { get { return hostId != -1; } }

		public virtual void Initialize(string networkAddress, int networkHostId, int networkConnectionId, HostTopology hostTopology)
		{
			address = networkAddress;
			hostId = networkHostId;
			connectionId = networkConnectionId;
			m_Topology = hostTopology;
		}

		~NetworkConnection()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!m_Disposed && m_ClientOwnedObjects != null && disposing)
			{
				m_ClientOwnedObjects.Clear();
			}
			m_Disposed = true;
		}

		public virtual void Disconnect()
		{
			address = "";
			isReady = false;
			ClientScene.HandleClientDisconnect(this);
			if (hostId == -1)
			{
				return;
			}
			byte error;
			NetworkTransport.Disconnect(hostId, connectionId, out error);
			RemoveObservers();
		}

		internal void SetHandlers(Dictionary<short, NetworkMessageDelegate> handlers)
		{
			m_MessageHandlersDict = handlers;
		}

		public bool InvokeHandlerNoData(short msgType)
		{
			return InvokeHandler(msgType, null, 0);
		}

		public bool InvokeHandler(short msgType, NetworkReader reader, int channelId)
		{
			NetworkMessageDelegate msgDelegate;
			if (m_MessageHandlersDict != null && m_MessageHandlersDict.TryGetValue(msgType, out msgDelegate) && msgDelegate != null)
			{
				m_MessageInfo.msgType = msgType;
				m_MessageInfo.conn = this;
				m_MessageInfo.reader = reader;
				m_MessageInfo.channelId = channelId;
				msgDelegate(m_MessageInfo);
				return true;
			}
			return false;
		}

		public bool InvokeHandler(NetworkMessage netMsg)
		{
			NetworkMessageDelegate msgDelegate;
			if (m_MessageHandlersDict != null && m_MessageHandlersDict.TryGetValue(netMsg.msgType, out msgDelegate) && msgDelegate != null)
			{
				msgDelegate(netMsg);
				return true;
			}
			return false;
		}

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			if (m_MessageHandlersDict == null) m_MessageHandlersDict = new Dictionary<short, NetworkMessageDelegate>();
			m_MessageHandlersDict[msgType] = handler;
		}

		public void UnregisterHandler(short msgType)
		{
			if (m_MessageHandlersDict != null) m_MessageHandlersDict.Remove(msgType);
		}

		internal void SetPlayerController(PlayerController player)
		{
			while (player.playerControllerId >= m_PlayerControllers.Count)
			{
				m_PlayerControllers.Add(new PlayerController());
			}
			m_PlayerControllers[player.playerControllerId] = player;
		}

		internal void RemovePlayerController(short playerControllerId)
		{
			for (int i = 0; i < m_PlayerControllers.Count; i++)
			{
				if (m_PlayerControllers[i].playerControllerId == playerControllerId && m_PlayerControllers[i].IsValid)
				{
					m_PlayerControllers[i] = new PlayerController();
					return;
				}
			}
		}

		internal bool GetPlayerController(short playerControllerId, out PlayerController playerController)
		{
			playerController = null;
			foreach (PlayerController p in m_PlayerControllers)
			{
				if (p.IsValid && p.playerControllerId == playerControllerId)
				{
					playerController = p;
					return true;
				}
			}
			return false;
		}

		public virtual bool Send(short msgType, MessageBase msg)
		{
			return SendByChannel(msgType, msg, Channels.DefaultReliable);
		}

		public virtual bool SendByChannel(short msgType, MessageBase msg, int channelId)
		{
			m_Writer.StartMessage(msgType);
			msg.Serialize(m_Writer);
			m_Writer.FinishMessage();
			return SendWriter(m_Writer, channelId);
		}

		public virtual bool SendBytes(byte[] bytes, int numBytes, int channelId)
		{
			if (logNetworkMessages) Debug.Log("ConnectionSend con:" + connectionId + " bytes:" + NetworkMessage.Dump(bytes, numBytes));
			byte error;
			bool ok = TransportSend(bytes, numBytes, channelId, out error);
			if (!ok)
			{
				lastError = (NetworkError)error;
				if (LogFilter.logError) Debug.LogError("SendBytes: failed on connection " + connectionId + " channel " + channelId + ": " + (NetworkError)error);
			}
			return ok;
		}

		public virtual bool SendWriter(NetworkWriter writer, int channelId)
		{
			return SendBytes(writer.AsArray(), writer.PositionInt, channelId);
		}

		public virtual bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
		{
			return NetworkTransport.Send(hostId, connectionId, channelId, bytes, numBytes, out error);
		}

		/// <summary>Splits received bytes into messages ([UInt16 size][Int16 type][payload]…) and calls their handlers.</summary>
		public virtual void TransportReceive(byte[] bytes, int numBytes, int channelId)
		{
			HandleBytes(bytes, numBytes, channelId);
		}

		protected void HandleBytes(byte[] buffer, int receivedSize, int channelId)
		{
			int pos = 0;
			while (pos + 4 <= receivedSize)
			{
				ushort sz = (ushort)(buffer[pos] | (buffer[pos + 1] << 8));
				short msgType = (short)(buffer[pos + 2] | (buffer[pos + 3] << 8));
				pos += 4;
				if (pos + sz > receivedSize)
				{
					if (LogFilter.logError) Debug.LogError("NetworkConnection: message of type " + msgType + " is cut short (" + sz + " bytes announced, " + (receivedSize - pos) + " there)");
					return;
				}
				NetworkReader msgReader = new NetworkReader(buffer, pos, sz);
				pos += sz;
				if (logNetworkMessages) Debug.Log("ConnectionRecv con:" + connectionId + " type:" + msgType + " size:" + sz);

				NetworkMessageDelegate msgDelegate = null;
				if (m_MessageHandlersDict != null) m_MessageHandlersDict.TryGetValue(msgType, out msgDelegate);
				if (msgDelegate != null)
				{
					m_MessageInfo.msgType = msgType;
					m_MessageInfo.reader = msgReader;
					m_MessageInfo.conn = this;
					m_MessageInfo.channelId = channelId;
					lastMessageTime = Time.realtimeSinceStartup;
					msgDelegate(m_MessageInfo);
				}
				else
				{
					if (LogFilter.logError) Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
				}
			}
		}

		internal void AddToVisList(NetworkIdentity uv)
		{
			m_VisList.Add(uv);
		}

		internal void RemoveObservers()
		{
			m_VisList.Clear();
		}

		internal void AddOwnedObject(NetworkIdentity obj)
		{
			if (m_ClientOwnedObjects == null) m_ClientOwnedObjects = new HashSet<NetworkInstanceId>();
			m_ClientOwnedObjects.Add(obj.netId);
		}

		internal void RemoveOwnedObject(NetworkIdentity obj)
		{
			if (m_ClientOwnedObjects != null) m_ClientOwnedObjects.Remove(obj.netId);
		}

		public override string ToString()
		{
			return string.Format("hostId: {0} connectionId: {1} isReady: {2} channel count: {3}", hostId, connectionId, isReady,
				m_Topology == null ? 0 : m_Topology.DefaultConfig.ChannelCount);
		}
	}

	public class Channels
	{
		public const int DefaultReliable = 0;
	}

	/// <summary>The server's connection to the host's own client: messages go into that client's queue.</summary>
	internal class ULocalConnectionToClient : NetworkConnection
	{
		private readonly LocalClient m_LocalClient;

		public LocalClient localClient { get { return m_LocalClient; } }

		public ULocalConnectionToClient(LocalClient localClient)
		{
			address = "localClient";
			m_LocalClient = localClient;
		}

		public override bool isConnected { get { return true; } }

		public override bool SendBytes(byte[] bytes, int numBytes, int channelId)
		{
			m_LocalClient.InvokeBytesOnClient(bytes, numBytes, channelId);
			return true;
		}

		public override bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
		{
			m_LocalClient.InvokeBytesOnClient(bytes, numBytes, channelId);
			error = 0;
			return true;
		}

		public override void Disconnect()
		{
			isReady = false;
			m_LocalClient.PostDisconnect();
		}
	}

	/// <summary>The host's own client's connection to the server: messages reach the server at once.</summary>
	internal class ULocalConnectionToServer : NetworkConnection
	{
		public ULocalConnectionToServer()
		{
			address = "localServer";
		}

		public override bool isConnected { get { return NetworkServer.active; } }

		public override bool SendBytes(byte[] bytes, int numBytes, int channelId)
		{
			if (numBytes <= 0)
			{
				if (LogFilter.logError) Debug.LogError("LocalConnection:SendBytes cannot send zero bytes");
				return false;
			}
			return NetworkServer.InvokeBytesFromLocalClient(bytes, numBytes, channelId);
		}

		public override bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
		{
			error = 0;
			return NetworkServer.InvokeBytesFromLocalClient(bytes, numBytes, channelId);
		}

		public override void Disconnect()
		{
			isReady = false;
			ClientScene.HandleClientDisconnect(this);
			NetworkServer.RemoveLocalClient();
		}
	}
}
