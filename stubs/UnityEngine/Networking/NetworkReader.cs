// Stand-in for UnityEngine.Networking.NetworkReader (UNET): reads what NetworkWriter wrote.
using System;
using System.Text;

namespace UnityEngine.Networking
{
	public class NetworkReader
	{
		private const int MaxStringLength = 1024 * 32;
		private static readonly UTF8Encoding s_Encoding = new UTF8Encoding(false, true);

		private byte[] m_Buffer;
		private int m_Pos;
		private int m_Length;

		public NetworkReader()
		{
			m_Buffer = new byte[0];
		}

		public NetworkReader(NetworkWriter writer)
		{
			m_Buffer = writer.ToArray();
			m_Length = m_Buffer.Length;
		}

		public NetworkReader(byte[] buffer)
		{
			m_Buffer = buffer ?? new byte[0];
			m_Length = m_Buffer.Length;
		}

		internal NetworkReader(byte[] buffer, int offset, int count)
		{
			m_Buffer = new byte[count];
			Buffer.BlockCopy(buffer, offset, m_Buffer, 0, count);
			m_Length = count;
		}

		public uint Position { get { return (uint)m_Pos; } }

		public int Length { get { return m_Length; } }

		public void SeekZero()
		{
			m_Pos = 0;
		}

		internal void Replace(byte[] buffer)
		{
			m_Buffer = buffer;
			m_Length = buffer.Length;
			m_Pos = 0;
		}

		private void _Need(int count, string what)
		{
			if (m_Pos + count > m_Length)
			{
				throw new IndexOutOfRangeException("NetworkReader:" + what + " out of range:" + ToString());
			}
		}

		private ulong _ReadLittleEndian(int bytes, string what)
		{
			_Need(bytes, what);
			ulong value = 0;
			for (int i = 0; i < bytes; i++)
			{
				value |= (ulong)m_Buffer[m_Pos++] << (8 * i);
			}
			return value;
		}

		public byte ReadByte()
		{
			_Need(1, "ReadByte");
			return m_Buffer[m_Pos++];
		}

		public uint ReadPackedUInt32()
		{
			byte a0 = ReadByte();
			if (a0 < 241) return a0;
			byte a1 = ReadByte();
			if (a0 >= 241 && a0 <= 248) return (uint)(240 + 256 * (a0 - 241) + a1);
			byte a2 = ReadByte();
			if (a0 == 249) return (uint)(2288 + 256 * a1 + a2);
			byte a3 = ReadByte();
			if (a0 == 250) return a1 + ((uint)a2 << 8) + ((uint)a3 << 16);
			byte a4 = ReadByte();
			if (a0 >= 251) return a1 + ((uint)a2 << 8) + ((uint)a3 << 16) + ((uint)a4 << 24);
			throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
		}

		public ulong ReadPackedUInt64()
		{
			byte a0 = ReadByte();
			if (a0 < 241) return a0;
			byte a1 = ReadByte();
			if (a0 >= 241 && a0 <= 248) return 240 + 256 * (a0 - 241ul) + a1;
			byte a2 = ReadByte();
			if (a0 == 249) return 2288 + 256ul * a1 + a2;
			m_Pos -= 2;
			int bytes = a0 - 247; // 250 → 3 … 255 → 8
			return _ReadLittleEndian(bytes, "ReadPackedUInt64");
		}

		public NetworkInstanceId ReadNetworkId()
		{
			return new NetworkInstanceId(ReadPackedUInt32());
		}

