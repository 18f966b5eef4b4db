using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A player of an online session: one object per local input of every connected game, spawned by the server
/// (NetManager adds one for each AddPlayer). It keeps the player's lobby and game status, chosen wizard, name,
/// level, ELO score and Steam id in [SyncVar]s, so every peer sees them.
///
/// Without UNET's code weaving a [Command] does not reach the server, so a client changes the values of its own
/// players through a message (<see cref="_FIELD_MSG_TYPE"/>) that the server applies; the [SyncVar]s then carry
/// them to everyone. Spawning a network object for a player (<see cref="SpawnResource"/>) goes to the server the
/// same way (<see cref="_SPAWN_MSG_TYPE"/>).
///
/// The id of a player is local to each peer (the input of a local player, "RemotePlayer" + netId for the
/// others); messages name players by netId and translate with GetPlayerIdByNetId / GetNetIdByPlayerId.
/// </summary>
public class NetPlayer : NetworkBehaviour
{
	public enum ReadyStatus
	{
		None,       // not (yet) taking part: loading, leaving or between states
		Waiting,    // present, not ready yet
		Ready       // ready to start
	}

	#region constants

	private const short _FIELD_MSG_TYPE = 120;
	private const short _SPAWN_MSG_TYPE = 121;

	private const byte _FIELD_STATUS = 0;
	private const byte _FIELD_WIZARD_ID = 1;
	private const byte _FIELD_USERNAME = 2;
	private const byte _FIELD_ELO_SCORE = 3;
	private const byte _FIELD_LEVEL = 4;
	private const byte _FIELD_STEAM_ID = 5;

	#endregion

	#region statics

	private static List<NetPlayer> _players = new List<NetPlayer>();
	private static Dictionary<string, uint> _cachedNetIds = new Dictionary<string, uint>();
	private static Dictionary<uint, string> _cachedPlayerIds = new Dictionary<uint, string>();

	public static event Action<NetPlayer> create;
	public static event Action<NetPlayer> destroy;

	/// <summary>All known players, ordered by netId (so every peer has the same order; the host's come first).</summary>
	public static List<NetPlayer> players
	{
		get
		{
			_players.RemoveAll(_IsGone);
			return _players;
		}
	}

	#endregion

	#region synced values

	[SyncVar(hook = "_OnStatusSynced")]
	private ReadyStatus _status = ReadyStatus.None;

	[SyncVar(hook = "_OnWizardIdSynced")]
	private int _wizardId = -1;

	[SyncVar(hook = "_OnUsernameSynced")]
	private string _username = string.Empty;

	[SyncVar(hook = "_OnEloScoreSynced")]
	private int _eloScore;

	[SyncVar(hook = "_OnLevelSynced")]
	private int _level;

	[SyncVar(hook = "_OnSteamIdSynced")]
	private ulong _steamId;

	#endregion

	private string _id;
	private IUser _user;
	private bool _created;

	public event Action statusChange;
	public event Action usernameChange;
	public event Action levelChanged;
	public event Action wizardIdChange;
	public event Action steamIdChanged;
	public event Action<NetPlayer, GameObject, string> objectSpawn;

	#region properties

	public string id
	{
		get { return _id; }
		set
		{
			_id = value;
			_CacheIds();
		}
	}

	public bool destroying
	{
		get;
		private set;
	}

	public ReadyStatus status
	{
		get { return _status; }
		set
		{
			if (_status != value)
			{
				_status = value;
				_SendField(_FIELD_STATUS, (ulong)value, null);
				_OnStatusChange();
			}
		}
	}

	/// <summary>Ready is the Ready status; un-readying a ready player makes it wait again.</summary>
	public bool ready
	{
		get { return _status == ReadyStatus.Ready; }
		set
		{
			if (value)
			{
				status = ReadyStatus.Ready;
			}
			else if (_status == ReadyStatus.Ready)
			{
				status = ReadyStatus.Waiting;
			}
		}
	}

	public int wizardId
	{
		get { return _wizardId; }
		set
		{
			if (_wizardId != value)
			{
				_wizardId = value;
				_SendField(_FIELD_WIZARD_ID, (ulong)(long)value, null);
				_OnWizardIdChange();
			}
		}
	}

	public string username
	{
		get { return _username; }
		set
		{
			value = value ?? string.Empty;
			if (_username != value)
			{
				_username = value;
				_SendField(_FIELD_USERNAME, 0, value);
				_OnUsernameChange();
			}
		}
	}

	public int eloScore
	{
		get { return _eloScore; }
		set
		{
			if (_eloScore != value)
			{
				_eloScore = value;
				_SendField(_FIELD_ELO_SCORE, (ulong)(long)value, null);
			}
		}
	}

