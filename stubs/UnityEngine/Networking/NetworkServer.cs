// Stand-in for UnityEngine.Networking.NetworkServer (UNET HLAPI server): connections, handlers, spawning, players, authority, state updates.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	/// <summary>
	/// The UNET server. It listens through the stand-in's NetworkTransport, keeps connections at the index of their
	/// connection id (the host's own client is connection 0), calls registered handlers, spawns objects to ready
	/// clients (ObjectSpawn with the object's OnSerialize(initialState) payload), gives players and authority
	/// (Owner / LocalClientAuthority messages) and sends UpdateVars for changed objects each frame.
	/// It is pumped once a frame by the player's frameStart hook.
	/// </summary>
	public sealed class NetworkServer
	{
		private static bool s_Active;
		private static bool s_LocalClientActive;
		private static bool s_DontListen;
		private static int s_ServerHostId = -1;
		private static int s_ServerPort = -1;
		private static HostTopology s_HostTopology;
		private static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection>();
		private static readonly ReadOnlyCollection<NetworkConnection> s_ConnectionsReadOnly = new ReadOnlyCollection<NetworkConnection>(s_Connections);
		private static readonly List<NetworkConnection> s_LocalConnections = new List<NetworkConnection>();
		private static readonly ReadOnlyCollection<NetworkConnection> s_LocalConnectionsReadOnly = new ReadOnlyCollection<NetworkConnection>(s_LocalConnections);
		private static readonly Dictionary<short, NetworkMessageDelegate> s_MessageHandlers = new Dictionary<short, NetworkMessageDelegate>();
		private static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
		private static ULocalConnectionToClient s_LocalConnection;
		private static readonly byte[] s_MsgBuffer = new byte[NetworkMessage.MaxMessageSize];

		private NetworkServer() { }

		internal static void ResetState()
		{
			Shutdown();
			s_MessageHandlers.Clear();
		}

		public static ReadOnlyCollection<NetworkConnection> connections { get { return s_ConnectionsReadOnly; } }
		public static ReadOnlyCollection<NetworkConnection> localConnections { get { return s_LocalConnectionsReadOnly; } }
		public static Dictionary<short, NetworkMessageDelegate> handlers { get { return s_MessageHandlers; } }
		public static Dictionary<NetworkInstanceId, NetworkIdentity> objects { get { return s_Objects; } }
		public static HostTopology hostTopology { get { return s_HostTopology; } }
		public static int listenPort { get { return s_ServerPort; } }
		public static int serverHostId { get { return s_ServerHostId; } }
		public static bool active { get { return s_Active; } }
		public static bool localClientActive { get { return s_LocalClientActive; } }
		public static int numChannels { get { return s_HostTopology == null ? 2 : s_HostTopology.DefaultConfig.ChannelCount; } }
		public static float maxDelay { get; set; }

		public static bool Configure(ConnectionConfig config, int maxConnections)
		{
			return Configure(new HostTopology(config, maxConnections));
		}

		public static bool Configure(HostTopology topology)
		{
			s_HostTopology = topology;
			return true;
		}

		private static HostTopology _Topology()
		{
			if (s_HostTopology == null)
			{
				ConnectionConfig config = new ConnectionConfig();
				config.AddChannel(QosType.ReliableSequenced);
				config.AddChannel(QosType.Unreliable);
				s_HostTopology = new HostTopology(config, 8);
			}
			return s_HostTopology;
		}

		private static void _Initialize()
		{
			NetworkTransport.Init();
			RegisterSystemHandlers();
		}

		private static void RegisterSystemHandlers()
		{
			if (!s_MessageHandlers.ContainsKey(MsgType.Ready)) s_MessageHandlers[MsgType.Ready] = OnClientReadyMessage;
			if (!s_MessageHandlers.ContainsKey(MsgType.RemovePlayer)) s_MessageHandlers[MsgType.RemovePlayer] = OnRemovePlayerMessage;
			if (!s_MessageHandlers.ContainsKey(MsgType.Command)) s_MessageHandlers[MsgType.Command] = NetworkRemoteCalls.OnCommandMessage;
		}

		public static bool Listen(int serverPort)
		{
			return Listen((string)null, serverPort);
		}

		public static bool Listen(string ipAddress, int serverPort)
		{
			_Initialize();
			s_ServerPort = serverPort;
			if (!s_DontListen)
			{
				s_ServerHostId = NetworkTransport.AddHost(_Topology(), serverPort, ipAddress);
				if (s_ServerHostId == -1)
				{
					if (LogFilter.logError) Debug.LogError("NetworkServer.Listen: cannot listen on port " + serverPort);
					return false;
				}
			}
			s_Active = true;
			if (LogFilter.logDebug) Debug.Log("Server listen: " + serverPort);
			return true;
		}

		public static bool Listen(MatchInfo matchInfo, int listenPort)
		{
			// Matches are found through the stand-in's match list; their host is reached directly on loopback.
			bool ok = Listen(listenPort);
			if (ok && matchInfo != null) NetworkMatch.SetMatchPort(matchInfo.networkId, listenPort);
			return ok;
		}

		public static bool Listen(System.Net.EndPoint ep, int serverPort)
		{
			return Listen(serverPort);
		}

		/// <summary>Host migration: this client becomes the host; returns the new local client.</summary>
		public static NetworkClient BecomeHost(NetworkClient oldClient, int port, MatchInfo matchInfo, int oldConnectionId, PeerInfoMessage[] peers)
		{
			if (s_Active)
			{
				if (LogFilter.logError) Debug.LogError("BecomeHost already a server.");
				return null;
			}
			if (!NetworkClient.active)
			{
				if (LogFilter.logError) Debug.LogError("BecomeHost NetworkClient not active.");
				return null;
			}

			// Keep the objects this client knows; they become the server's objects.
			Dictionary<NetworkInstanceId, NetworkIdentity> keep = new Dictionary<NetworkInstanceId, NetworkIdentity>(ClientScene.objects);

			Configure(_Topology());
			if (matchInfo == null)
			{
				Listen(port);
			}
			else
			{
				Listen(matchInfo, port);
			}

			foreach (NetworkIdentity uv in keep.Values)
			{
				if (uv == null || uv.gameObject == null) continue;
				uv.MarkForReset();
				uv.SetNetworkInstanceId(uv.netId);
				s_Objects[uv.netId] = uv;
				uv.OnStartServer(true);
				NetworkIdentity.NoteUsedNetId(uv.netId);
			}

			if (oldClient != null)
			{
				oldClient.Disconnect();
			}

			NetworkClient newLocalClient = ClientScene.ReconnectLocalServer();
			ClientScene.SetLocalObjectsFromServer();

			// Give back the players of the old local client.
			if (peers != null)
			{
				foreach (PeerInfoMessage peer in peers)
				{
					if (peer.connectionId != oldConnectionId || peer.playerIds == null) continue;
					foreach (PeerInfoPlayer playerId in peer.playerIds)
					{
						NetworkIdentity uv;
						if (!s_Objects.TryGetValue(playerId.netId, out uv) || uv == null) continue;
						if (playerId.playerControllerId >= 0)
						{
							AddPlayerForConnection(s_LocalConnection, uv.gameObject, playerId.playerControllerId);
						}
						else
						{
							uv.AssignClientAuthority(s_LocalConnection);
						}
					}
				}
			}
			return newLocalClient;
		}

		public static void Reset()
		{
			Shutdown();
		}

		public static void Shutdown()
		{
			if (s_LocalClientActive && s_LocalConnection != null)
			{
				s_LocalConnection.localClient.PostDisconnect();
			}
			if (s_ServerHostId != -1)
			{
				NetworkTransport.RemoveHost(s_ServerHostId);
				s_ServerHostId = -1;
			}
			foreach (NetworkIdentity uv in new List<NetworkIdentity>(s_Objects.Values))
			{
				if (uv != null) uv.ResetServerState();
			}
			s_Objects.Clear();
			s_Connections.Clear();
			s_LocalConnections.Clear();
			s_LocalConnection = null;
			s_LocalClientActive = false;
			s_Active = false;
			s_DontListen = false;
			s_ServerPort = -1;
		}

		/// <summary>Closes every connection, as UNET does: no disconnect handlers run here (the server is going away).</summary>
		public static void DisconnectAll()
		{
			for (int i = 0; i < s_Connections.Count; i++)
			{
				NetworkConnection conn = s_Connections[i];
				if (conn == null || conn == s_LocalConnection) continue;
				conn.Disconnect();
				conn.RemoveObservers();
				conn.Dispose();
				s_Connections[i] = null;
			}
			if (s_LocalConnection != null)
			{
				NetworkConnection local = s_LocalConnection;
				local.Disconnect();
				local.RemoveObservers();
				RemoveLocalClient();
			}
		}

		public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			s_MessageHandlers[msgType] = handler;
		}

		public static void UnregisterHandler(short msgType)
		{
			s_MessageHandlers.Remove(msgType);
		}

		public static void ClearSpawners()
		{
			ClientScene.ClearSpawners();
		}

		// ---------- local client (host) ----------

		internal static int AddLocalClient(LocalClient localClient)
		{
			if (s_LocalConnections.Count != 0)
			{
				if (LogFilter.logError) Debug.LogError("Local Connection already exists");
				return -1;
			}
			s_LocalConnection = new ULocalConnectionToClient(localClient);
			s_LocalConnection.connectionId = 0;
			s_LocalConnection.SetHandlers(s_MessageHandlers);
			_SetConnectionAt(0, s_LocalConnection);
			s_LocalConnections.Add(s_LocalConnection);
			s_LocalClientActive = true;
			s_LocalConnection.InvokeHandlerNoData(MsgType.Connect);
			return 0;
		}

		internal static void RemoveLocalClient()
		{
			if (s_LocalConnection == null) return;
			NetworkConnection local = s_LocalConnection;
			s_LocalConnections.Remove(local);
			if (s_Connections.Count > 0 && s_Connections[0] == local) s_Connections[0] = null;
			s_LocalConnection = null;
			s_LocalClientActive = false;
		}

		internal static bool InvokeBytesFromLocalClient(byte[] bytes, int numBytes, int channelId)
		{
			if (s_LocalConnection == null) return false;
			s_LocalConnection.TransportReceive(bytes, numBytes, channelId);
			return true;
		}

		internal static NetworkConnection localConnection { get { return s_LocalConnection; } }

		// ---------- pump ----------

		private static void _SetConnectionAt(int index, NetworkConnection conn)
		{
			while (s_Connections.Count <= index) s_Connections.Add(null);
			s_Connections[index] = conn;
		}

		/// <summary>Receives transport events, then sends state updates of changed objects.</summary>
		internal static void Update()
		{
			if (!s_Active) return;
			if (s_ServerHostId != -1)
			{
				NetworkEventType networkEvent;
				do
				{
					int connectionId, channelId, receivedSize;
					byte error;
					networkEvent = NetworkTransport.ReceiveFromHost(s_ServerHostId, out connectionId, out channelId, s_MsgBuffer, s_MsgBuffer.Length, out receivedSize, out error);
					if (networkEvent != NetworkEventType.Nothing && LogFilter.logDev) Debug.Log("Server event: host=" + s_ServerHostId + " event=" + networkEvent + " error=" + error);
					switch (networkEvent)
					{
						case NetworkEventType.ConnectEvent:
							_HandleConnect(connectionId, error);
							break;
						case NetworkEventType.DataEvent:
							_HandleData(connectionId, channelId, receivedSize, error);
							break;
						case NetworkEventType.DisconnectEvent:
							_HandleDisconnect(connectionId, error);
							break;
					}
				} while (networkEvent != NetworkEventType.Nothing && s_Active && s_ServerHostId != -1);
			}
			if (!s_Active) return;
			_UpdateObjects();
		}

		private static void _HandleConnect(int connectionId, byte error)
		{
			if (error != 0)
			{
				_GenerateConnectError(error);
				return;
			}
			string address;
			int port;
			Types.NetworkID networkId;
			Types.NodeID node;
			byte infoError;
			NetworkTransport.GetConnectionInfo(s_ServerHostId, connectionId, out address, out port, out networkId, out node, out infoError);
			NetworkConnection conn = new NetworkConnection();
			conn.Initialize(address, s_ServerHostId, connectionId, _Topology());
			conn.lastError = (NetworkError)error;
			conn.SetHandlers(s_MessageHandlers);
			_SetConnectionAt(connectionId, conn);
			conn.InvokeHandlerNoData(MsgType.Connect);
		}

		private static void _HandleData(int connectionId, int channelId, int receivedSize, byte error)
		{
			NetworkConnection conn = connectionId < s_Connections.Count ? s_Connections[connectionId] : null;
			if (conn == null)
			{
				if (LogFilter.logError) Debug.LogError("HandleData Unknown connectionId:" + connectionId);
				return;
			}
			conn.lastError = (NetworkError)error;
			if (error != 0)
			{
				_GenerateDataError(conn, error);
				return;
			}
			conn.TransportReceive(s_MsgBuffer, receivedSize, channelId);
		}

		private static void _HandleDisconnect(int connectionId, byte error)
		{
			NetworkConnection conn = connectionId < s_Connections.Count ? s_Connections[connectionId] : null;
			if (conn == null) return;
			conn.lastError = (NetworkError)error;
			if (error != 0 && (NetworkError)error != NetworkError.Timeout)
			{
				_GenerateDisconnectError(conn, error);
			}
			s_Connections[connectionId] = null;
			conn.hostId = -1;
			_OnDisconnected(conn);
			conn.Dispose();
		}

		private static void _OnDisconnected(NetworkConnection conn)
		{
			if (!conn.InvokeHandlerNoData(MsgType.Disconnect))
			{
				DestroyPlayersForConnection(conn);
			}
			conn.RemoveObservers();
			int index = s_Connections.IndexOf(conn);
			if (index >= 0 && conn != s_LocalConnection) s_Connections[index] = null;
		}

		private static void _GenerateConnectError(byte error)
		{
			if (LogFilter.logError) Debug.LogError("UNet Server Connect Error: " + (NetworkError)error);
			_GenerateError(null, error);
		}

		private static void _GenerateDataError(NetworkConnection conn, byte error)
		{
			if (LogFilter.logError) Debug.LogError("UNet Server Data Error: " + (NetworkError)error);
			_GenerateError(conn, error);
		}

		private static void _GenerateDisconnectError(NetworkConnection conn, byte error)
		{
			if (LogFilter.logError) Debug.LogError("UNet Server Disconnect Error: " + (NetworkError)error + " conn:[" + conn + "]:" + conn.connectionId);
			_GenerateError(conn, error);
		}

		private static void _GenerateError(NetworkConnection conn, byte error)
		{
			NetworkMessageDelegate handler;
			if (!s_MessageHandlers.TryGetValue(MsgType.Error, out handler) || handler == null) return;
			ErrorMessage msg = new ErrorMessage();
			msg.errorCode = error;
			NetworkWriter writer = new NetworkWriter();
			msg.Serialize(writer);
			NetworkMessage netMsg = new NetworkMessage();
			netMsg.msgType = MsgType.Error;
			netMsg.reader = new NetworkReader(writer);
			netMsg.conn = conn;
			netMsg.channelId = 0;
			handler(netMsg);
		}

		private static void _UpdateObjects()
		{
			List<NetworkInstanceId> removals = null;
			foreach (KeyValuePair<NetworkInstanceId, NetworkIdentity> kv in new List<KeyValuePair<NetworkInstanceId, NetworkIdentity>>(s_Objects))
			{
				NetworkIdentity uv = kv.Value;
				if (uv == null || uv.gameObject == null)
				{
					if (removals == null) removals = new List<NetworkInstanceId>();
					removals.Add(kv.Key);
					continue;
				}
				uv.UNetUpdate();
			}
			if (removals != null)
			{
				foreach (NetworkInstanceId id in removals)
				{
					s_Objects.Remove(id);
					_SendDestroyToAll(id);
				}
			}
		}

		// ---------- sending ----------

		public static bool SendToAll(short msgType, MessageBase msg)
		{
			return SendByChannelToAll(msgType, msg, Channels.DefaultReliable);
		}

		public static bool SendByChannelToAll(short msgType, MessageBase msg, int channelId)
		{
			bool result = true;
			foreach (NetworkConnection conn in new List<NetworkConnection>(s_Connections))
			{
				if (conn != null) result &= conn.SendByChannel(msgType, msg, channelId);
			}
			return result;
		}

		public static void SendWriterToReady(GameObject contextObj, NetworkWriter writer, int channelId)
		{
			SendBytesToReady(contextObj, writer.AsArray(), writer.PositionInt, channelId);
		}

		public static void SendBytesToReady(GameObject contextObj, byte[] buffer, int numBytes, int channelId)
		{
			foreach (NetworkConnection conn in new List<NetworkConnection>(s_Connections))
			{
				if (conn != null && conn.isReady) conn.SendBytes(buffer, numBytes, channelId);
			}
		}

		public static void SendToClient(int connectionId, short msgType, MessageBase msg)
		{
			if (connectionId >= 0 && connectionId < s_Connections.Count)
			{
				NetworkConnection conn = s_Connections[connectionId];
				if (conn != null)
				{
					conn.Send(msgType, msg);
					return;
				}
			}
			if (LogFilter.logError) Debug.LogError("Failed to send message to connection ID '" + connectionId + ", not found in connection list");
		}

		private static NetworkConnection _FindConnectionOfPlayer(GameObject player)
		{
			foreach (NetworkConnection conn in s_Connections)
			{
				if (conn == null) continue;
				foreach (PlayerController p in conn.playerControllers)
				{
					if (p.IsValid && p.gameObject == player) return conn;
				}
			}
			return null;
		}

		// ---------- ready, players ----------

		private static void OnClientReadyMessage(NetworkMessage netMsg)
		{
			SetClientReady(netMsg.conn);
		}

		private static void OnRemovePlayerMessage(NetworkMessage netMsg)
		{
			RemovePlayerMessage msg = netMsg.ReadMessage<RemovePlayerMessage>();
			PlayerController player;
			netMsg.conn.GetPlayerController(msg.playerControllerId, out player);
			if (player != null)
			{
				netMsg.conn.RemovePlayerController(msg.playerControllerId);
				Destroy(player.gameObject);
			}
		}

		/// <summary>Marks the connection ready and sends it every spawned object.</summary>
		public static void SetClientReady(NetworkConnection conn)
		{
			if (conn == null || conn.isReady) return;
			conn.isReady = true;
			if (conn == s_LocalConnection)
			{
				// The host's client shares the server's objects.
				foreach (NetworkIdentity uv in s_Objects.Values)
				{
					if (uv == null || uv.gameObject == null) continue;
					conn.AddToVisList(uv);
					uv.AddObserver(conn);
					if (!uv.isClient) uv.OnStartClient();
				}
				return;
			}
			conn.Send(MsgType.SpawnFinished, new ObjectSpawnFinishedMessage { state = 0 });
			foreach (NetworkIdentity uv in new List<NetworkIdentity>(s_Objects.Values))
			{
				if (uv == null || uv.gameObject == null || !uv.gameObject.activeSelf) continue;
				uv.AddObserver(conn);
				_SendSpawnMessage(uv, conn);
			}
			conn.Send(MsgType.SpawnFinished, new ObjectSpawnFinishedMessage { state = 1 });
		}

		public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
		{
			return _InternalAddPlayerForConnection(conn, player, playerControllerId);
		}

		public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId, NetworkHash128 assetId)
		{
			NetworkIdentity uv = player == null ? null : player.GetComponent<NetworkIdentity>();
			if (uv != null) uv.SetDynamicAssetId(assetId);
			return _InternalAddPlayerForConnection(conn, player, playerControllerId);
		}

		private static bool _InternalAddPlayerForConnection(NetworkConnection conn, GameObject playerGameObject, short playerControllerId)
		{
			if (conn == null || playerGameObject == null)
			{
				if (LogFilter.logError) Debug.LogError("AddPlayer: no connection or player object");
				return false;
			}
			NetworkIdentity uv = NetworkIdentity.Of(playerGameObject);
			if (playerControllerId < 0)
			{
				if (LogFilter.logError) Debug.LogError("AddPlayer: playerControllerId of " + playerControllerId + " is negative");
				return false;
			}
			PlayerController existing;
			if (conn.GetPlayerController(playerControllerId, out existing) && existing.gameObject != null && existing.gameObject != playerGameObject)
			{
				if (LogFilter.logError) Debug.LogError("AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
				return false;
			}

			PlayerController newPlayerController = new PlayerController(playerGameObject, playerControllerId);
			conn.SetPlayerController(newPlayerController);
			uv.SetConnectionToClient(conn, newPlayerController.playerControllerId);

			SetClientReady(conn);

			if (conn == s_LocalConnection)
			{
				// the host's own player: the object is shared, make it the local player here
				bool spawned = !uv.netId.IsEmpty() && s_Objects.ContainsKey(uv.netId);
				if (!spawned) uv.OnStartServer(false);
				s_Objects[uv.netId] = uv;
				uv.AddObserver(conn);
				if (!spawned) _SendSpawnToReadyRemotes(uv);
				ClientScene.InternalAddPlayer(uv, playerControllerId);
				uv.SetLocalPlayer(playerControllerId);
				return true;
			}

			_FinishPlayerForConnection(conn, uv, playerGameObject);
			if (uv.localPlayerAuthority)
			{
				uv.SetClientOwner(conn);
			}
			return true;
		}

		private static void _FinishPlayerForConnection(NetworkConnection conn, NetworkIdentity uv, GameObject playerGameObject)
		{
			if (uv.netId.IsEmpty() || !s_Objects.ContainsKey(uv.netId))
			{
				_SpawnObject(playerGameObject);
			}
			else
			{
				_SendSpawnMessage(uv, conn);
			}
			OwnerMessage owner = new OwnerMessage();
			owner.netId = uv.netId;
			owner.playerControllerId = uv.playerControllerId;
			conn.Send(MsgType.Owner, owner);
		}

		public static void DestroyPlayersForConnection(NetworkConnection conn)
		{
			if (conn == null) return;
			if (conn.clientOwnedObjects != null)
			{
				foreach (NetworkInstanceId netId in new List<NetworkInstanceId>(conn.clientOwnedObjects))
				{
					GameObject obj = FindLocalObject(netId);
					if (obj != null) _DestroyObject(obj);
				}
			}
			foreach (PlayerController player in conn.playerControllers)
			{
				if (!player.IsValid) continue;
				if (player.unetView != null) _DestroyObject(player.unetView.gameObject);
				if (player.gameObject != null) _DestroyObject(player.gameObject);
			}
			conn.playerControllers.Clear();
		}

		// ---------- spawning ----------

		public static void Spawn(GameObject obj)
		{
			if (!_VerifyCanSpawn()) return;
			_SpawnObject(obj);
		}

		public static void Spawn(GameObject obj, NetworkHash128 assetId)
		{
			if (!_VerifyCanSpawn()) return;
			NetworkIdentity uv = NetworkIdentity.Of(obj);
			uv.SetDynamicAssetId(assetId);
			_SpawnObject(obj);
		}

		public static bool SpawnWithClientAuthority(GameObject obj, GameObject player)
		{
			NetworkConnection conn = _FindConnectionOfPlayer(player);
			if (conn == null)
			{
				if (LogFilter.logError) Debug.LogError("SpawnWithClientAuthority player object has no connection");
				return false;
			}
			return SpawnWithClientAuthority(obj, conn);
		}

		public static bool SpawnWithClientAuthority(GameObject obj, NetworkConnection conn)
		{
			if (conn == null || !conn.isReady && conn != s_LocalConnection)
			{
				if (LogFilter.logError) Debug.LogError("SpawnWithClientAuthority NetworkConnection is not ready!");
				return false;
			}
			Spawn(obj);
			NetworkIdentity uv = obj.GetComponent<NetworkIdentity>();
			if (uv == null || !uv.isServer) return false;
			return uv.AssignClientAuthority(conn);
		}

		public static bool SpawnWithClientAuthority(GameObject obj, NetworkHash128 assetId, NetworkConnection conn)
		{
			Spawn(obj, assetId);
			NetworkIdentity uv = obj.GetComponent<NetworkIdentity>();
			if (uv == null || !uv.isServer) return false;
			return uv.AssignClientAuthority(conn);
		}

		private static bool _VerifyCanSpawn()
		{
			if (!s_Active)
			{
				if (LogFilter.logError) Debug.LogError("SpawnObject for a gameObject, NetworkServer is not active. Cannot spawn objects without an active server.");
				return false;
			}
			return true;
		}

		private static void _SpawnObject(GameObject obj)
		{
			if (obj == null)
			{
				if (LogFilter.logError) Debug.LogError("SpawnObject for null object");
				return;
			}
			NetworkIdentity uv = NetworkIdentity.Of(obj);
			uv.OnStartServer(false);
			s_Objects[uv.netId] = uv;
			if (s_LocalClientActive && s_LocalConnection != null && s_LocalConnection.isReady)
			{
				uv.AddObserver(s_LocalConnection);
				if (!uv.isClient) uv.OnStartClient();
			}
			_SendSpawnToReadyRemotes(uv);
		}

		private static void _SendSpawnToReadyRemotes(NetworkIdentity uv)
		{
			foreach (NetworkConnection conn in new List<NetworkConnection>(s_Connections))
			{
				if (conn == null || conn == s_LocalConnection || !conn.isReady) continue;
				uv.AddObserver(conn);
				_SendSpawnMessage(uv, conn);
			}
		}

		private static void _SendSpawnMessage(NetworkIdentity uv, NetworkConnection conn)
		{
			if (uv.serverOnly) return;
			ObjectSpawnMessage msg = new ObjectSpawnMessage();
			msg.netId = uv.netId;
			msg.assetId = uv.assetId;
			msg.position = uv.transform.position;
			msg.rotation = uv.transform.rotation;
			NetworkWriter payloadWriter = new NetworkWriter();
			uv.UNetSerializeAllVars(payloadWriter);
			msg.payload = payloadWriter.ToArray();
			conn.Send(MsgType.ObjectSpawn, msg);
			if (uv.clientAuthorityOwner == conn && conn != s_LocalConnection)
			{
				conn.Send(MsgType.LocalClientAuthority, new ClientAuthorityMessage { netId = uv.netId, authority = true });
			}
		}

		public static void Destroy(GameObject obj)
		{
			_DestroyObject(obj);
		}

		private static void _DestroyObject(GameObject obj)
		{
			if (obj == null) return;
			NetworkIdentity uv = obj.GetComponent<NetworkIdentity>();
			if (uv == null)
			{
				Object.Destroy(obj);
				return;
			}
			if (!uv.netId.IsEmpty() && s_Objects.ContainsKey(uv.netId))
			{
				s_Objects.Remove(uv.netId);
				if (uv.clientAuthorityOwner != null) uv.clientAuthorityOwner.RemoveOwnedObject(uv);
				_SendDestroyToAll(uv.netId);
				uv.OnNetworkDestroy();
				ClientScene.RemoveLocalObject(uv.netId);
			}
			uv.MarkForReset();
			Object.Destroy(obj);
		}

		/// <summary>Called by a NetworkIdentity being destroyed on the server: tells the clients.</summary>
		internal static void OnIdentityDestroyed(NetworkIdentity uv)
		{
			if (uv.netId.IsEmpty()) return;
			NetworkIdentity known;
			if (!s_Objects.TryGetValue(uv.netId, out known) || known != uv) return;
			s_Objects.Remove(uv.netId);
			if (uv.clientAuthorityOwner != null) uv.clientAuthorityOwner.RemoveOwnedObject(uv);
			_SendDestroyToAll(uv.netId);
			ClientScene.RemoveLocalObject(uv.netId);
		}

		private static void _SendDestroyToAll(NetworkInstanceId netId)
		{
			ObjectDestroyMessage msg = new ObjectDestroyMessage();
			msg.netId = netId;
			foreach (NetworkConnection conn in new List<NetworkConnection>(s_Connections))
			{
				if (conn == null || conn == s_LocalConnection || !conn.isReady) continue;
				conn.Send(MsgType.ObjectDestroy, msg);
			}
		}

		public static GameObject FindLocalObject(NetworkInstanceId netId)
		{
			NetworkIdentity uv;
			if (s_Objects.TryGetValue(netId, out uv) && uv != null) return uv.gameObject;
			return null;
		}
	}
}