		public sbyte ReadSByte() { return (sbyte)ReadByte(); }
		public short ReadInt16() { return (short)_ReadLittleEndian(2, "ReadInt16"); }
		public ushort ReadUInt16() { return (ushort)_ReadLittleEndian(2, "ReadUInt16"); }
		public int ReadInt32() { return (int)_ReadLittleEndian(4, "ReadInt32"); }
		public uint ReadUInt32() { return (uint)_ReadLittleEndian(4, "ReadUInt32"); }
		public long ReadInt64() { return (long)_ReadLittleEndian(8, "ReadInt64"); }
		public ulong ReadUInt64() { return _ReadLittleEndian(8, "ReadUInt64"); }
		public float ReadSingle() { return BitConverter.Int32BitsToSingle((int)_ReadLittleEndian(4, "ReadSingle")); }
		public double ReadDouble() { return BitConverter.Int64BitsToDouble((long)_ReadLittleEndian(8, "ReadDouble")); }
		public char ReadChar() { return (char)ReadByte(); }
		public bool ReadBoolean() { return ReadByte() == 1; }

		public decimal ReadDecimal()
		{
			int[] bits = new int[4];
			bits[0] = ReadInt32();
			bits[1] = ReadInt32();
			bits[2] = ReadInt32();
			bits[3] = ReadInt32();
			return new decimal(bits);
		}

		public string ReadString()
		{
			ushort numBytes = ReadUInt16();
			if (numBytes == 0) return "";
			if (numBytes >= MaxStringLength) throw new IndexOutOfRangeException("ReadString() too long: " + numBytes);
			_Need(numBytes, "ReadString");
			string value = s_Encoding.GetString(m_Buffer, m_Pos, numBytes);
			m_Pos += numBytes;
			return value;
		}

		public byte[] ReadBytes(int count)
		{
			if (count < 0) throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count);
			_Need(count, "ReadBytes");
			byte[] value = new byte[count];
			Buffer.BlockCopy(m_Buffer, m_Pos, value, 0, count);
			m_Pos += count;
			return value;
		}

		public byte[] ReadBytesAndSize()
		{
			ushort sz = ReadUInt16();
			if (sz == 0) return new byte[0];
			return ReadBytes(sz);
		}

		public Vector2 ReadVector2() { return new Vector2(ReadSingle(), ReadSingle()); }
		public Vector3 ReadVector3() { return new Vector3(ReadSingle(), ReadSingle(), ReadSingle()); }
		public Vector4 ReadVector4() { return new Vector4(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
		public Color ReadColor() { return new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
		public Color32 ReadColor32() { return new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte()); }
		public Quaternion ReadQuaternion() { return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
		public Rect ReadRect() { return new Rect(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }

		public NetworkHash128 ReadNetworkHash128()
		{
			NetworkHash128 hash;
			hash.i0 = ReadByte(); hash.i1 = ReadByte(); hash.i2 = ReadByte(); hash.i3 = ReadByte();
			hash.i4 = ReadByte(); hash.i5 = ReadByte(); hash.i6 = ReadByte(); hash.i7 = ReadByte();
			hash.i8 = ReadByte(); hash.i9 = ReadByte(); hash.i10 = ReadByte(); hash.i11 = ReadByte();
			hash.i12 = ReadByte(); hash.i13 = ReadByte(); hash.i14 = ReadByte(); hash.i15 = ReadByte();
			return hash;
		}

		public GameObject ReadGameObject()
		{
			NetworkInstanceId netId = ReadNetworkId();
			if (netId.IsEmpty()) return null;
			GameObject go = NetworkServer.active ? NetworkServer.FindLocalObject(netId) : ClientScene.FindLocalObject(netId);
			if (go == null && LogFilter.logDebug) Debug.Log("ReadGameObject netId:" + netId + " go: null");
			return go;
		}

		public Transform ReadTransform()
		{
			GameObject go = ReadGameObject();
			return go == null ? null : go.transform;
		}

		public NetworkIdentity ReadNetworkIdentity()
		{
			GameObject go = ReadGameObject();
			return go == null ? null : go.GetComponent<NetworkIdentity>();
		}

		public override string ToString()
		{
			return "NetBuf sz:" + m_Length + " pos:" + m_Pos;
		}

		public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
		{
			TMsg msg = new TMsg();
			msg.Deserialize(this);
			return msg;
		}
	}
}
