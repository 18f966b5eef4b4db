// Stand-in for UnityEngine.Networking.NetworkIdentity (UNET HLAPI): an object's network id, asset id, server/client roles, player and authority.
using System.Collections.Generic;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	/// <summary>
	/// The network identity of an object. netIds are handed out by the server from 1 upwards. The asset id of a prefab
	/// is the one set in the prefab file (field assetIdText, 32 hex digits), else one made from the prefab's name when it
	/// is registered with ClientScene.RegisterPrefab, so both ends agree as long as they register the same prefabs.
	/// </summary>
	public sealed class NetworkIdentity : MonoBehaviour
	{
		public delegate void ClientAuthorityCallback(NetworkConnection conn, NetworkIdentity uv, bool authorityState);

		public static ClientAuthorityCallback clientAuthorityCallback;

		private static uint s_NextNetworkId = 1;
		private static readonly NetworkWriter s_UpdateWriter = new NetworkWriter();

		[SerializeField] private NetworkHash128 m_AssetId;
		[SerializeField] private bool m_ServerOnly;
		[SerializeField] private bool m_LocalPlayerAuthority;

		private bool m_IsClient;
		private bool m_IsServer;
		private bool m_HasAuthority;
		private NetworkInstanceId m_NetId;
		private bool m_IsLocalPlayer;
		private NetworkConnection m_ConnectionToServer;
		private NetworkConnection m_ConnectionToClient;
		private short m_PlayerId = -1;
		private NetworkBehaviour[] m_NetworkBehaviours;
		private HashSet<int> m_ObserverConnections;
		private List<NetworkConnection> m_Observers;
		private NetworkConnection m_ClientAuthorityOwner;
		private bool m_Reset;

		internal static void ResetState()
		{
			s_NextNetworkId = 1;
			clientAuthorityCallback = null;
		}

		public bool isClient { get { return m_IsClient; } }
		public bool isServer { get { return m_IsServer && NetworkServer.active; } }
		public bool hasAuthority { get { return m_HasAuthority; } }
		public NetworkInstanceId netId { get { return m_NetId; } }
		public bool serverOnly { get { return m_ServerOnly; } set { m_ServerOnly = value; } }
		public bool localPlayerAuthority { get { return m_LocalPlayerAuthority; } set { m_LocalPlayerAuthority = value; } }
		public NetworkConnection clientAuthorityOwner { get { return m_ClientAuthorityOwner; } }
		public bool isLocalPlayer { get { return m_IsLocalPlayer; } }
		public short playerControllerId { get { return m_PlayerId; } }
		public NetworkConnection connectionToServer { get { return m_ConnectionToServer; } }
		public NetworkConnection connectionToClient { get { return m_ConnectionToClient; } }
		public System.Collections.ObjectModel.ReadOnlyCollection<NetworkConnection> observers
		{
			get { return m_Observers == null ? null : new System.Collections.ObjectModel.ReadOnlyCollection<NetworkConnection>(m_Observers); }
		}

		/// <summary>The prefab's asset id.</summary>
		public NetworkHash128 assetId { get { return m_AssetId; } }

		/// <summary>The asset id as 32 hex digits, so a prefab file may set it (NetworkIdentity(assetIdText=…)).</summary>
		public string assetIdText
		{
			get { return m_AssetId.ToString(); }
			set { m_AssetId = NetworkHash128.Parse(value); }
		}

		internal void SetDynamicAssetId(NetworkHash128 newAssetId)
		{
			if (!m_AssetId.IsValid() || m_AssetId.Equals(newAssetId))
			{
				m_AssetId = newAssetId;
			}
			else if (LogFilter.logWarn)
			{
				Debug.LogWarning("SetDynamicAssetId object already has an assetId <" + m_AssetId + ">");
			}
		}

		internal void EnsureAssetId(string prefabName)
		{
			if (!m_AssetId.IsValid()) m_AssetId = NetworkHash128.FromName(prefabName);
		}

		/// <summary>The object's NetworkIdentity, added if it has none (NetworkBehaviour requires one).</summary>
		internal static NetworkIdentity Of(GameObject go)
		{
			NetworkIdentity uv = go.GetComponent<NetworkIdentity>();
			if (uv == null) uv = go.AddComponent<NetworkIdentity>();
			return uv;
		}

		internal static void NoteUsedNetId(NetworkInstanceId id)
		{
			if (id.Value >= s_NextNetworkId) s_NextNetworkId = id.Value + 1;
		}

		internal static NetworkInstanceId GetNextNetworkId()
		{
			return new NetworkInstanceId(s_NextNetworkId++);
		}

		internal void SetNetworkInstanceId(NetworkInstanceId newNetId)
		{
			m_NetId = newNetId;
		}

		internal void SetClientOwner(NetworkConnection conn)
		{
			if (m_ClientAuthorityOwner != null && m_ClientAuthorityOwner != conn)
			{
				if (LogFilter.logError) Debug.LogError("SetClientOwner m_ClientAuthorityOwner already set!");
			}
			m_ClientAuthorityOwner = conn;
			m_ClientAuthorityOwner.AddOwnedObject(this);
		}

		internal NetworkBehaviour[] Behaviours
		{
			get
			{
				if (m_NetworkBehaviours == null)
				{
					m_NetworkBehaviours = GetComponents<NetworkBehaviour>();
					foreach (NetworkBehaviour comp in m_NetworkBehaviours) comp.InitializeSyncLists();
				}
				return m_NetworkBehaviours;
			}
		}

		internal void ForceAuthority(bool authority)
		{
			if (m_HasAuthority == authority) return;
			m_HasAuthority = authority;
			if (authority)
			{
				OnStartAuthority();
			}
			else
			{
				OnStopAuthority();
			}
		}

		internal void OnStartServer(bool allowNonZeroNetId)
		{
			if (m_IsServer) return;
			m_IsServer = true;
			m_HasAuthority = !m_LocalPlayerAuthority;
			m_Observers = new List<NetworkConnection>();
			m_ObserverConnections = new HashSet<int>();

			if (m_NetId.IsEmpty())
			{
				m_NetId = GetNextNetworkId();
			}
			else if (!allowNonZeroNetId)
			{
				if (LogFilter.logError) Debug.LogError("Object has non-zero netId " + m_NetId + " for " + gameObject);
				return;
			}

			NetworkServer.objects[m_NetId] = this;
			foreach (NetworkBehaviour comp in Behaviours)
			{
				comp.OnStartServer();
			}

			if (NetworkClient.active && NetworkServer.localClientActive)
			{
				ClientScene.SetLocalObject(m_NetId, gameObject);
				OnStartClient();
			}

			if (m_HasAuthority)
			{
				OnStartAuthority();
			}
		}

		internal void OnStartClient()
		{
			if (!m_IsClient) m_IsClient = true;
			if (!m_NetId.IsEmpty()) ClientScene.SetLocalObject(m_NetId, gameObject);
			foreach (NetworkBehaviour comp in Behaviours)
			{
				comp.OnStartClient();
			}
		}

		internal void OnStartAuthority()
		{
			foreach (NetworkBehaviour comp in Behaviours)
			{
				comp.OnStartAuthority();
			}
		}

		internal void OnStopAuthority()
		{
			foreach (NetworkBehaviour comp in Behaviours)
			{
				comp.OnStopAuthority();
			}
		}

		internal void OnNetworkDestroy()
		{
			foreach (NetworkBehaviour comp in Behaviours)
			{
				if (comp != null) comp.OnNetworkDestroy();
			}
			m_IsServer = false;
		}

		internal void SetLocalPlayer(short localPlayerControllerId)
		{
			m_IsLocalPlayer = true;
			m_PlayerId = localPlayerControllerId;
			bool originAuthority = m_HasAuthority;
			if (m_LocalPlayerAuthority)
			{
				m_HasAuthority = true;
			}
			foreach (NetworkBehaviour comp in Behaviours)
			{
				comp.OnStartLocalPlayer();
				if (m_LocalPlayerAuthority && !originAuthority)
				{
					comp.OnStartAuthority();
				}
			}
		}

		internal void SetConnectionToServer(NetworkConnection conn)
		{
			m_ConnectionToServer = conn;
		}

		internal void SetConnectionToClient(NetworkConnection conn, short newPlayerControllerId)
		{
			m_PlayerId = newPlayerControllerId;
			m_ConnectionToClient = conn;
		}

		internal void AddObserver(NetworkConnection conn)
		{
			if (m_Observers == null) return;
			if (m_ObserverConnections.Contains(conn.connectionId)) return;
			m_Observers.Add(conn);
			m_ObserverConnections.Add(conn.connectionId);
			conn.AddToVisList(this);
		}

		/// <summary>Server: gives a client authority over this object (it must have localPlayerAuthority, as in UNET).</summary>
		public bool AssignClientAuthority(NetworkConnection conn)
		{
			if (!isServer)
			{
				if (LogFilter.logError) Debug.LogError("AssignClientAuthority can only be call on the server for spawned objects.");
				return false;
			}
			if (!localPlayerAuthority)
			{
				if (LogFilter.logError) Debug.LogError("AssignClientAuthority can only be used for NetworkIdentity component with LocalPlayerAuthority set (" + gameObject.name + ").");
				return false;
			}
			if (m_ClientAuthorityOwner != null && conn != m_ClientAuthorityOwner)
			{
				if (LogFilter.logError) Debug.LogError("AssignClientAuthority for " + gameObject + " already has an owner. Use RemoveClientAuthority() first.");
				return false;
			}
			if (conn == null)
			{
				if (LogFilter.logError) Debug.LogError("AssignClientAuthority for " + gameObject + " owner cannot be null. Use RemoveClientAuthority() instead.");
				return false;
			}

			m_ClientAuthorityOwner = conn;
			m_ClientAuthorityOwner.AddOwnedObject(this);

			// the server no longer has authority; the host's own client may take it back through the message
			ForceAuthority(false);

			ClientAuthorityMessage msg = new ClientAuthorityMessage();
			msg.netId = netId;
			msg.authority = true;
			conn.Send(MsgType.LocalClientAuthority, msg);

			if (clientAuthorityCallback != null)
			{
				clientAuthorityCallback(conn, this, true);
			}
			return true;
		}

		public bool RemoveClientAuthority(NetworkConnection conn)
		{
			if (!isServer)
			{
				if (LogFilter.logError) Debug.LogError("RemoveClientAuthority can only be call on the server for spawned objects.");
				return false;
			}
			if (connectionToClient != null)
			{
				if (LogFilter.logError) Debug.LogError("RemoveClientAuthority cannot remove authority for a player object");
				return false;
			}
			if (m_ClientAuthorityOwner == null)
			{
				if (LogFilter.logError) Debug.LogError("RemoveClientAuthority for " + gameObject + " has no clientAuthority owner.");
				return false;
			}
			if (m_ClientAuthorityOwner != conn)
			{
				if (LogFilter.logError) Debug.LogError("RemoveClientAuthority for " + gameObject + " has different owner.");
				return false;
			}

			m_ClientAuthorityOwner.RemoveOwnedObject(this);
			m_ClientAuthorityOwner = null;

			// server now has authority (this is only called on server)
			ForceAuthority(true);

			ClientAuthorityMessage msg = new ClientAuthorityMessage();
			msg.netId = netId;
			msg.authority = false;
			conn.Send(MsgType.LocalClientAuthority, msg);

			if (clientAuthorityCallback != null)
			{
				clientAuthorityCallback(conn, this, false);
			}
			return true;
		}

		internal void HandleClientAuthority(bool authority)
		{
			if (!localPlayerAuthority)
			{
				if (LogFilter.logError) Debug.LogError("HandleClientAuthority " + gameObject + " does not have localPlayerAuthority");
				return;
			}
			ForceAuthority(authority);
		}

		// ---------- state ----------

		internal void UNetSerializeAllVars(NetworkWriter writer)
		{
			foreach (NetworkBehaviour comp in Behaviours)
			{
				comp.OnSerialize(writer, true);
			}
		}

		internal void OnUpdateVars(NetworkReader reader, bool initialState)
		{
			foreach (NetworkBehaviour comp in Behaviours)
			{
				comp.OnDeserialize(reader, initialState);
			}
		}

		internal void HandleSyncList(int cmdHash, NetworkReader reader)
		{
			foreach (NetworkBehaviour comp in Behaviours)
			{
				if (comp.InvokeSyncList(cmdHash, reader)) return;
			}
			if (LogFilter.logWarn) Debug.LogWarning("Found no SyncList " + cmdHash + " on " + gameObject);
		}

		/// <summary>Server, once a frame: sends UpdateVars for behaviours that are due and changed.</summary>
		internal void UNetUpdate()
		{
			uint dirtyChannelBits = 0;
			NetworkBehaviour[] behaviours = Behaviours;
			foreach (NetworkBehaviour comp in behaviours)
			{
				int channelId = comp.GetDirtyChannel();
				if (channelId != -1) dirtyChannelBits |= 1u << channelId;
			}
			if (dirtyChannelBits == 0) return;

			for (int channelId = 0; channelId < NetworkServer.numChannels; channelId++)
			{
				if ((dirtyChannelBits & (1u << channelId)) == 0) continue;
				s_UpdateWriter.StartMessage(MsgType.UpdateVars);
				s_UpdateWriter.Write(netId);
				bool wroteData = false;
				foreach (NetworkBehaviour comp in behaviours)
				{
					if (comp.GetDirtyChannel() != channelId)
					{
						comp.OnSerialize(s_UpdateWriter, false);
						continue;
					}
					if (comp.OnSerialize(s_UpdateWriter, false))
					{
						comp.ClearAllDirtyBits();
						wroteData = true;
					}
				}
				if (!wroteData) continue;
				s_UpdateWriter.FinishMessage();
				foreach (NetworkConnection conn in new List<NetworkConnection>(NetworkServer.connections))
				{
					// the host's own client shares the object: no update for it
					if (conn == null || !conn.isReady || conn == NetworkServer.localConnection) continue;
					conn.SendWriter(s_UpdateWriter, channelId);
				}
			}
		}

		internal void MarkForReset()
		{
			m_Reset = true;
		}

		internal void ResetServerState()
		{
			m_IsServer = false;
			m_ClientAuthorityOwner = null;
			m_Observers = null;
			m_ObserverConnections = null;
		}

		// A copy made by Instantiate of a live networked object carries the original's runtime state: drop it,
		// as Unity copies only serialized fields (asset id, scene id, serverOnly, localPlayerAuthority).
		private void Awake()
		{
			if (m_NetId.IsEmpty()) return;
			NetworkIdentity onServer, onClient;
			NetworkServer.objects.TryGetValue(m_NetId, out onServer);
			ClientScene.objects.TryGetValue(m_NetId, out onClient);
			if ((object)onServer == this || (object)onClient == this) return;
			m_IsClient = false;
			m_IsServer = false;
			m_HasAuthority = false;
			m_NetId = NetworkInstanceId.Zero;
			m_IsLocalPlayer = false;
			m_ConnectionToServer = null;
			m_ConnectionToClient = null;
			m_PlayerId = -1;
			m_NetworkBehaviours = null;
			m_Observers = null;
			m_ObserverConnections = null;
			m_ClientAuthorityOwner = null;
			foreach (NetworkBehaviour comp in GetComponents<NetworkBehaviour>())
			{
				comp.ResetRuntimeState();
			}
		}

		private void OnDestroy()
		{
			if (m_IsServer && NetworkServer.active)
			{
				NetworkServer.OnIdentityDestroyed(this);
			}
			else if (!m_NetId.IsEmpty())
			{
				NetworkIdentity known;
				if (ClientScene.objects.TryGetValue(m_NetId, out known) && known == this) ClientScene.RemoveLocalObject(m_NetId);
			}
		}
	}
}
