// Stand-in for UnityEngine.Networking.NetworkInstanceId and NetworkSceneId (UNET).
using System;

namespace UnityEngine.Networking
{
	[Serializable]
	public struct NetworkInstanceId : IEquatable<NetworkInstanceId>
	{
		public static readonly NetworkInstanceId Invalid = new NetworkInstanceId(uint.MaxValue);
		internal static readonly NetworkInstanceId Zero = new NetworkInstanceId(0);

		[SerializeField]
		private readonly uint m_Value;

		public NetworkInstanceId(uint value)
		{
			m_Value = value;
		}

		public uint Value { get { return m_Value; } }

		public bool IsEmpty() { return m_Value == 0; }

		public override int GetHashCode() { return (int)m_Value; }
		public override bool Equals(object obj) { return obj is NetworkInstanceId && this == (NetworkInstanceId)obj; }
		public bool Equals(NetworkInstanceId other) { return m_Value == other.m_Value; }
		public static bool operator ==(NetworkInstanceId c1, NetworkInstanceId c2) { return c1.m_Value == c2.m_Value; }
		public static bool operator !=(NetworkInstanceId c1, NetworkInstanceId c2) { return c1.m_Value != c2.m_Value; }
		public override string ToString() { return m_Value.ToString(); }
	}

	[Serializable]
	public struct NetworkSceneId : IEquatable<NetworkSceneId>
	{
		[SerializeField]
		private uint m_Value;

		public NetworkSceneId(uint value)
		{
			m_Value = value;
		}

		public uint Value { get { return m_Value; } }

		public bool IsEmpty() { return m_Value == 0; }

		public override int GetHashCode() { return (int)m_Value; }
		public override bool Equals(object obj) { return obj is NetworkSceneId && this == (NetworkSceneId)obj; }
		public bool Equals(NetworkSceneId other) { return m_Value == other.m_Value; }
		public static bool operator ==(NetworkSceneId c1, NetworkSceneId c2) { return c1.m_Value == c2.m_Value; }
		public static bool operator !=(NetworkSceneId c1, NetworkSceneId c2) { return c1.m_Value != c2.m_Value; }
		public override string ToString() { return m_Value.ToString(); }
	}
}
