// Stand-in for UnityEngine.Networking.ClientScene (UNET HLAPI client side scene: players, ready state, prefabs, spawned objects) and PlayerController.
using System.Collections.Generic;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	public delegate GameObject SpawnDelegate(Vector3 position, NetworkHash128 assetId);
	public delegate void UnSpawnDelegate(GameObject spawned);

	public class PlayerController
	{
		public const int MaxPlayersPerClient = 32;

		public short playerControllerId = -1;
		public NetworkIdentity unetView;
		public GameObject gameObject;

		public PlayerController()
		{
		}

		internal PlayerController(GameObject go, short playerControllerId)
		{
			gameObject = go;
			unetView = go.GetComponent<NetworkIdentity>();
			this.playerControllerId = playerControllerId;
		}

		public bool IsValid { get { return playerControllerId != -1; } }

		public override string ToString()
		{
			return string.Format("ID={0} NetworkIdentity NetID={1} Player={2}", playerControllerId,
				unetView != null ? unetView.netId.ToString() : "null", gameObject != null ? gameObject.name : "null");
		}
	}

	public class ClientScene
	{
		public const int ReconnectIdInvalid = -1;

		private static readonly List<PlayerController> s_LocalPlayers = new List<PlayerController>();
		private static NetworkConnection s_ReadyConnection;
		private static bool s_IsReady;
		private static bool s_IsSpawnFinished;
		private static int s_ReconnectId = ReconnectIdInvalid;
		private static PeerInfoMessage[] s_Peers;
		private static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
		private static readonly Dictionary<NetworkHash128, GameObject> s_GuidToPrefab = new Dictionary<NetworkHash128, GameObject>();
		private static readonly Dictionary<NetworkHash128, SpawnDelegate> s_SpawnHandlers = new Dictionary<NetworkHash128, SpawnDelegate>();
		private static readonly Dictionary<NetworkHash128, UnSpawnDelegate> s_UnspawnHandlers = new Dictionary<NetworkHash128, UnSpawnDelegate>();
		private static readonly Dictionary<NetworkInstanceId, NetworkHash128> s_SpawnedWithHandler = new Dictionary<NetworkInstanceId, NetworkHash128>();
		private static readonly List<NetworkInstanceId> s_PendingOwnerIds = new List<NetworkInstanceId>();
		private static readonly Dictionary<NetworkInstanceId, short> s_PendingOwners = new Dictionary<NetworkInstanceId, short>();

		private ClientScene() { }

		internal static void ResetState()
		{
			Shutdown();
			s_GuidToPrefab.Clear();
			s_SpawnHandlers.Clear();
			s_UnspawnHandlers.Clear();
		}

		internal static void Shutdown()
		{
			s_Objects.Clear();
			s_SpawnedWithHandler.Clear();
			s_LocalPlayers.Clear();
			s_PendingOwners.Clear();
			s_PendingOwnerIds.Clear();
			s_ReadyConnection = null;
			s_IsReady = false;
			s_IsSpawnFinished = false;
			s_ReconnectId = ReconnectIdInvalid;
			s_Peers = null;
		}

		public static List<PlayerController> localPlayers { get { return s_LocalPlayers; } }
		public static bool ready { get { return s_IsReady; } }
		public static NetworkConnection readyConnection { get { return s_ReadyConnection; } }
		public static Dictionary<NetworkInstanceId, NetworkIdentity> objects { get { return s_Objects; } }
		public static Dictionary<NetworkHash128, GameObject> prefabs { get { return s_GuidToPrefab; } }

		public static void SetReconnectId(int newReconnectId, PeerInfoMessage[] peers)
		{
			s_ReconnectId = newReconnectId;
			s_Peers = peers;
		}

		internal static void ClearLocalPlayers()
		{
			s_LocalPlayers.Clear();
		}

		// ---------- players ----------

		internal static void InternalAddPlayer(NetworkIdentity view, short playerControllerId)
		{
			while (playerControllerId >= s_LocalPlayers.Count)
			{
				s_LocalPlayers.Add(new PlayerController());
			}
			PlayerController newPlayer = new PlayerController { gameObject = view.gameObject, playerControllerId = playerControllerId, unetView = view };
			s_LocalPlayers[playerControllerId] = newPlayer;
			if (s_ReadyConnection != null) s_ReadyConnection.SetPlayerController(newPlayer);
		}

		public static bool AddPlayer(short playerControllerId)
		{
			return AddPlayer(null, playerControllerId);
		}

		public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId)
		{
			return AddPlayer(readyConn, playerControllerId, null);
		}

		/// <summary>Asks the server for a player (AddPlayer message), or, after host migration, to take back the old players (ReconnectPlayer).</summary>
		public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId, MessageBase extraMessage)
		{
			if (playerControllerId < 0)
			{
				if (LogFilter.logError) Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is negative");
				return false;
			}
			if (playerControllerId > PlayerController.MaxPlayersPerClient)
			{
				if (LogFilter.logError) Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is too high, max is " + PlayerController.MaxPlayersPerClient);
				return false;
			}
			while (playerControllerId >= s_LocalPlayers.Count)
			{
				s_LocalPlayers.Add(new PlayerController());
			}

			if (readyConn == null)
			{
				if (!s_IsReady)
				{
					if (LogFilter.logError) Debug.LogError("Must call AddPlayer() with a connection the first time to become ready.");
					return false;
				}
			}
			else
			{
				s_IsReady = true;
				s_ReadyConnection = readyConn;
			}

			PlayerController existing;
			if (s_ReadyConnection.GetPlayerController(playerControllerId, out existing))
			{
				if (existing.IsValid && existing.gameObject != null)
				{
					if (LogFilter.logError) Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
					return false;
				}
			}

			if (s_ReconnectId == ReconnectIdInvalid)
			{
				AddPlayerMessage msg = new AddPlayerMessage();
				msg.playerControllerId = playerControllerId;
				if (extraMessage != null)
				{
					NetworkWriter writer = new NetworkWriter();
					extraMessage.Serialize(writer);
					msg.msgData = writer.ToArray();
					msg.msgSize = msg.msgData.Length;
				}
				s_ReadyConnection.Send(MsgType.AddPlayer, msg);
			}
			else
			{
				if (s_Peers == null)
				{
					SetReconnectId(ReconnectIdInvalid, null);
					if (LogFilter.logError) Debug.LogError("ClientScene::AddPlayer: reconnecting, but no peers.");
					return false;
				}
				foreach (PeerInfoMessage peer in s_Peers)
				{
					if (peer.playerIds == null) continue;
					if (peer.connectionId != s_ReconnectId) continue;
					foreach (PeerInfoPlayer playerId in peer.playerIds)
					{
						ReconnectMessage msg = new ReconnectMessage();
						msg.oldConnectionId = s_ReconnectId;
						msg.netId = playerId.netId;
						msg.playerControllerId = playerId.playerControllerId;
						if (extraMessage != null)
						{
							NetworkWriter writer = new NetworkWriter();
							extraMessage.Serialize(writer);
							msg.msgData = writer.ToArray();
							msg.msgSize = msg.msgData.Length;
						}
						s_ReadyConnection.Send(MsgType.ReconnectPlayer, msg);
					}
				}
				// only the first player reconnects the connection
				SetReconnectId(ReconnectIdInvalid, null);
			}
			return true;
		}

		public static bool RemovePlayer(short playerControllerId)
		{
			PlayerController playerController;
			if (s_ReadyConnection != null && s_ReadyConnection.GetPlayerController(playerControllerId, out playerController))
			{
				RemovePlayerMessage msg = new RemovePlayerMessage();
				msg.playerControllerId = playerControllerId;
				s_ReadyConnection.Send(MsgType.RemovePlayer, msg);
				s_ReadyConnection.RemovePlayerController(playerControllerId);
				if (playerControllerId < s_LocalPlayers.Count) s_LocalPlayers[playerControllerId] = new PlayerController();
				if (playerController.gameObject != null) Object.Destroy(playerController.gameObject);
				return true;
			}
			if (LogFilter.logError) Debug.LogError("Failed to find player ID " + playerControllerId);
			return false;
		}

		public static bool Ready(NetworkConnection conn)
		{
			if (s_IsReady)
			{
				if (LogFilter.logError) Debug.LogError("A connection has already been set as ready. There can only be one.");
				return false;
			}
			if (conn == null) return false;
			conn.Send(MsgType.Ready, new ReadyMessage());
			s_IsReady = true;
			s_ReadyConnection = conn;
			s_ReadyConnection.isReady = true;
			return true;
		}

		public static NetworkClient ConnectLocalServer()
		{
			LocalClient newClient = new LocalClient();
			_ActivateLocalClientScene();
			newClient.InternalConnectLocalServer(true);
			return newClient;
		}

		internal static NetworkClient ReconnectLocalServer()
		{
			LocalClient newClient = new LocalClient();
			_ActivateLocalClientScene();
			newClient.InternalConnectLocalServer(false);
			return newClient;
		}

		private static void _ActivateLocalClientScene()
		{
			foreach (NetworkIdentity uv in new List<NetworkIdentity>(NetworkServer.objects.Values))
			{
				if (uv != null && uv.gameObject != null && !uv.isClient)
				{
					uv.OnStartClient();
				}
			}
		}

		internal static void SetLocalObjectsFromServer()
		{
			foreach (KeyValuePair<NetworkInstanceId, NetworkIdentity> kv in NetworkServer.objects)
			{
				s_Objects[kv.Key] = kv.Value;
			}
		}

		internal static void HandleClientDisconnect(NetworkConnection conn)
		{
			if (conn != null && s_ReadyConnection == conn && s_IsReady)
			{
				s_IsReady = false;
				s_ReadyConnection = null;
			}
		}

		// ---------- objects and prefabs ----------

		public static GameObject FindLocalObject(NetworkInstanceId netId)
		{
			NetworkIdentity uv;
			if (s_Objects.TryGetValue(netId, out uv) && uv != null) return uv.gameObject;
			return null;
		}

		internal static void SetLocalObject(NetworkInstanceId netId, GameObject obj)
		{
			if (obj == null)
			{
				s_Objects[netId] = null;
				return;
			}
			s_Objects[netId] = obj.GetComponent<NetworkIdentity>();
		}

		internal static void RemoveLocalObject(NetworkInstanceId netId)
		{
			s_Objects.Remove(netId);
		}

		public static void RegisterPrefab(GameObject prefab)
		{
			NetworkIdentity uv = _PrefabIdentity(prefab);
			if (uv == null) return;
			s_GuidToPrefab[uv.assetId] = prefab;
		}

		public static void RegisterPrefab(GameObject prefab, NetworkHash128 newAssetId)
		{
			NetworkIdentity uv = _PrefabIdentity(prefab);
			if (uv == null) return;
			uv.SetDynamicAssetId(newAssetId);
			s_GuidToPrefab[uv.assetId] = prefab;
		}

		public static void RegisterPrefab(GameObject prefab, SpawnDelegate spawnHandler, UnSpawnDelegate unspawnHandler)
		{
			NetworkIdentity uv = _PrefabIdentity(prefab);
			if (uv == null) return;
			if (spawnHandler == null || unspawnHandler == null)
			{
				if (LogFilter.logError) Debug.LogError("RegisterPrefab custom spawn function null for " + uv.assetId);
				return;
			}
			s_SpawnHandlers[uv.assetId] = spawnHandler;
			s_UnspawnHandlers[uv.assetId] = unspawnHandler;
		}

		private static NetworkIdentity _PrefabIdentity(GameObject prefab)
		{
			if (prefab == null)
			{
				if (LogFilter.logError) Debug.LogError("Could not register a null prefab");
				return null;
			}
			NetworkIdentity uv = prefab.GetComponent<NetworkIdentity>();
			if (uv == null)
			{
				if (LogFilter.logError) Debug.LogError("Could not register '" + prefab.name + "' since it contains no NetworkIdentity component");
				return null;
			}
			uv.EnsureAssetId(prefab.name);
			return uv;
		}

		public static void RegisterSpawnHandler(NetworkHash128 assetId, SpawnDelegate spawnHandler, UnSpawnDelegate unspawnHandler)
		{
			if (spawnHandler == null || unspawnHandler == null)
			{
				if (LogFilter.logError) Debug.LogError("RegisterSpawnHandler custom spawn function null for " + assetId);
				return;
			}
			s_SpawnHandlers[assetId] = spawnHandler;
			s_UnspawnHandlers[assetId] = unspawnHandler;
		}

		public static void ClearSpawners()
		{
			s_GuidToPrefab.Clear();
			s_SpawnHandlers.Clear();
			s_UnspawnHandlers.Clear();
		}

		/// <summary>
		/// Destroys every object this client knows (through its asset's unspawn handler if it has one), as UNET does: with
		/// Object.Destroy, so the objects go at the end of the frame (a host's objects leave the server then too).
		/// </summary>
		public static void DestroyAllClientObjects()
		{
			foreach (KeyValuePair<NetworkInstanceId, NetworkIdentity> kv in new List<KeyValuePair<NetworkInstanceId, NetworkIdentity>>(s_Objects))
			{
				NetworkIdentity uv = kv.Value;
				if (uv == null || uv.gameObject == null) continue;
				UnSpawnDelegate unspawn;
				if (uv.assetId.IsValid() && s_UnspawnHandlers.TryGetValue(uv.assetId, out unspawn))
				{
					unspawn(uv.gameObject);
				}
				else
				{
					Object.Destroy(uv.gameObject);
				}
			}
			s_Objects.Clear();
			s_SpawnedWithHandler.Clear();
		}

		private static void _DestroyClientObject(NetworkInstanceId netId, NetworkIdentity uv)
		{
			NetworkHash128 assetId;
			UnSpawnDelegate unspawn;
			uv.OnNetworkDestroy();
			if (s_SpawnedWithHandler.TryGetValue(netId, out assetId) && s_UnspawnHandlers.TryGetValue(assetId, out unspawn))
			{
				s_SpawnedWithHandler.Remove(netId);
				unspawn(uv.gameObject);
			}
			else
			{
				Object.Destroy(uv.gameObject);
			}
		}

		// ---------- system message handlers ----------

		internal static void RegisterSystemHandlers(NetworkClient client, bool localClient)
		{
			if (localClient)
			{
				client.RegisterHandlerSafe(MsgType.ObjectDestroy, OnLocalClientObjectDestroy);
				client.RegisterHandlerSafe(MsgType.ObjectSpawn, OnLocalClientObjectSpawn);
				client.RegisterHandlerSafe(MsgType.LocalClientAuthority, OnClientAuthority);
				client.RegisterHandlerSafe(MsgType.Rpc, NetworkRemoteCalls.OnRpcMessage);
			}
			else
			{
				client.RegisterHandlerSafe(MsgType.ObjectSpawn, OnObjectSpawn);
				client.RegisterHandlerSafe(MsgType.SpawnFinished, OnObjectSpawnFinished);
				client.RegisterHandlerSafe(MsgType.ObjectDestroy, OnObjectDestroy);
				client.RegisterHandlerSafe(MsgType.UpdateVars, OnUpdateVarsMessage);
				client.RegisterHandlerSafe(MsgType.Owner, OnOwnerMessage);
				client.RegisterHandlerSafe(MsgType.SyncList, OnSyncListMessage);
				client.RegisterHandlerSafe(MsgType.LocalClientAuthority, OnClientAuthority);
				client.RegisterHandlerSafe(MsgType.NotReady, OnNotReady);
				client.RegisterHandlerSafe(MsgType.Rpc, NetworkRemoteCalls.OnRpcMessage);
			}
		}

		private static void OnNotReady(NetworkMessage netMsg)
		{
			s_IsReady = false;
		}

		private static void OnObjectSpawnFinished(NetworkMessage netMsg)
		{
			ObjectSpawnFinishedMessage msg = netMsg.ReadMessage<ObjectSpawnFinishedMessage>();
			s_IsSpawnFinished = msg.state != 0;
		}

		private static void OnObjectSpawn(NetworkMessage netMsg)
		{
			ObjectSpawnMessage msg = netMsg.ReadMessage<ObjectSpawnMessage>();
			if (!msg.assetId.IsValid())
			{
				if (LogFilter.logError) Debug.LogError("OnObjSpawn netId: " + msg.netId + " has invalid asset Id");
				return;
			}

			NetworkIdentity localObject;
			if (s_Objects.TryGetValue(msg.netId, out localObject) && localObject != null)
			{
				// this object already exists (was in the scene), just apply the update to existing object
				_ApplySpawnPayload(localObject, msg, null, true);
				return;
			}

			GameObject prefab;
			SpawnDelegate handler;
			if (s_GuidToPrefab.TryGetValue(msg.assetId, out prefab))
			{
				GameObject obj = (GameObject)Object.Instantiate(prefab, msg.position, msg.rotation);
				localObject = obj.GetComponent<NetworkIdentity>();
				if (localObject == null)
				{
					if (LogFilter.logError) Debug.LogError("Client object spawned for " + msg.assetId + " does not have a NetworkIdentity");
					return;
				}
				_ApplySpawnPayload(localObject, msg, null, false);
			}
			else if (s_SpawnHandlers.TryGetValue(msg.assetId, out handler))
			{
				GameObject obj = handler(msg.position, msg.assetId);
				if (obj == null)
				{
					if (LogFilter.logWarn) Debug.LogWarning("Client spawn handler for " + msg.assetId + " returned null");
					return;
				}
				localObject = obj.GetComponent<NetworkIdentity>();
				if (localObject == null)
				{
					if (LogFilter.logError) Debug.LogError("Client object spawned for " + msg.assetId + " does not have a network identity");
					return;
				}
				localObject.SetDynamicAssetId(msg.assetId);
				_ApplySpawnPayload(localObject, msg, msg.assetId, false);
			}
			else
			{
				if (LogFilter.logError) Debug.LogError("Failed to spawn server object, assetId=" + msg.assetId + " netId=" + msg.netId);
			}
		}

		private static void _ApplySpawnPayload(NetworkIdentity uv, ObjectSpawnMessage msg, NetworkHash128? spawnedWithHandler, bool existed)
		{
			if (!uv.gameObject.activeSelf) uv.gameObject.SetActive(true);
			uv.transform.position = msg.position;
			uv.transform.rotation = msg.rotation;
			if (msg.payload != null && msg.payload.Length > 0)
			{
				uv.OnUpdateVars(new NetworkReader(msg.payload), true);
			}
			uv.SetNetworkInstanceId(msg.netId);
			s_Objects[msg.netId] = uv;
			if (spawnedWithHandler.HasValue) s_SpawnedWithHandler[msg.netId] = spawnedWithHandler.Value;
			if (!existed) uv.OnStartClient();

			short playerControllerId;
			if (s_PendingOwners.TryGetValue(msg.netId, out playerControllerId))
			{
				s_PendingOwners.Remove(msg.netId);
				_OnNewPlayer(uv, playerControllerId);
			}
		}

		private static void OnObjectDestroy(NetworkMessage netMsg)
		{
			ObjectDestroyMessage msg = netMsg.ReadMessage<ObjectDestroyMessage>();
			NetworkIdentity localObject;
			if (s_Objects.TryGetValue(msg.netId, out localObject) && localObject != null && localObject.gameObject != null)
			{
				s_Objects.Remove(msg.netId);
				_DestroyClientObject(msg.netId, localObject);
				localObject.MarkForReset();
			}
			else
			{
				s_Objects.Remove(msg.netId);
				if (LogFilter.logDebug) Debug.LogWarning("Did not find target for destroy message for " + msg.netId);
			}
		}

		private static void OnLocalClientObjectDestroy(NetworkMessage netMsg)
		{
			ObjectDestroyMessage msg = netMsg.ReadMessage<ObjectDestroyMessage>();
			s_Objects.Remove(msg.netId);
		}

		private static void OnLocalClientObjectSpawn(NetworkMessage netMsg)
		{
			ObjectSpawnMessage msg = netMsg.ReadMessage<ObjectSpawnMessage>();
			NetworkIdentity localObject;
			if (NetworkServer.objects.TryGetValue(msg.netId, out localObject) && localObject != null)
			{
				s_Objects[msg.netId] = localObject;
				if (!localObject.isClient) localObject.OnStartClient();
			}
		}

		private static void OnUpdateVarsMessage(NetworkMessage netMsg)
		{
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			NetworkIdentity localObject;
			if (s_Objects.TryGetValue(netId, out localObject) && localObject != null)
			{
				localObject.OnUpdateVars(netMsg.reader, false);
			}
			else if (LogFilter.logWarn)
			{
				Debug.LogWarning("Did not find target for sync message for " + netId);
			}
		}

		private static void OnSyncListMessage(NetworkMessage netMsg)
		{
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			int cmdHash = (int)netMsg.reader.ReadPackedUInt32();
			NetworkIdentity uv;
			if (s_Objects.TryGetValue(netId, out uv) && uv != null)
			{
				uv.HandleSyncList(cmdHash, netMsg.reader);
			}
			else if (LogFilter.logWarn)
			{
				Debug.LogWarning("Did not find target for SyncList message for " + netId);
			}
		}

		private static void OnClientAuthority(NetworkMessage netMsg)
		{
			ClientAuthorityMessage msg = netMsg.ReadMessage<ClientAuthorityMessage>();
			NetworkIdentity uv;
			if (s_Objects.TryGetValue(msg.netId, out uv) && uv != null)
			{
				uv.HandleClientAuthority(msg.authority);
			}
		}

		private static void OnOwnerMessage(NetworkMessage netMsg)
		{
			OwnerMessage msg = netMsg.ReadMessage<OwnerMessage>();
			NetworkIdentity uv;
			if (s_Objects.TryGetValue(msg.netId, out uv) && uv != null)
			{
				_OnNewPlayer(uv, msg.playerControllerId);
			}
			else
			{
				s_PendingOwners[msg.netId] = msg.playerControllerId;
			}
		}

		private static void _OnNewPlayer(NetworkIdentity uv, short playerControllerId)
		{
			uv.SetConnectionToServer(s_ReadyConnection);
			InternalAddPlayer(uv, playerControllerId);
			uv.SetLocalPlayer(playerControllerId);
		}
	}
}
