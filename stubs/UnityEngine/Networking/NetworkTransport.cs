// Stand-in for UNET's LLAPI (UnityEngine.Networking.NetworkTransport, HostTopology, ConnectionConfig, QosType, NetworkEventType, NetworkError): a small real transport over 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
	public enum NetworkEventType
	{
		DataEvent = 0,
		ConnectEvent = 1,
		DisconnectEvent = 2,
		Nothing = 3,
		BroadcastEvent = 4,
	}

	public enum NetworkError
	{
		Ok = 0,
		WrongHost = 1,
		WrongConnection = 2,
		WrongChannel = 3,
		NoResources = 4,
		BadMessage = 5,
		Timeout = 6,
		MessageToLong = 7,
		WrongOperation = 8,
		VersionMismatch = 9,
		CRCMismatch = 10,
		DNSFailure = 11,
		UsageError = 12,
	}

	public enum QosType
	{
		Unreliable = 0,
		UnreliableFragmented = 1,
		UnreliableSequenced = 2,
		Reliable = 3,
		ReliableFragmented = 4,
		ReliableSequenced = 5,
		StateUpdate = 6,
		ReliableStateUpdate = 7,
		AllCostDelivery = 8,
		UnreliableFragmentedSequenced = 9,
		ReliableFragmentedSequenced = 10,
	}

	[Serializable]
	public class ChannelQOS
	{
		private QosType m_Type;

		public ChannelQOS(QosType value) { m_Type = value; }
		public ChannelQOS() { m_Type = QosType.Unreliable; }
		public ChannelQOS(ChannelQOS channel) { m_Type = channel.m_Type; }
	}

	[Serializable]
	public class ConnectionConfig
	{
		private readonly List<ChannelQOS> m_Channels = new List<ChannelQOS>();

		public ushort PacketSize = 1440;
		public ushort FragmentSize = 500;
		public uint ResendTimeout = 1200;
		public uint DisconnectTimeout = 2000;
		public uint ConnectTimeout = 2000;
		public uint PingTimeout = 500;
		public ushort MaxSentMessageQueueSize = 128;

		public ConnectionConfig() { }

		public ConnectionConfig(ConnectionConfig config)
		{
			if (config == null) throw new NullReferenceException("config is not defined");
			PacketSize = config.PacketSize;
			FragmentSize = config.FragmentSize;
			ResendTimeout = config.ResendTimeout;
			DisconnectTimeout = config.DisconnectTimeout;
			ConnectTimeout = config.ConnectTimeout;
			PingTimeout = config.PingTimeout;
			MaxSentMessageQueueSize = config.MaxSentMessageQueueSize;
			foreach (ChannelQOS channel in config.m_Channels) m_Channels.Add(new ChannelQOS(channel));
		}

		public byte AddChannel(QosType value)
		{
			if (m_Channels.Count > 255) throw new ArgumentOutOfRangeException("Channels Count should be less than 256");
			m_Channels.Add(new ChannelQOS(value));
			return (byte)(m_Channels.Count - 1);
		}

		public int ChannelCount { get { return m_Channels.Count; } }

		public List<ChannelQOS> Channels { get { return m_Channels; } }
	}

	[Serializable]
	public class HostTopology
	{
		private ConnectionConfig m_DefConfig;
		private int m_MaxDefConnections;

		public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections)
		{
			if (defaultConfig == null) throw new NullReferenceException("config is not defined");
			if (maxDefaultConnections <= 0) throw new ArgumentOutOfRangeException("maxDefaultConnections", "count connection should be > 0");
			m_DefConfig = new ConnectionConfig(defaultConfig);
			m_MaxDefConnections = maxDefaultConnections;
		}

		public ConnectionConfig DefaultConfig { get { return m_DefConfig; } }
		public int MaxDefaultConnections { get { return m_MaxDefConnections; } }
	}

	[Serializable]
	public class GlobalConfig
	{
	}

	/// <summary>
	/// UNET's low level transport, for game processes on this machine only. A host is a UDP socket on 127.0.0.1 (never any
	/// other address) at the asked port plus the offset in the environment setting UNET_STANDIN_PORT_OFFSET (default 0);
	/// a connection to a port that a host of this same process has is kept in memory, so two processes may both use the
	/// same port numbers for their own inside connections. Connection ids start at 1 on each host, and the lowest free one is given out. Messages up to 64 KB
	/// travel whole (loopback keeps their order and does not lose them); a connection that hears nothing for
	/// DisconnectTimeout×5 ms is dropped, and Connect gives up after ConnectTimeout×2 ms.
	/// </summary>
	public static class NetworkTransport
	{
		private const byte PKT_CONNECT = 1;
		private const byte PKT_ACCEPT = 2;
		private const byte PKT_DATA = 3;
		private const byte PKT_DISCONNECT = 4;
		private const byte PKT_PING = 5;
		private static readonly byte[] MAGIC = { (byte)'U', (byte)'L', (byte)'L', (byte)'1' };
		private const int HEADER = 4 + 1 + 4 + 4 + 1;

		private struct TransportEvent
		{
			public NetworkEventType type;
			public int connectionId;
			public int channelId;
			public byte[] data;
			public byte error;
		}

		private class Connection
		{
			public int id;
			public bool connected;
			public bool inProcess;
			public int peerHostId;          // in-process: the other host
			public int peerConnectionId;    // the id the other side gave this connection
			public IPEndPoint endPoint;      // over UDP
			public long lastReceived;
			public long lastSent;
			public long started;
			public int connectTries;
		}

		private class Host
		{
			public int id;
			public int port;                 // the port the game asked for (0 = any)
			public Socket socket;
			public int udpPort;
			public HostTopology topology;
			public Dictionary<int, Connection> connections = new Dictionary<int, Connection>();

			// UNET hands out the lowest connection id not in use on the host (1 first), so ids come back after a disconnect.
			public int NewConnectionId()
			{
				int id = 1;
				while (connections.ContainsKey(id)) id++;
				return id;
			}
			public Queue<TransportEvent> events = new Queue<TransportEvent>();
		}

		private static readonly Dictionary<int, Host> s_Hosts = new Dictionary<int, Host>();
		private static int s_NextHostId;
		private static bool s_Started;
		private static readonly byte[] s_ReceiveBuffer = new byte[70000];
		private static readonly Stopwatch s_Clock = Stopwatch.StartNew();

		internal static void ResetState()
		{
			Shutdown();
		}

		private static long _Now { get { return s_Clock.ElapsedMilliseconds; } }

		public static bool IsStarted { get { return s_Started; } }

		internal static int portOffset
		{
			get
			{
				string setting = Environment.GetEnvironmentVariable("UNET_STANDIN_PORT_OFFSET");
				int value;
				return !string.IsNullOrEmpty(setting) && int.TryParse(setting, out value) ? value : 0;
			}
		}

		public static void Init()
		{
			s_Started = true;
		}

		public static void Init(GlobalConfig config)
		{
			s_Started = true;
		}

		public static void Shutdown()
		{
			foreach (int hostId in new List<int>(s_Hosts.Keys))
			{
				RemoveHost(hostId);
			}
			s_Hosts.Clear();
			s_NextHostId = 0;
			s_Started = false;
		}

		internal static bool IsLoopbackAddress(string address)
		{
			if (string.IsNullOrEmpty(address)) return false;
			string a = address.Trim();
			if (a == "localhost") return true;
			if (a.StartsWith("::ffff:", StringComparison.Ordinal)) a = a.Substring(7);
			IPAddress ip;
			return IPAddress.TryParse(a, out ip) && IPAddress.IsLoopback(ip);
		}

		public static int AddHost(HostTopology topology, int port = 0, string ip = null)
		{
			if (topology == null) throw new NullReferenceException("topology is not defined");
			if (!s_Started) Init();
			if (ip != null && !IsLoopbackAddress(ip))
			{
				Debug.LogError("NetworkTransport.AddHost: the stand-in only listens on 127.0.0.1, not on " + ip);
				return -1;
			}
			Host host = new Host { id = s_NextHostId++, port = port, topology = topology };
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			try
			{
				socket.ExclusiveAddressUse = true;
				int udpPort = port == 0 ? 0 : port + portOffset;
				socket.Bind(new IPEndPoint(IPAddress.Loopback, udpPort));
				socket.Blocking = false;
				socket.ReceiveBufferSize = 4 * 1024 * 1024;
				socket.SendBufferSize = 4 * 1024 * 1024;
				host.socket = socket;
				host.udpPort = ((IPEndPoint)socket.LocalEndPoint).Port;
			}
			catch (SocketException e)
			{
				socket.Close();
				foreach (Host other in s_Hosts.Values)
				{
					if (port != 0 && other.port == port)
					{
						Debug.LogError("NetworkTransport.AddHost: port " + port + " is already used by host " + other.id);
						return -1;
					}
				}
				// Another process has the port: this host still serves connections inside this process.
				if (LogFilter.logDebug) Debug.Log("NetworkTransport.AddHost: port " + port + " taken by another process (" + e.SocketErrorCode + "), host " + host.id + " is reachable inside this process only");
			}
			s_Hosts[host.id] = host;
			return host.id;
		}

		public static bool RemoveHost(int hostId)
		{
			Host host;
			if (!s_Hosts.TryGetValue(hostId, out host)) return false;
			foreach (Connection conn in new List<Connection>(host.connections.Values))
			{
				_SendDisconnect(host, conn);
			}
			host.connections.Clear();
			if (host.socket != null) host.socket.Close();
			s_Hosts.Remove(hostId);
			NetworkDiscovery.HostRemoved(hostId);
			return true;
		}

		internal static int GetHostPort(int hostId)
		{
			Host host;
			return s_Hosts.TryGetValue(hostId, out host) ? (host.port != 0 ? host.port : host.udpPort) : 0;
		}

		private static Host _FindLocalHost(int port, int exceptHostId)
		{
			foreach (Host host in s_Hosts.Values)
			{
				if (host.id != exceptHostId && port != 0 && host.port == port) return host;
			}
			return null;
		}

		public static int Connect(int hostId, string address, int port, int exeptionConnectionId, out byte error)
		{
			Host host;
			if (!s_Hosts.TryGetValue(hostId, out host))
			{
				error = (byte)NetworkError.WrongHost;
				return 0;
			}
			if (!IsLoopbackAddress(address))
			{
				Debug.LogError("NetworkTransport.Connect: the stand-in only connects to 127.0.0.1, not to " + address);
				error = (byte)NetworkError.DNSFailure;
				return 0;
			}
			if (host.connections.Count >= host.topology.MaxDefaultConnections)
			{
				error = (byte)NetworkError.NoResources;
				return 0;
			}
			error = (byte)NetworkError.Ok;
			Connection conn = new Connection { id = host.NewConnectionId(), started = _Now, lastReceived = _Now };
			host.connections[conn.id] = conn;

			Host target = _FindLocalHost(port, hostId);
			if (target != null)
			{
				if (target.connections.Count >= target.topology.MaxDefaultConnections)
				{
					host.events.Enqueue(new TransportEvent { type = NetworkEventType.DisconnectEvent, connectionId = conn.id, error = (byte)NetworkError.NoResources });
					host.connections.Remove(conn.id);
					return conn.id;
				}
				Connection other = new Connection { id = target.NewConnectionId(), connected = true, inProcess = true, peerHostId = host.id, peerConnectionId = conn.id };
				target.connections[other.id] = other;
				conn.connected = true;
				conn.inProcess = true;
				conn.peerHostId = target.id;
				conn.peerConnectionId = other.id;
				target.events.Enqueue(new TransportEvent { type = NetworkEventType.ConnectEvent, connectionId = other.id });
				host.events.Enqueue(new TransportEvent { type = NetworkEventType.ConnectEvent, connectionId = conn.id });
				return conn.id;
			}

			if (host.socket == null)
			{
				host.connections.Remove(conn.id);
				error = (byte)NetworkError.WrongOperation;
				return 0;
			}
			conn.endPoint = new IPEndPoint(IPAddress.Loopback, port + portOffset);
			_SendPacket(host, conn, PKT_CONNECT, 0, null, 0, 0);
			conn.connectTries = 1;
			return conn.id;
		}

		public static bool Disconnect(int hostId, int connectionId, out byte error)
		{
			Host host;
			Connection conn;
			if (!s_Hosts.TryGetValue(hostId, out host))
			{
				error = (byte)NetworkError.WrongHost;
				return false;
			}
			if (!host.connections.TryGetValue(connectionId, out conn))
			{
				error = (byte)NetworkError.WrongConnection;
				return false;
			}
			error = (byte)NetworkError.Ok;
			_SendDisconnect(host, conn);
			host.connections.Remove(connectionId);
			return true;
		}

		private static void _SendDisconnect(Host host, Connection conn)
		{
			if (conn.inProcess)
			{
				Host peer;
				Connection other;
				if (s_Hosts.TryGetValue(conn.peerHostId, out peer) && peer.connections.TryGetValue(conn.peerConnectionId, out other))
				{
					peer.connections.Remove(other.id);
					peer.events.Enqueue(new TransportEvent { type = NetworkEventType.DisconnectEvent, connectionId = other.id });
				}
			}
			else if (conn.endPoint != null)
			{
				_SendPacket(host, conn, PKT_DISCONNECT, 0, null, 0, 0);
			}
		}

		public static bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
		{
			Host host;
			Connection conn;
			if (!s_Hosts.TryGetValue(hostId, out host))
			{
				error = (byte)NetworkError.WrongHost;
				return false;
			}
			if (!host.connections.TryGetValue(connectionId, out conn))
			{
				error = (byte)NetworkError.WrongConnection;
				return false;
			}
			if (channelId < 0 || channelId >= host.topology.DefaultConfig.ChannelCount)
			{
				error = (byte)NetworkError.WrongChannel;
				return false;
			}
			if (size > ushort.MaxValue || size > s_ReceiveBuffer.Length - HEADER)
			{
				error = (byte)NetworkError.MessageToLong;
				return false;
			}
			if (!conn.connected && !conn.inProcess)
			{
				// UNET queues sends on a connecting connection; loopback connects within a frame, so this is a slip.
				error = (byte)NetworkError.WrongOperation;
				return false;
			}
			error = (byte)NetworkError.Ok;
			if (conn.inProcess)
			{
				Host peer;
				if (!s_Hosts.TryGetValue(conn.peerHostId, out peer) || !peer.connections.ContainsKey(conn.peerConnectionId))
				{
					error = (byte)NetworkError.WrongConnection;
					return false;
				}
				byte[] copy = new byte[size];
				Buffer.BlockCopy(buffer, 0, copy, 0, size);
				peer.events.Enqueue(new TransportEvent { type = NetworkEventType.DataEvent, connectionId = conn.peerConnectionId, channelId = channelId, data = copy });
				return true;
			}
			return _SendPacket(host, conn, PKT_DATA, channelId, buffer, 0, size);
		}

		private static bool _SendPacket(Host host, Connection conn, byte type, int channelId, byte[] payload, int offset, int count)
		{
			if (host.socket == null || conn.endPoint == null) return false;
			byte[] datagram = new byte[HEADER + count];
			Buffer.BlockCopy(MAGIC, 0, datagram, 0, 4);
			datagram[4] = type;
			BitConverter.TryWriteBytes(new Span<byte>(datagram, 5, 4), conn.id);
			BitConverter.TryWriteBytes(new Span<byte>(datagram, 9, 4), conn.peerConnectionId);
			datagram[13] = (byte)channelId;
			if (count > 0) Buffer.BlockCopy(payload, offset, datagram, HEADER, count);
			try
			{
				host.socket.SendTo(datagram, conn.endPoint);
				conn.lastSent = _Now;
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		// Reads the host's socket and turns datagrams into events; handles connect retries, keep-alive and timeouts.
		private static void _Pump(Host host)
		{
			long now = _Now;
			if (host.socket != null)
			{
				while (true)
				{
					int received;
					IPEndPoint from;
					try
					{
						if (host.socket.Available <= 0) break;
						EndPoint any = new IPEndPoint(IPAddress.Loopback, 0);
						received = host.socket.ReceiveFrom(s_ReceiveBuffer, ref any);
						from = (IPEndPoint)any;
					}
					catch (SocketException e)
					{
						if (e.SocketErrorCode == SocketError.WouldBlock) break;
						continue;
					}
					catch (ObjectDisposedException)
					{
						break;
					}
					if (!IPAddress.IsLoopback(from.Address) || received < HEADER) continue;
					if (s_ReceiveBuffer[0] != MAGIC[0] || s_ReceiveBuffer[1] != MAGIC[1] || s_ReceiveBuffer[2] != MAGIC[2] || s_ReceiveBuffer[3] != MAGIC[3]) continue;
					_Handle(host, from, s_ReceiveBuffer[4], BitConverter.ToInt32(s_ReceiveBuffer, 5), BitConverter.ToInt32(s_ReceiveBuffer, 9), s_ReceiveBuffer[13], received - HEADER, now);
				}
			}

			ConnectionConfig config = host.topology.DefaultConfig;
			foreach (Connection conn in new List<Connection>(host.connections.Values))
			{
				if (conn.inProcess) continue;
				if (!conn.connected)
				{
					if (now - conn.started > config.ConnectTimeout * 2L)
					{
						host.connections.Remove(conn.id);
						host.events.Enqueue(new TransportEvent { type = NetworkEventType.DisconnectEvent, connectionId = conn.id, error = (byte)NetworkError.Timeout });
					}
					else if (now - conn.lastSent > 200)
					{
						_SendPacket(host, conn, PKT_CONNECT, 0, null, 0, 0);
						conn.connectTries++;
					}
					continue;
				}
				if (now - conn.lastReceived > config.DisconnectTimeout * 5L)
				{
					host.connections.Remove(conn.id);
					host.events.Enqueue(new TransportEvent { type = NetworkEventType.DisconnectEvent, connectionId = conn.id, error = (byte)NetworkError.Timeout });
				}
				else if (now - conn.lastSent > config.PingTimeout)
				{
					_SendPacket(host, conn, PKT_PING, 0, null, 0, 0);
				}
			}
		}

		private static Connection _FindUdpConnection(Host host, IPEndPoint from, int remoteConnectionId)
		{
			foreach (Connection conn in host.connections.Values)
			{
				if (!conn.inProcess && conn.endPoint != null && conn.endPoint.Equals(from) && conn.peerConnectionId == remoteConnectionId) return conn;
			}
			return null;
		}

		private static void _Handle(Host host, IPEndPoint from, byte type, int senderConnectionId, int receiverConnectionId, int channelId, int size, long now)
		{
			Connection conn;
			switch (type)
			{
				case PKT_CONNECT:
					conn = _FindUdpConnection(host, from, senderConnectionId);
					if (conn == null)
					{
						if (host.connections.Count >= host.topology.MaxDefaultConnections) return;
						conn = new Connection { id = host.NewConnectionId(), connected = true, endPoint = from, peerConnectionId = senderConnectionId, lastReceived = now, started = now };
						host.connections[conn.id] = conn;
						host.events.Enqueue(new TransportEvent { type = NetworkEventType.ConnectEvent, connectionId = conn.id });
					}
					conn.lastReceived = now;
					_SendPacket(host, conn, PKT_ACCEPT, 0, null, 0, 0);
					return;
				case PKT_ACCEPT:
					if (!host.connections.TryGetValue(receiverConnectionId, out conn) || conn.inProcess) return;
					conn.lastReceived = now;
					if (!conn.connected)
					{
						conn.connected = true;
						conn.peerConnectionId = senderConnectionId;
						conn.endPoint = from;
						host.events.Enqueue(new TransportEvent { type = NetworkEventType.ConnectEvent, connectionId = conn.id });
					}
					return;
			}

			if (!host.connections.TryGetValue(receiverConnectionId, out conn) || conn.inProcess || !conn.connected || conn.peerConnectionId != senderConnectionId) return;
			conn.lastReceived = now;
			switch (type)
			{
				case PKT_DATA:
					byte[] data = new byte[size];
					Buffer.BlockCopy(s_ReceiveBuffer, HEADER, data, 0, size);
					host.events.Enqueue(new TransportEvent { type = NetworkEventType.DataEvent, connectionId = conn.id, channelId = channelId, data = data });
					return;
				case PKT_DISCONNECT:
					host.connections.Remove(conn.id);
					host.events.Enqueue(new TransportEvent { type = NetworkEventType.DisconnectEvent, connectionId = conn.id });
					return;
			}
		}

		public static NetworkEventType ReceiveFromHost(int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
		{
			connectionId = 0;
			channelId = 0;
			receivedSize = 0;
			Host host;
			if (!s_Hosts.TryGetValue(hostId, out host))
			{
				error = (byte)NetworkError.WrongHost;
				return NetworkEventType.Nothing;
			}
			_Pump(host);
			return _Dequeue(host, out connectionId, out channelId, buffer, bufferSize, out receivedSize, out error);
		}

		public static NetworkEventType Receive(out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
		{
			foreach (Host host in new List<Host>(s_Hosts.Values))
			{
				_Pump(host);
			}
			foreach (Host host in new List<Host>(s_Hosts.Values))
			{
				if (host.events.Count == 0) continue;
				hostId = host.id;
				return _Dequeue(host, out connectionId, out channelId, buffer, bufferSize, out receivedSize, out error);
			}
			hostId = -1;
			connectionId = 0;
			channelId = 0;
			receivedSize = 0;
			error = (byte)NetworkError.Ok;
			return NetworkEventType.Nothing;
		}

		private static NetworkEventType _Dequeue(Host host, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
		{
			error = (byte)NetworkError.Ok;
			connectionId = 0;
			channelId = 0;
			receivedSize = 0;
			if (host.events.Count == 0) return NetworkEventType.Nothing;
			TransportEvent ev = host.events.Peek();
			if (ev.type == NetworkEventType.DataEvent && ev.data.Length > Math.Min(bufferSize, buffer == null ? 0 : buffer.Length))
			{
				error = (byte)NetworkError.MessageToLong;
				receivedSize = ev.data.Length;
				return NetworkEventType.Nothing;
			}
			host.events.Dequeue();
			connectionId = ev.connectionId;
			channelId = ev.channelId;
			error = ev.error;
			if (ev.type == NetworkEventType.DataEvent)
			{
				Buffer.BlockCopy(ev.data, 0, buffer, 0, ev.data.Length);
				receivedSize = ev.data.Length;
			}
			return ev.type;
		}

		public static void GetConnectionInfo(int hostId, int connectionId, out string address, out int port, out NetworkID network, out NodeID dstNode, out byte error)
		{
			ulong netId;
			ushort node;
			address = GetConnectionInfo(hostId, connectionId, out port, out netId, out node, out error);
			network = (NetworkID)netId;
			dstNode = (NodeID)node;
		}

		public static string GetConnectionInfo(int hostId, int connectionId, out int port, out ulong network, out ushort dstNode, out byte error)
		{
			network = (ulong)NetworkID.Invalid;
			dstNode = (ushort)NodeID.Invalid;
			port = 0;
			Host host;
			Connection conn;
			if (!s_Hosts.TryGetValue(hostId, out host))
			{
				error = (byte)NetworkError.WrongHost;
				return string.Empty;
			}
			if (!host.connections.TryGetValue(connectionId, out conn))
			{
				error = (byte)NetworkError.WrongConnection;
				return string.Empty;
			}
			error = (byte)NetworkError.Ok;
			if (conn.inProcess)
			{
				port = GetHostPort(conn.peerHostId);
				return "::ffff:127.0.0.1";
			}
			port = conn.endPoint.Port - portOffset;
			return "::ffff:" + conn.endPoint.Address;
		}

		// ---------- broadcast discovery (see NetworkDiscovery: kept as files in the temp folder, loopback only) ----------

		public static bool StartBroadcastDiscovery(int hostId, int broadcastPort, int key, int version, int subversion, byte[] buffer, int size, int timeout, out byte error)
		{
			if (!s_Hosts.ContainsKey(hostId))
			{
				error = (byte)NetworkError.WrongHost;
				return false;
			}
			error = (byte)NetworkError.Ok;
			return NetworkDiscovery.StartBroadcasting(hostId, broadcastPort, key, version, subversion, buffer, size, timeout);
		}

		public static void StopBroadcastDiscovery()
		{
			NetworkDiscovery.StopBroadcasting();
		}

		public static void SetBroadcastCredentials(int hostId, int key, int version, int subversion, out byte error)
		{
			error = s_Hosts.ContainsKey(hostId) ? (byte)NetworkError.Ok : (byte)NetworkError.WrongHost;
			if (error == (byte)NetworkError.Ok) NetworkDiscovery.SetListening(hostId, key, version, subversion);
		}
	}
}