	public int level
	{
		get { return _level; }
		set
		{
			if (_level != value)
			{
				_level = value;
				_SendField(_FIELD_LEVEL, (ulong)(long)value, null);
				_OnLevelChanged();
			}
		}
	}

	public ulong steamId
	{
		get { return _steamId; }
		set
		{
			if (_steamId != value)
			{
				_steamId = value;
				_SendField(_FIELD_STEAM_ID, value, null);
				_OnSteamIdChanged();
			}
		}
	}

	/// <summary>The local user playing this (local) player; setting it publishes the user's name, level and ELO score.</summary>
	public IUser user
	{
		get { return _user; }
		set
		{
			_user = value;
			if (isLocalPlayer)
			{
				_PublishLocalUser();
			}
		}
	}

	#endregion

	#region static methods

	public static List<NetPlayer> GetLocalPlayers()
	{
		List<NetPlayer> localPlayers = new List<NetPlayer>();
		foreach (NetPlayer player in players)
		{
			if (player.isLocalPlayer)
			{
				localPlayers.Add(player);
			}
		}
		return localPlayers;
	}

	public static NetPlayer GetPlayerByNetId(uint netId)
	{
		if (netId == 0)
		{
			return null;
		}

		foreach (NetPlayer player in players)
		{
			if (player.netId.Value == netId)
			{
				return player;
			}
		}
		return null;
	}

	public static NetPlayer GetPlayerById(string id)
	{
		foreach (NetPlayer player in players)
		{
			if (player.id == id)
			{
				return player;
			}
		}
		return null;
	}

	public static NetPlayer GetLocalPlayerById(string id)
	{
		foreach (NetPlayer player in players)
		{
			if (player.isLocalPlayer && player.id == id)
			{
				return player;
			}
		}
		return null;
	}

	/// <summary>The (local) id of the player with this netId; also for a player that has left since.</summary>
	public static string GetPlayerIdByNetId(uint netId)
	{
		NetPlayer player = GetPlayerByNetId(netId);
		if (player != null && player.id != null)
		{
			return player.id;
		}

		string id;
		return _cachedPlayerIds.TryGetValue(netId, out id) ? id : null;
	}

	public static uint GetNetIdByPlayerId(string id)
	{
		NetPlayer player = GetPlayerById(id);
		if (player != null && player.netId.Value != 0)
		{
			return player.netId.Value;
		}
		return GetCachedNetIdByPlayerId(id);
	}

	/// <summary>The netId a player with this id last had (a player being migrated to a new host has none for a while).</summary>
	public static uint GetCachedNetIdByPlayerId(string id)
	{
		uint netId;
		return id != null && _cachedNetIds.TryGetValue(id, out netId) ? netId : 0;
	}

	/// <summary>Server: removes the players (and the objects) of a connection that has gone.</summary>
	public static void DestroyPlayersForConnection(NetworkConnection conn)
	{
		if (conn == null)
		{
			return;
		}

		foreach (NetPlayer player in players.ToArray())
		{
			if (player.connectionToClient == conn)
			{
				player._MarkDestroying();
			}
		}

		if (NetworkServer.active)
		{
			NetworkServer.DestroyPlayersForConnection(conn);
		}
	}

	private static bool _IsGone(NetPlayer player)
	{
		return player == null;
	}

	private static void _Add(NetPlayer player)
	{
		if (_players.Contains(player))
		{
			return;
		}

		int index = 0;
		while (index < _players.Count && _players[index] != null && _players[index].netId.Value <= player.netId.Value)
		{
			index++;
		}
		_players.Insert(index, player);
	}

	private static void _RegisterServerHandlers()
	{
		NetworkServer.RegisterHandler(_FIELD_MSG_TYPE, _HandleFieldMessage);
		NetworkServer.RegisterHandler(_SPAWN_MSG_TYPE, _HandleSpawnMessage);
	}

	// Server: a client changes a value of one of its own players.
	private static void _HandleFieldMessage(NetworkMessage netMsg)
	{
		FieldMessage msg = netMsg.ReadMessage<FieldMessage>();
		NetPlayer player = GetPlayerByNetId(msg.netId);
		if (player == null || player.connectionToClient != netMsg.conn)
		{
			Debug.LogWarning("NetPlayer: ignoring a change of player " + msg.netId + " that is not the sender's");
			return;
		}

		switch (msg.field)
		{
			case _FIELD_STATUS:
				player.status = (ReadyStatus)(int)msg.number;
				break;
			case _FIELD_WIZARD_ID:
				player.wizardId = (int)(long)msg.number;
				break;
			case _FIELD_USERNAME:
				player.username = msg.text;
				break;
			case _FIELD_ELO_SCORE:
				player.eloScore = (int)(long)msg.number;
				break;
			case _FIELD_LEVEL:
				player.level = (int)(long)msg.number;
				break;
			case _FIELD_STEAM_ID:
				player.steamId = msg.number;
				break;
		}
	}

