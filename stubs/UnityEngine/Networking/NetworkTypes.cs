// Stand-in for UnityEngine.Networking.Types (UNET matchmaker ids: NetworkID, NodeID, AppID, SourceID, NetworkAccessToken).
using System;

namespace UnityEngine.Networking.Types
{
	public enum AppID : ulong { Invalid = ulong.MaxValue }

	public enum SourceID : ulong { Invalid = ulong.MaxValue }

	public enum NetworkID : ulong { Invalid = ulong.MaxValue }

	public enum NodeID : ushort { Invalid = 0 }

	public enum HostPriority : int { Invalid = int.MaxValue }

	public class NetworkAccessToken
	{
		private const int NETWORK_ACCESS_TOKEN_SIZE = 64;

		public byte[] array;

		public NetworkAccessToken()
		{
			array = new byte[NETWORK_ACCESS_TOKEN_SIZE];
		}

		public NetworkAccessToken(byte[] array)
		{
			this.array = array;
		}

		public NetworkAccessToken(string strArray)
		{
			try
			{
				array = Convert.FromBase64String(strArray);
			}
			catch (Exception)
			{
				array = new byte[NETWORK_ACCESS_TOKEN_SIZE];
			}
		}

		public bool IsValid()
		{
			if (array == null || array.Length != NETWORK_ACCESS_TOKEN_SIZE) return false;
			foreach (byte b in array)
			{
				if (b != 0) return true;
			}
			return false;
		}
	}
}
