// Stand-in for UnityEngine.Networking.NetworkWriter (UNET): little-endian binary writer with UNET's packed integers and message framing.
using System;
using System.Text;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Writes values in UNET's wire format: integers little-endian, floats as their 4/8 bytes, bool as one byte,
	/// strings as a UInt16 byte count and UTF-8 bytes, packed UInt32/UInt64 in UNET's variable length (1 byte up to 240,
	/// …), NetworkInstanceId as a packed UInt32. StartMessage/FinishMessage frame a message as
	/// [UInt16 payload size][Int16 message type][payload].
	/// </summary>
	public class NetworkWriter
	{
		private const int MaxStringLength = 1024 * 32;
		private static readonly UTF8Encoding s_Encoding = new UTF8Encoding(false, true);

		private byte[] m_Buffer;
		private int m_Pos;

		public NetworkWriter()
		{
			m_Buffer = new byte[64];
		}

		public NetworkWriter(byte[] buffer)
		{
			m_Buffer = buffer ?? new byte[64];
		}

		public short Position { get { return (short)m_Pos; } }

		internal int PositionInt { get { return m_Pos; } }

		/// <summary>A copy of the bytes written so far.</summary>
		public byte[] ToArray()
		{
			byte[] copy = new byte[m_Pos];
			Buffer.BlockCopy(m_Buffer, 0, copy, 0, m_Pos);
			return copy;
		}

		/// <summary>The writer's own buffer (may be longer than what was written).</summary>
		public byte[] AsArray()
		{
			return m_Buffer;
		}

		public void SeekZero()
		{
			m_Pos = 0;
		}

		private void _Reserve(int count)
		{
			int needed = m_Pos + count;
			if (needed <= m_Buffer.Length) return;
			int size = Math.Max(m_Buffer.Length * 2, 64);
			while (size < needed) size *= 2;
			Array.Resize(ref m_Buffer, size);
		}

		private void _WriteByte(byte value)
		{
			_Reserve(1);
			m_Buffer[m_Pos++] = value;
		}

		private void _WriteLittleEndian(ulong value, int bytes)
		{
			_Reserve(bytes);
			for (int i = 0; i < bytes; i++)
			{
				m_Buffer[m_Pos++] = (byte)(value >> (8 * i));
			}
		}

		public void WritePackedUInt32(uint value)
		{
			if (value <= 240)
			{
				_WriteByte((byte)value);
				return;
			}
			if (value <= 2287)
			{
				_WriteByte((byte)((value - 240) / 256 + 241));
				_WriteByte((byte)((value - 240) % 256));
				return;
			}
			if (value <= 67823)
			{
				_WriteByte(249);
				_WriteByte((byte)((value - 2288) / 256));
				_WriteByte((byte)((value - 2288) % 256));
				return;
			}
			if (value <= 16777215)
			{
				_WriteByte(250);
				_WriteLittleEndian(value, 3);
				return;
			}
			_WriteByte(251);
			_WriteLittleEndian(value, 4);
		}

		public void WritePackedUInt64(ulong value)
		{
			if (value <= 240)
			{
				_WriteByte((byte)value);
				return;
			}
			if (value <= 2287)
			{
				_WriteByte((byte)((value - 240) / 256 + 241));
				_WriteByte((byte)((value - 240) % 256));
				return;
			}
			if (value <= 67823)
			{
				_WriteByte(249);
				_WriteByte((byte)((value - 2288) / 256));
				_WriteByte((byte)((value - 2288) % 256));
				return;
			}
			if (value <= 16777215)
			{
				_WriteByte(250);
				_WriteLittleEndian(value, 3);
				return;
			}
			if (value <= 4294967295)
			{
				_WriteByte(251);
				_WriteLittleEndian(value, 4);
				return;
			}
			if (value <= 1099511627775)
			{
				_WriteByte(252);
				_WriteLittleEndian(value, 5);
				return;
			}
			if (value <= 281474976710655)
			{
				_WriteByte(253);
				_WriteLittleEndian(value, 6);
				return;
			}
			if (value <= 72057594037927935)
			{
				_WriteByte(254);
				_WriteLittleEndian(value, 7);
				return;
			}
			_WriteByte(255);
			_WriteLittleEndian(value, 8);
		}

		public void Write(NetworkInstanceId value)
		{
			WritePackedUInt32(value.Value);
		}

		public void Write(NetworkSceneId value)
		{
			WritePackedUInt32(value.Value);
		}

		public void Write(char value) { _WriteByte((byte)value); }
		public void Write(byte value) { _WriteByte(value); }
		public void Write(sbyte value) { _WriteByte((byte)value); }
		public void Write(short value) { _WriteLittleEndian((ushort)value, 2); }
		public void Write(ushort value) { _WriteLittleEndian(value, 2); }
		public void Write(int value) { _WriteLittleEndian((uint)value, 4); }
		public void Write(uint value) { _WriteLittleEndian(value, 4); }
		public void Write(long value) { _WriteLittleEndian((ulong)value, 8); }
		public void Write(ulong value) { _WriteLittleEndian(value, 8); }
		public void Write(float value) { _WriteLittleEndian((uint)BitConverter.SingleToInt32Bits(value), 4); }
		public void Write(double value) { _WriteLittleEndian((ulong)BitConverter.DoubleToInt64Bits(value), 8); }
		public void Write(bool value) { _WriteByte((byte)(value ? 1 : 0)); }

		public void Write(decimal value)
		{
			int[] bits = decimal.GetBits(value);
			Write(bits[0]);
			Write(bits[1]);
			Write(bits[2]);
			Write(bits[3]);
		}

		public void Write(string value)
		{
			if (value == null)
			{
				Write((ushort)0);
				return;
			}
			int len = s_Encoding.GetByteCount(value);
			if (len >= MaxStringLength)
			{
				throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
			}
			Write((ushort)len);
			_Reserve(len);
			s_Encoding.GetBytes(value, 0, value.Length, m_Buffer, m_Pos);
			m_Pos += len;
		}

		/// <summary>Writes count raw bytes (no length).</summary>
		public void Write(byte[] buffer, int count)
		{
			Write(buffer, 0, count);
		}

		/// <summary>Writes count raw bytes from offset (no length).</summary>
		public void Write(byte[] buffer, int offset, int count)
		{
			if (count <= 0) return;
			if (count > ushort.MaxValue) throw new IndexOutOfRangeException("NetworkWriter Write: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes.");
			_Reserve(count);
			Buffer.BlockCopy(buffer, offset, m_Buffer, m_Pos, count);
			m_Pos += count;
		}

		/// <summary>A UInt16 count, then count bytes.</summary>
		public void WriteBytesAndSize(byte[] buffer, int count)
		{
			if (buffer == null || count == 0)
			{
				Write((ushort)0);
				return;
			}
			if (count > ushort.MaxValue) throw new IndexOutOfRangeException("NetworkWriter WriteBytesAndSize: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes.");
			Write((ushort)count);
			Write(buffer, 0, count);
		}

		/// <summary>A UInt16 length, then the whole buffer.</summary>
		public void WriteBytesFull(byte[] buffer)
		{
			if (buffer == null)
			{
				Write((ushort)0);
				return;
			}
			WriteBytesAndSize(buffer, buffer.Length);
		}

		public void Write(Vector2 value) { Write(value.x); Write(value.y); }
		public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
		public void Write(Vector4 value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
		public void Write(Color value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
		public void Write(Color32 value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
		public void Write(Quaternion value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
		public void Write(Rect value) { Write(value.xMin); Write(value.yMin); Write(value.width); Write(value.height); }

		public void Write(Matrix4x4 value)
		{
			Write(value.m00); Write(value.m01); Write(value.m02); Write(value.m03);
			Write(value.m10); Write(value.m11); Write(value.m12); Write(value.m13);
			Write(value.m20); Write(value.m21); Write(value.m22); Write(value.m23);
			Write(value.m30); Write(value.m31); Write(value.m32); Write(value.m33);
		}

		public void Write(NetworkHash128 value)
		{
			Write(value.i0); Write(value.i1); Write(value.i2); Write(value.i3);
			Write(value.i4); Write(value.i5); Write(value.i6); Write(value.i7);
			Write(value.i8); Write(value.i9); Write(value.i10); Write(value.i11);
			Write(value.i12); Write(value.i13); Write(value.i14); Write(value.i15);
		}

		public void Write(NetworkIdentity value)
		{
			if (value == null)
			{
				WritePackedUInt32(0);
				return;
			}
			Write(value.netId);
		}

		public void Write(Transform value)
		{
			if (value == null || value.gameObject == null)
			{
				WritePackedUInt32(0);
				return;
			}
			NetworkIdentity uv = value.gameObject.GetComponent<NetworkIdentity>();
			if (uv != null)
			{
				Write(uv.netId);
			}
			else
			{
				if (LogFilter.logWarn) Debug.LogWarning("NetworkWriter " + value + " has no NetworkIdentity");
				WritePackedUInt32(0);
			}
		}

		public void Write(GameObject value)
		{
			if (value == null)
			{
				WritePackedUInt32(0);
				return;
			}
			NetworkIdentity uv = value.GetComponent<NetworkIdentity>();
			if (uv != null)
			{
				Write(uv.netId);
			}
			else
			{
				if (LogFilter.logWarn) Debug.LogWarning("NetworkWriter " + value + " has no NetworkIdentity");
				WritePackedUInt32(0);
			}
		}

		public void Write(MessageBase msg)
		{
			msg.Serialize(this);
		}

		/// <summary>Starts a message: a size placeholder (filled by FinishMessage) and the message type.</summary>
		public void StartMessage(short msgType)
		{
			SeekZero();
			Write((ushort)0);
			Write(msgType);
		}

		/// <summary>Writes the payload size (everything after the 4 header bytes) into the header.</summary>
		public void FinishMessage()
		{
			ushort sz = (ushort)(m_Pos - 4);
			m_Buffer[0] = (byte)(sz & 0xff);
			m_Buffer[1] = (byte)((sz >> 8) & 0xff);
		}
	}
}