	// Server: a client asks to spawn a network object for one of its players, owned by that client.
	private static void _HandleSpawnMessage(NetworkMessage netMsg)
	{
		SpawnMessage msg = netMsg.ReadMessage<SpawnMessage>();
		NetPlayer player = GetPlayerByNetId(msg.netId);
		if (player == null || player.connectionToClient != netMsg.conn)
		{
			Debug.LogWarning("NetPlayer: ignoring a spawn of " + msg.resourceName + " for player " + msg.netId + " that is not the sender's");
			return;
		}

		player._ServerSpawnResource(msg.resourceName, msg.position, msg.layer, msg.colliderLayer, msg.scale);
	}

	#endregion

	#region life cycle

	private void Awake()
	{
		// players live for the whole session, across the lobby and game scenes
		DontDestroyOnLoad(gameObject);
	}

	public override void OnStartServer()
	{
		_RegisterServerHandlers();
		_Add(this);
		_CacheIds();
	}

	public override void OnStartClient()
	{
		_Add(this);
		_CacheIds();
	}

	public override void OnStartLocalPlayer()
	{
		_PublishLocalUser();

		if (_created)
		{
			// the server made this player ours after it was announced as a remote one: announce it again
			Debug.Log("NetPlayer " + netId + " became a local player");
			_OnCreate();
		}
	}

	private void Start()
	{
		_Add(this);
		_CacheIds();
		_created = true;
		_OnCreate();
	}

	public override void OnNetworkDestroy()
	{
		_MarkDestroying();
	}

	private void OnDestroy()
	{
		_MarkDestroying();
		_players.Remove(this);

		if (players.Count == 0)
		{
			_cachedNetIds.Clear();
			_cachedPlayerIds.Clear();
		}
	}

	#endregion

	#region public methods

	/// <summary>A network object spawned for this player (NetworkObject.Start tells it).</summary>
	public void ObjectSpawned(GameObject go, string resourceName)
	{
		if (objectSpawn != null)
		{
			objectSpawn(this, go, resourceName);
		}
	}

	/// <summary>
	/// Spawns a network object of a resource for this (local) player on every peer, with this player's game
	/// having authority over it. The server spawns it; a client asks the server to.
	/// </summary>
	public void SpawnResource(string resourceName, Vector3 position, int layer, int colliderLayer, Vector3 scale)
	{
		if (NetworkServer.active)
		{
			_ServerSpawnResource(resourceName, position, layer, colliderLayer, scale);
		}
		else if (_CanSendToServer())
		{
			SpawnMessage msg = new SpawnMessage();
			msg.netId = netId.Value;
			msg.resourceName = resourceName;
			msg.position = position;
			msg.layer = layer;
			msg.colliderLayer = colliderLayer;
			msg.scale = scale;
			NetManager.instance.networkClient.Send(_SPAWN_MSG_TYPE, msg);
		}
		else
		{
			Debug.LogWarning("NetPlayer: cannot spawn " + resourceName + " for player " + id + ", not connected");
		}
	}

	#endregion

	#region private methods

	private void _ServerSpawnResource(string resourceName, Vector3 position, int layer, int colliderLayer, Vector3 scale)
	{
		GameObject spawnedObject;
		Dictionary<string, BrickSpawnStruct> brickPrefabs = BrickHelper.GetBrickPrefabs();
		if (brickPrefabs.ContainsKey(resourceName))
		{
			spawnedObject = (GameObject)Instantiate(brickPrefabs[resourceName].prefab, position, Quaternion.identity);
		}
		else
		{
			spawnedObject = Singleton<ResourceManager>.instance.InstantiateByName(resourceName, position);
		}

		if (spawnedObject == null)
		{
			Debug.LogError("NetPlayer: no resource " + resourceName + " to spawn");
			return;
		}

		spawnedObject.transform.localScale = scale;

		NetworkObject networkObject = spawnedObject.GetComponent<NetworkObject>();
		if (networkObject != null)
		{
			networkObject.resourceName = resourceName;
			networkObject.originatingPlayerNetId = netId.Value;
			networkObject.layer = layer;
			networkObject.colliderLayer = colliderLayer;
		}

		if (connectionToClient != null)
		{
			NetworkServer.SpawnWithClientAuthority(spawnedObject, connectionToClient);
		}
		else
		{
			NetworkServer.Spawn(spawnedObject);
		}
	}

