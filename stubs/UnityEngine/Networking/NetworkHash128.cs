// Stand-in for UnityEngine.Networking.NetworkHash128 (UNET asset id: 16 bytes, shown as 32 hex digits).
using System;

namespace UnityEngine.Networking
{
	[Serializable]
	public struct NetworkHash128 : IEquatable<NetworkHash128>
	{
		public byte i0, i1, i2, i3, i4, i5, i6, i7, i8, i9, i10, i11, i12, i13, i14, i15;

		public void Reset()
		{
			this = new NetworkHash128();
		}

		public bool IsValid()
		{
			return (i0 | i1 | i2 | i3 | i4 | i5 | i6 | i7 | i8 | i9 | i10 | i11 | i12 | i13 | i14 | i15) != 0;
		}

		private static int HexToNumber(char c)
		{
			if (c >= '0' && c <= '9') return c - '0';
			if (c >= 'a' && c <= 'f') return c - 'a' + 10;
			if (c >= 'A' && c <= 'F') return c - 'A' + 10;
			return 0;
		}

		private byte[] _Bytes()
		{
			return new byte[] { i0, i1, i2, i3, i4, i5, i6, i7, i8, i9, i10, i11, i12, i13, i14, i15 };
		}

		/// <summary>Parses up to 32 hex digits, two a byte (Unity's order: i0 from the first two).</summary>
		public static NetworkHash128 Parse(string text)
		{
			byte[] b = new byte[16];
			int len = text == null ? 0 : text.Length;
			for (int i = 0; i < 16; i++)
			{
				int hi = 2 * i < len ? HexToNumber(text[2 * i]) : 0;
				int lo = 2 * i + 1 < len ? HexToNumber(text[2 * i + 1]) : 0;
				b[i] = (byte)(hi * 16 + lo);
			}
			return FromBytes(b);
		}

		internal static NetworkHash128 FromBytes(byte[] b)
		{
			NetworkHash128 hash;
			hash.i0 = b[0]; hash.i1 = b[1]; hash.i2 = b[2]; hash.i3 = b[3];
			hash.i4 = b[4]; hash.i5 = b[5]; hash.i6 = b[6]; hash.i7 = b[7];
			hash.i8 = b[8]; hash.i9 = b[9]; hash.i10 = b[10]; hash.i11 = b[11];
			hash.i12 = b[12]; hash.i13 = b[13]; hash.i14 = b[14]; hash.i15 = b[15];
			return hash;
		}

		/// <summary>A stable asset id for a prefab made from its name (the stand-in has no asset database).</summary>
		internal static NetworkHash128 FromName(string name)
		{
			byte[] digest = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty));
			return FromBytes(digest);
		}

		public override string ToString()
		{
			return Convert.ToHexString(_Bytes()).ToLowerInvariant();
		}

		public bool Equals(NetworkHash128 other)
		{
			return i0 == other.i0 && i1 == other.i1 && i2 == other.i2 && i3 == other.i3 && i4 == other.i4 && i5 == other.i5
				&& i6 == other.i6 && i7 == other.i7 && i8 == other.i8 && i9 == other.i9 && i10 == other.i10 && i11 == other.i11
				&& i12 == other.i12 && i13 == other.i13 && i14 == other.i14 && i15 == other.i15;
		}

		public override bool Equals(object obj) { return obj is NetworkHash128 && Equals((NetworkHash128)obj); }
		public override int GetHashCode() { return i0 | (i1 << 8) | (i2 << 16) | (i3 << 24); }
		public static bool operator ==(NetworkHash128 a, NetworkHash128 b) { return a.Equals(b); }
		public static bool operator !=(NetworkHash128 a, NetworkHash128 b) { return !a.Equals(b); }
	}
}
