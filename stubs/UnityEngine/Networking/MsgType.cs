// Stand-in for UnityEngine.Networking.MsgType (UNET's built-in message type numbers and their names).
namespace UnityEngine.Networking
{
	public class MsgType
	{
		// internal system messages - cannot be replaced by user code
		public const short ObjectDestroy = 1;
		public const short Rpc = 2;
		public const short ObjectSpawn = 3;
		public const short Owner = 4;
		public const short Command = 5;
		public const short UpdateVars = 8;
		public const short SyncList = 9;
		public const short NetworkInfo = 11;
		public const short SpawnFinished = 12;
		public const short LocalClientAuthority = 15;

		public const short InternalHighest = 31;

		// public system messages - can be replaced by user code
		public const short Connect = 32;
		public const short Disconnect = 33;
		public const short Error = 34;
		public const short Ready = 35;
		public const short NotReady = 36;
		public const short AddPlayer = 37;
		public const short RemovePlayer = 38;
		public const short ReconnectPlayer = 47;

		public const short Highest = 47;

		internal static string[] msgLabels =
		{
			"none",
			"ObjectDestroy",
			"Rpc",
			"ObjectSpawn",
			"Owner",
			"Command",
			"LocalPlayerTransform",
			"SyncEvent",
			"UpdateVars",
			"SyncList",
			"ObjectSpawnScene", // 10
			"NetworkInfo",
			"SpawnFinished",
			"ObjectHide",
			"CRC",
			"LocalClientAuthority",
			"LocalChildTransform",
			"PeerClientAuthority",
			"",
			"",
			"", // 20
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"", // 30
			"", // - SystemInternalHighest
			"Connect", // 32,
			"Disconnect",
			"Error",
			"Ready",
			"NotReady",
			"AddPlayer",
			"RemovePlayer",
			"Scene",
			"Animation", // 40
			"AnimationParams",
			"AnimationTrigger",
			"LobbyReadyToBegin",
			"LobbySceneLoaded",
			"LobbyAddPlayerFailed", // 45
			"LobbyReturnToLobby", // 46
			"ReconnectPlayer", // 47
		};

		/// <summary>The name of a built-in message type; "" for numbers beyond the built-in ones, "[n]" for unnamed ones.</summary>
		public static string MsgTypeToString(short value)
		{
			if (value < 0 || value > Highest)
			{
				return string.Empty;
			}
			string result = msgLabels[value];
			if (string.IsNullOrEmpty(result))
			{
				result = "[" + value + "]";
			}
			return result;
		}
	}
}
