// Stand-in for UnityEngine.Networking.NetworkClient (UNET HLAPI client) and its in-memory LocalClient for a host.
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	/// <summary>
	/// A client connection to a server through the stand-in's NetworkTransport (loopback only). Connect makes a client
	/// host and connects; the Connect, Disconnect and Error handlers and the system handlers (spawn, destroy, owner,
	/// authority, state updates, sync lists) run as messages arrive, pumped once a frame.
	/// </summary>
	public class NetworkClient
	{
		protected enum ConnectState
		{
			None,
			Resolving,
			Resolved,
			Connecting,
			Connected,
			Disconnected,
			Failed
		}

		private static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();
		private static bool s_IsActive;

		private int m_HostPort;
		private int m_ClientId = -1;
		private int m_ClientConnectionId = -1;
		private string m_ServerIp = "";
		private int m_ServerPort;
		private HostTopology m_HostTopology;
		private readonly Dictionary<short, NetworkMessageDelegate> m_MessageHandlers = new Dictionary<short, NetworkMessageDelegate>();
		protected NetworkConnection m_Connection;
		protected ConnectState m_AsyncConnect = ConnectState.None;
		private readonly byte[] m_MsgBuffer = new byte[NetworkMessage.MaxMessageSize];
		private Type m_NetworkConnectionClass = typeof(NetworkConnection);

		public static List<NetworkClient> allClients { get { return s_Clients; } }
		public static bool active { get { return s_IsActive; } }

		public string serverIp { get { return m_ServerIp; } }
		public int serverPort { get { return m_ServerPort; } }
		public NetworkConnection connection { get { return m_Connection; } }
		public Dictionary<short, NetworkMessageDelegate> handlers { get { return m_MessageHandlers; } }
		public int numChannels { get { return m_HostTopology == null ? 0 : m_HostTopology.DefaultConfig.ChannelCount; } }
		public HostTopology hostTopology { get { return m_HostTopology; } }
		public bool isConnected { get { return m_AsyncConnect == ConnectState.Connected; } }

		internal static void ResetState()
		{
			foreach (NetworkClient client in new List<NetworkClient>(s_Clients))
			{
				client._RemoveHost();
			}
			s_Clients.Clear();
			s_IsActive = false;
		}

		public NetworkClient()
		{
			s_Clients.Add(this);
		}

		public NetworkClient(NetworkConnection conn)
		{
			s_Clients.Add(this);
			SetActive(true);
			m_Connection = conn;
			m_AsyncConnect = ConnectState.Connected;
			conn.SetHandlers(m_MessageHandlers);
			RegisterSystemHandlers(false);
		}

		internal static void SetActive(bool state)
		{
			s_IsActive = state;
		}

		public void SetNetworkConnectionClass<T>() where T : NetworkConnection
		{
			m_NetworkConnectionClass = typeof(T);
		}

		public bool Configure(ConnectionConfig config, int maxConnections)
		{
			return Configure(new HostTopology(config, maxConnections));
		}

		public bool Configure(HostTopology topology)
		{
			m_HostTopology = topology;
			return true;
		}

		internal void RegisterSystemHandlers(bool localClient)
		{
			ClientScene.RegisterSystemHandlers(this, localClient);
		}

		private void _PrepareForConnect()
		{
			SetActive(true);
			RegisterSystemHandlers(false);
			if (m_HostTopology == null)
			{
				ConnectionConfig config = new ConnectionConfig();
				config.AddChannel(QosType.ReliableSequenced);
				config.AddChannel(QosType.Unreliable);
				m_HostTopology = new HostTopology(config, 8);
			}
			_RemoveHost();
			m_ClientId = NetworkTransport.AddHost(m_HostTopology, m_HostPort);
		}

		private void _RemoveHost()
		{
			if (m_ClientId != -1)
			{
				NetworkTransport.RemoveHost(m_ClientId);
				m_ClientId = -1;
			}
		}

		public void Connect(string serverIp, int serverPort)
		{
			_PrepareForConnect();
			m_ServerPort = serverPort;
			m_ServerIp = serverIp == "localhost" ? "127.0.0.1" : serverIp;
			_Connect();
		}

		public void Connect(EndPoint secureTunnelEndPoint)
		{
			IPEndPoint ip = secureTunnelEndPoint as IPEndPoint;
			if (ip == null)
			{
				if (LogFilter.logError) Debug.LogError("Connect failed: the end point is not an IP end point: " + secureTunnelEndPoint);
				m_AsyncConnect = ConnectState.Failed;
				return;
			}
			Connect(ip.Address.ToString(), ip.Port);
		}

		/// <summary>Connects to the host of a match found through NetworkMatch (a process on this machine).</summary>
		public void Connect(MatchInfo matchInfo)
		{
			_PrepareForConnect();
			m_ServerIp = matchInfo.address;
			m_ServerPort = matchInfo.port;
			_Connect();
		}

		private void _Connect()
		{
			byte error;
			m_AsyncConnect = ConnectState.Connecting;
			m_ClientConnectionId = NetworkTransport.Connect(m_ClientId, m_ServerIp, m_ServerPort, 0, out error);
			m_Connection = (NetworkConnection)Activator.CreateInstance(m_NetworkConnectionClass);
			m_Connection.SetHandlers(m_MessageHandlers);
			m_Connection.Initialize(m_ServerIp, m_ClientId, m_ClientConnectionId, m_HostTopology);
			if (error != 0)
			{
				m_AsyncConnect = ConnectState.Failed;
				_GenerateError(error);
			}
		}

		public bool ReconnectToNewHost(string serverIp, int serverPort)
		{
			if (!active)
			{
				if (LogFilter.logError) Debug.LogError("Reconnect - NetworkClient must be active");
				return false;
			}
			if (m_Connection == null)
			{
				if (LogFilter.logError) Debug.LogError("Reconnect - no old connection exists");
				return false;
			}
			ClientScene.HandleClientDisconnect(m_Connection);
			ClientScene.ClearLocalPlayers();
			m_Connection.Disconnect();
			m_Connection = null;
			Connect(serverIp, serverPort);
			return true;
		}

		public bool ReconnectToNewHost(EndPoint secureTunnelEndPoint)
		{
			IPEndPoint ip = secureTunnelEndPoint as IPEndPoint;
			return ip != null && ReconnectToNewHost(ip.Address.ToString(), ip.Port);
		}

		public virtual void Disconnect()
		{
			m_AsyncConnect = ConnectState.Disconnected;
			ClientScene.HandleClientDisconnect(m_Connection);
			if (m_Connection != null)
			{
				m_Connection.Disconnect();
				m_Connection.Dispose();
				m_Connection = null;
				_RemoveHost();
			}
		}

		public void Shutdown()
		{
			_RemoveHost();
			s_Clients.Remove(this);
			if (s_Clients.Count == 0)
			{
				SetActive(false);
			}
		}

		public bool Send(short msgType, MessageBase msg)
		{
			return SendByChannel(msgType, msg, Channels.DefaultReliable);
		}

		public bool SendByChannel(short msgType, MessageBase msg, int channelId)
		{
			if (m_Connection == null || (m_AsyncConnect != ConnectState.Connected && !(this is LocalClient)))
			{
				if (LogFilter.logError) Debug.LogError("NetworkClient Send when not connected to a server");
				return false;
			}
			return m_Connection.SendByChannel(msgType, msg, channelId);
		}

		public bool SendWriter(NetworkWriter writer, int channelId)
		{
			if (m_Connection == null || m_AsyncConnect != ConnectState.Connected)
			{
				if (LogFilter.logError) Debug.LogError("NetworkClient SendWriter when not connected to a server");
				return false;
			}
			return m_Connection.SendWriter(writer, channelId);
		}

		public bool SendBytes(byte[] data, int numBytes, int channelId)
		{
			if (m_Connection == null || m_AsyncConnect != ConnectState.Connected)
			{
				if (LogFilter.logError) Debug.LogError("NetworkClient SendBytes when not connected to a server");
				return false;
			}
			return m_Connection.SendBytes(data, numBytes, channelId);
		}

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			if (msgType <= MsgType.InternalHighest)
			{
				if (LogFilter.logError) Debug.LogError("Cannot replace system message handler " + msgType);
				return;
			}
			m_MessageHandlers[msgType] = handler;
		}

		public void RegisterHandlerSafe(short msgType, NetworkMessageDelegate handler)
		{
			m_MessageHandlers[msgType] = handler;
		}

		public void UnregisterHandler(short msgType)
		{
			m_MessageHandlers.Remove(msgType);
		}

		internal void _GenerateError(byte error)
		{
			NetworkMessageDelegate handler;
			if (!m_MessageHandlers.TryGetValue(MsgType.Error, out handler) || handler == null) return;
			ErrorMessage msg = new ErrorMessage();
			msg.errorCode = error;
			NetworkWriter writer = new NetworkWriter();
			msg.Serialize(writer);
			NetworkMessage netMsg = new NetworkMessage();
			netMsg.msgType = MsgType.Error;
			netMsg.reader = new NetworkReader(writer);
			netMsg.conn = m_Connection;
			netMsg.channelId = 0;
			handler(netMsg);
		}

		/// <summary>Pumps all clients (once a frame).</summary>
		internal static void UpdateClients()
		{
			foreach (NetworkClient client in new List<NetworkClient>(s_Clients))
			{
				client.Update();
			}
		}

		internal virtual void Update()
		{
			if (m_ClientId == -1) return;
			NetworkEventType networkEvent;
			do
			{
				int connectionId, channelId, receivedSize;
				byte error;
				networkEvent = NetworkTransport.ReceiveFromHost(m_ClientId, out connectionId, out channelId, m_MsgBuffer, m_MsgBuffer.Length, out receivedSize, out error);
				if (m_Connection != null) m_Connection.lastError = (NetworkError)error;
				switch (networkEvent)
				{
					case NetworkEventType.ConnectEvent:
						if (error != 0)
						{
							_GenerateError(error);
							break;
						}
						m_AsyncConnect = ConnectState.Connected;
						if (m_Connection != null) m_Connection.InvokeHandlerNoData(MsgType.Connect);
						break;
					case NetworkEventType.DataEvent:
						if (error != 0)
						{
							_GenerateError(error);
							break;
						}
						if (m_Connection != null) m_Connection.TransportReceive(m_MsgBuffer, receivedSize, channelId);
						break;
					case NetworkEventType.DisconnectEvent:
						bool wasConnecting = m_AsyncConnect == ConnectState.Connecting;
						m_AsyncConnect = ConnectState.Disconnected;
						if (error != 0 && ((NetworkError)error != NetworkError.Timeout || wasConnecting))
						{
							_GenerateError(error);
						}
						ClientScene.HandleClientDisconnect(m_Connection);
						if (m_Connection != null)
						{
							m_Connection.InvokeHandlerNoData(MsgType.Disconnect);
						}
						break;
				}
			} while (m_ClientId != -1 && networkEvent != NetworkEventType.Nothing);
		}
	}

	/// <summary>The host's own client: talks to the server in memory.</summary>
	internal sealed class LocalClient : NetworkClient
	{
		private struct InternalMsg
		{
			public byte[] buffer;
			public int channelId;
		}

		private readonly List<InternalMsg> m_InternalMsgs = new List<InternalMsg>();
		private bool m_Connected;

		public override void Disconnect()
		{
			ClientScene.HandleClientDisconnect(m_Connection);
			if (m_Connected)
			{
				PostInternalMessage(MsgType.Disconnect);
				m_Connected = false;
			}
			m_AsyncConnect = ConnectState.Disconnected;
			NetworkServer.RemoveLocalClient();
		}

		internal void InternalConnectLocalServer(bool generateConnectMsg)
		{
			m_Connection = new ULocalConnectionToServer();
			m_Connection.SetHandlers(handlers);
			m_Connection.connectionId = NetworkServer.AddLocalClient(this);
			m_AsyncConnect = ConnectState.Connected;
			SetActive(true);
			RegisterSystemHandlers(true);
			if (generateConnectMsg)
			{
				PostInternalMessage(MsgType.Connect);
			}
			m_Connected = true;
		}

		internal void PostDisconnect()
		{
			if (m_Connected)
			{
				PostInternalMessage(MsgType.Disconnect);
				m_Connected = false;
			}
			m_AsyncConnect = ConnectState.Disconnected;
		}

		internal override void Update()
		{
			_ProcessInternalMessages();
		}

		private void PostInternalMessage(short msgType)
		{
			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(msgType);
			writer.FinishMessage();
			m_InternalMsgs.Add(new InternalMsg { buffer = writer.ToArray(), channelId = 0 });
		}

		internal void InvokeBytesOnClient(byte[] buffer, int numBytes, int channelId)
		{
			byte[] copy = new byte[numBytes];
			Buffer.BlockCopy(buffer, 0, copy, 0, numBytes);
			m_InternalMsgs.Add(new InternalMsg { buffer = copy, channelId = channelId });
		}

		private void _ProcessInternalMessages()
		{
			if (m_InternalMsgs.Count == 0 || m_Connection == null) return;
			InternalMsg[] msgs = m_InternalMsgs.ToArray();
			m_InternalMsgs.Clear();
			foreach (InternalMsg msg in msgs)
			{
				if (m_Connection == null) break;
				m_Connection.TransportReceive(msg.buffer, msg.buffer.Length, msg.channelId);
			}
		}
	}
}
