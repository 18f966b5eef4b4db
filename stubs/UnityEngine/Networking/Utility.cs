// Stand-in for UnityEngine.Networking.Utility (UNET: source id, app id, matchmaker access tokens by network).
using System;
using System.Collections.Generic;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
	public class Utility
	{
		private static readonly System.Random s_randomGenerator = new System.Random(Environment.ProcessId);
		private static bool s_useRandomSourceID;
		private static int s_randomSourceComponent;
		private static AppID s_programAppID = AppID.Invalid;
		private static readonly Dictionary<NetworkID, NetworkAccessToken> s_dictTokens = new Dictionary<NetworkID, NetworkAccessToken>();

		private Utility() { }

		internal static void ResetState()
		{
			s_dictTokens.Clear();
			s_programAppID = AppID.Invalid;
		}

		public static bool useRandomSourceID
		{
			get { return s_useRandomSourceID; }
			set { SetUseRandomSourceID(value); }
		}

		private static void SetUseRandomSourceID(bool useRandomSourceID)
		{
			if (useRandomSourceID && !s_useRandomSourceID)
			{
				s_randomSourceComponent = s_randomGenerator.Next(int.MaxValue);
			}
			else if (!useRandomSourceID && s_useRandomSourceID)
			{
				s_randomSourceComponent = 0;
			}
			s_useRandomSourceID = useRandomSourceID;
		}

		public static void SetAppID(AppID newAppID)
		{
			s_programAppID = newAppID;
		}

		public static void SetAccessTokenForNetwork(NetworkID netId, NetworkAccessToken accessToken)
		{
			s_dictTokens[netId] = accessToken;
		}

		public static NetworkAccessToken GetAccessTokenForNetwork(NetworkID netId)
		{
			NetworkAccessToken token;
			if (!s_dictTokens.TryGetValue(netId, out token))
			{
				token = new NetworkAccessToken();
			}
			return token;
		}
	}
}