	// Fills in the name, level, ELO score and Steam id of the user playing this local player.
	private void _PublishLocalUser()
	{
		IUser localUser = _user;
		if (localUser == null && MonoBehaviourSingleton<UserManager>.exists)
		{
			localUser = MonoBehaviourSingleton<UserManager>.instance.currentUser;
		}

		if (localUser != null)
		{
			username = localUser.username;
		}

		LeaderBoard eloLeaderBoard = Singleton<LeaderBoardManager>.exists ? Singleton<LeaderBoardManager>.instance.GetLeaderboard(1) : null;
		if (eloLeaderBoard != null)
		{
			eloScore = Mathf.RoundToInt(eloLeaderBoard.score);
		}

		if (Singleton<SaveDataManager>.exists)
		{
			PlayerStats stats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS");
			if (stats != null)
			{
				level = Singleton<PlayerLevelManager>.instance.GetLevel(stats.experience);
			}
		}

		if (SteamManager.Initialized)
		{
			steamId = SteamUser.GetSteamID().m_SteamID;
		}
	}

	private bool _CanSendToServer()
	{
		return (isLocalPlayer || hasAuthority) && MonoBehaviourSingleton<NetManager>.exists && NetManager.instance.networkClient != null && NetManager.instance.networkClient.isConnected && netId.Value != 0;
	}

	// A change of one of our own players on a client goes to the server; on the server the [SyncVar] carries it.
	// Changes a client makes to other players stay local until the server's values come in.
	private void _SendField(byte field, ulong number, string text)
	{
		if (NetworkServer.active || !_CanSendToServer())
		{
			return;
		}

		FieldMessage msg = new FieldMessage();
		msg.netId = netId.Value;
		msg.field = field;
		msg.number = number;
		msg.text = text;
		NetManager.instance.networkClient.Send(_FIELD_MSG_TYPE, msg);
	}

	private void _CacheIds()
	{
		uint value = netId.Value;
		if (_id != null && value != 0)
		{
			_cachedNetIds[_id] = value;
			_cachedPlayerIds[value] = _id;
		}
	}

	private void _MarkDestroying()
	{
		if (destroying)
		{
			return;
		}

		destroying = true;
		if (destroy != null)
		{
			destroy(this);
		}
	}

	#endregion

	#region sync hooks (clients: the server's values)

	private void _OnStatusSynced(ReadyStatus value)
	{
		if (_status != value)
		{
			_status = value;
			_OnStatusChange();
		}
	}

	private void _OnWizardIdSynced(int value)
	{
		if (_wizardId != value)
		{
			_wizardId = value;
			_OnWizardIdChange();
		}
	}

	private void _OnUsernameSynced(string value)
	{
		value = value ?? string.Empty;
		if (_username != value)
		{
			_username = value;
			_OnUsernameChange();
		}
	}

	private void _OnEloScoreSynced(int value)
	{
		_eloScore = value;
	}

	private void _OnLevelSynced(int value)
	{
		if (_level != value)
		{
			_level = value;
			_OnLevelChanged();
		}
	}

	private void _OnSteamIdSynced(ulong value)
	{
		if (_steamId != value)
		{
			_steamId = value;
			_OnSteamIdChanged();
		}
	}

	#endregion

	#region events

	private void _OnCreate()
	{
		if (create != null)
		{
			create(this);
		}
	}

	private void _OnStatusChange()
	{
		if (statusChange != null)
		{
			statusChange();
		}
	}

	private void _OnUsernameChange()
	{
		if (usernameChange != null)
		{
			usernameChange();
		}
	}

	private void _OnLevelChanged()
	{
		if (levelChanged != null)
		{
			levelChanged();
		}
	}

	private void _OnWizardIdChange()
	{
		if (wizardIdChange != null)
		{
			wizardIdChange();
		}
	}

	private void _OnSteamIdChanged()
	{
		if (steamIdChanged != null)
		{
			steamIdChanged();
		}
	}

	#endregion

	#region messages

	// A client's change of one value of its own player.
	private class FieldMessage : MessageBase
	{
		public uint netId;
		public byte field;
		public ulong number;
		public string text;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadPackedUInt32();
			field = reader.ReadByte();
			number = reader.ReadPackedUInt64();
			text = reader.ReadString();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.WritePackedUInt32(netId);
			writer.Write(field);
			writer.WritePackedUInt64(number);
			writer.Write(text);
		}
	}

	// A client's request to spawn a network object for its player.
	private class SpawnMessage : MessageBase
	{
		public uint netId;
		public string resourceName;
		public Vector3 position;
		public int layer;
		public int colliderLayer;
		public Vector3 scale;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadPackedUInt32();
			resourceName = reader.ReadString();
			position = reader.ReadVector3();
			layer = reader.ReadInt32();
			colliderLayer = reader.ReadInt32();
			scale = reader.ReadVector3();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.WritePackedUInt32(netId);
			writer.Write(resourceName);
			writer.Write(position);
			writer.Write(layer);
			writer.Write(colliderLayer);
			writer.Write(scale);
		}
	}

	#endregion
}
