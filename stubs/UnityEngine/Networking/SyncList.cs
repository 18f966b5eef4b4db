// Stand-in for UnityEngine.Networking.SyncList<T> and SyncListStruct<T> (UNET): a list the server keeps in step on its clients.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	internal interface ISyncListInternal
	{
		void Initialize(NetworkBehaviour behaviour, int cmdHash);
		void HandleMsg(NetworkReader reader);
		void WriteInstance(NetworkWriter writer);
		void ReadInstance(NetworkReader reader);
	}

	/// <summary>
	/// Changes made on the server are sent to ready clients as SyncList messages (and the Callback runs on clients, and
	/// on the host); changes made on a client stay local, as in UNET. The whole list travels in the spawn message.
	/// </summary>
	public abstract class SyncList<T> : IList<T>, ISyncListInternal
	{
		public delegate void SyncListChanged(Operation op, int itemIndex);

		public enum Operation
		{
			OP_ADD,
			OP_CLEAR,
			OP_INSERT,
			OP_REMOVE,
			OP_REMOVEAT,
			OP_SET,
			OP_DIRTY
		}

		private readonly List<T> m_Objects = new List<T>();
		private NetworkBehaviour m_Behaviour;
		private int m_CmdHash;
		private SyncListChanged m_Callback;

		public int Count { get { return m_Objects.Count; } }
		public bool IsReadOnly { get { return false; } }
		public SyncListChanged Callback { get { return m_Callback; } set { m_Callback = value; } }

		public abstract void SerializeItem(NetworkWriter writer, T item);
		public abstract T DeserializeItem(NetworkReader reader);

		public void InitializeBehaviour(NetworkBehaviour beh, int cmdHash)
		{
			m_Behaviour = beh;
			m_CmdHash = cmdHash;
		}

		void ISyncListInternal.Initialize(NetworkBehaviour behaviour, int cmdHash)
		{
			InitializeBehaviour(behaviour, cmdHash);
		}

		void ISyncListInternal.WriteInstance(NetworkWriter writer)
		{
			writer.Write((ushort)m_Objects.Count);
			foreach (T item in m_Objects) SerializeItem(writer, item);
		}

		void ISyncListInternal.ReadInstance(NetworkReader reader)
		{
			ushort count = reader.ReadUInt16();
			m_Objects.Clear();
			for (ushort i = 0; i < count; i++) m_Objects.Add(DeserializeItem(reader));
		}

		private void SendMsg(Operation op, int itemIndex, T item)
		{
			if (m_Behaviour == null) return; // not spawned yet: nothing to tell anyone
			NetworkIdentity uv = m_Behaviour.netIdentity;
			if (uv == null || !uv.isServer) return;

			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(MsgType.SyncList);
			writer.Write(uv.netId);
			writer.WritePackedUInt32((uint)m_CmdHash);
			writer.Write((byte)op);
			writer.WritePackedUInt32((uint)itemIndex);
			SerializeItem(writer, item);
			writer.FinishMessage();
			foreach (NetworkConnection conn in new List<NetworkConnection>(NetworkServer.connections))
			{
				if (conn == null || !conn.isReady || conn == NetworkServer.localConnection) continue;
				conn.SendWriter(writer, m_Behaviour.GetNetworkChannel());
			}

			// ensure it is invoked on host
			if (uv.isServer && uv.isClient && m_Callback != null)
			{
				m_Callback.Invoke(op, itemIndex);
			}
		}

		private void SendMsg(Operation op, int itemIndex)
		{
			SendMsg(op, itemIndex, default(T));
		}

		public void HandleMsg(NetworkReader reader)
		{
			Operation op = (Operation)reader.ReadByte();
			int itemIndex = (int)reader.ReadPackedUInt32();
			T item = DeserializeItem(reader);
			switch (op)
			{
				case Operation.OP_ADD:
					m_Objects.Add(item);
					break;
				case Operation.OP_CLEAR:
					m_Objects.Clear();
					break;
				case Operation.OP_INSERT:
					m_Objects.Insert(itemIndex, item);
					break;
				case Operation.OP_REMOVE:
					m_Objects.Remove(item);
					break;
				case Operation.OP_REMOVEAT:
					m_Objects.RemoveAt(itemIndex);
					break;
				case Operation.OP_SET:
				case Operation.OP_DIRTY:
					m_Objects[itemIndex] = item;
					break;
			}
			if (m_Callback != null)
			{
				m_Callback.Invoke(op, itemIndex);
			}
		}

		// used to bypass Add message.
		internal void AddInternal(T item)
		{
			m_Objects.Add(item);
		}

		public void Add(T item)
		{
			m_Objects.Add(item);
			SendMsg(Operation.OP_ADD, m_Objects.Count - 1, item);
		}

		public void Clear()
		{
			m_Objects.Clear();
			SendMsg(Operation.OP_CLEAR, 0);
		}

		public bool Contains(T item)
		{
			return m_Objects.Contains(item);
		}

		public void CopyTo(T[] array, int index)
		{
			m_Objects.CopyTo(array, index);
		}

		public int IndexOf(T item)
		{
			return m_Objects.IndexOf(item);
		}

		public void Insert(int index, T item)
		{
			m_Objects.Insert(index, item);
			SendMsg(Operation.OP_INSERT, index, item);
		}

		public bool Remove(T item)
		{
			bool result = m_Objects.Remove(item);
			if (result)
			{
				SendMsg(Operation.OP_REMOVE, 0, item);
			}
			return result;
		}

		public void RemoveAt(int index)
		{
			m_Objects.RemoveAt(index);
			SendMsg(Operation.OP_REMOVEAT, index);
		}

		public T this[int i]
		{
			get { return m_Objects[i]; }
			set
			{
				bool changed;
				if (m_Objects[i] == null)
				{
					changed = value != null;
				}
				else
				{
					changed = !m_Objects[i].Equals(value);
				}
				m_Objects[i] = value;
				if (changed)
				{
					SendMsg(Operation.OP_SET, i, value);
				}
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_Objects.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>A SyncList of structs; a subclass writes and reads its items (UNET generates this; here the subclass does).</summary>
	public class SyncListStruct<T> : SyncList<T> where T : struct
	{
		public new void AddInternal(T item)
		{
			base.AddInternal(item);
		}

		public override void SerializeItem(NetworkWriter writer, T item)
		{
		}

		public override T DeserializeItem(NetworkReader reader)
		{
			return new T();
		}

		public T GetItem(int i)
		{
			return base[i];
		}

		public new ushort Count { get { return (ushort)base.Count; } }
	}

	public class SyncListString : SyncList<string>
	{
		public override void SerializeItem(NetworkWriter writer, string item) { writer.Write(item); }
		public override string DeserializeItem(NetworkReader reader) { return reader.ReadString(); }
	}

	public class SyncListFloat : SyncList<float>
	{
		public override void SerializeItem(NetworkWriter writer, float item) { writer.Write(item); }
		public override float DeserializeItem(NetworkReader reader) { return reader.ReadSingle(); }
	}

	public class SyncListInt : SyncList<int>
	{
		public override void SerializeItem(NetworkWriter writer, int item) { writer.WritePackedUInt32((uint)item); }
		public override int DeserializeItem(NetworkReader reader) { return (int)reader.ReadPackedUInt32(); }
	}

	public class SyncListUInt : SyncList<uint>
	{
		public override void SerializeItem(NetworkWriter writer, uint item) { writer.WritePackedUInt32(item); }
		public override uint DeserializeItem(NetworkReader reader) { return reader.ReadPackedUInt32(); }
	}

	public class SyncListBool : SyncList<bool>
	{
		public override void SerializeItem(NetworkWriter writer, bool item) { writer.Write(item); }
		public override bool DeserializeItem(NetworkReader reader) { return reader.ReadBoolean(); }
	}
}
