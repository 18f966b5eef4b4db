// Stand-in for UnityEngine.Networking.NetworkBehaviour (UNET HLAPI). Without UNET's code weaving: [SyncVar] fields are found by reflection (changes seen on the server are sent, hooks called on clients); [Command]/[ClientRpc] calls travel as UNET's (see NetworkRemoteCalls).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Base of networked scripts. UNET rewrites [SyncVar], [Command] and [ClientRpc] at build time; the stand-in has no
	/// such step, so:
	/// - [SyncVar] fields: the default OnSerialize/OnDeserialize write and read them (all of them for the spawn message;
	///   a dirty mask and the changed ones for updates). On the server a field whose value changed since the last send
	///   is marked dirty by itself (as UNET's generated setter would); a hook named in [SyncVar(hook=…)] is called with
	///   the new value on clients instead of setting the field. SyncList fields are found and tied to their behaviour.
	/// - [Command] and [ClientRpc] methods run locally where they are called (a call is not sent over the network).
	/// </summary>
	[RequireComponent(typeof(NetworkIdentity))]
	public class NetworkBehaviour : MonoBehaviour
	{
		private uint m_SyncVarDirtyBits;
		private float m_LastSendTime;
		private NetworkIdentity m_MyView;
		private object[] m_SyncVarSnapshot;
		private Dictionary<int, ISyncListInternal> m_SyncLists;

		public bool localPlayerAuthority { get { return myView.localPlayerAuthority; } }
		public bool isServer { get { return myView.isServer; } }
		public bool isClient { get { return myView.isClient; } }
		public bool isLocalPlayer { get { return myView.isLocalPlayer; } }
		public bool hasAuthority { get { return myView.hasAuthority; } }
		public NetworkInstanceId netId { get { return myView.netId; } }
		public NetworkConnection connectionToServer { get { return myView.connectionToServer; } }
		public NetworkConnection connectionToClient { get { return myView.connectionToClient; } }
		public short playerControllerId { get { return myView.playerControllerId; } }
		protected uint syncVarDirtyBits { get { return m_SyncVarDirtyBits; } }

		internal NetworkIdentity netIdentity { get { return myView; } }

		private NetworkIdentity myView
		{
			get
			{
				if (m_MyView == null)
				{
					m_MyView = NetworkIdentity.Of(gameObject);
				}
				return m_MyView;
			}
		}

		public void SetDirtyBit(uint dirtyBit)
		{
			m_SyncVarDirtyBits |= dirtyBit;
		}

		public void ClearAllDirtyBits()
		{
			m_LastSendTime = Time.time;
			m_SyncVarDirtyBits = 0;
			_TakeSnapshot();
		}

		internal int GetDirtyChannel()
		{
			if (Time.time - m_LastSendTime > GetNetworkSendInterval())
			{
				_DetectSyncVarChanges();
				if (m_SyncVarDirtyBits != 0)
				{
					return GetNetworkChannel();
				}
			}
			return -1;
		}

		public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
		{
			SyncVarInfo info = SyncVarInfo.Of(GetType());
			if (initialState)
			{
				foreach (FieldInfo field in info.fields)
				{
					SyncVarInfo.WriteValue(writer, field.FieldType, field.GetValue(this));
				}
				foreach (FieldInfo field in info.syncLists)
				{
					ISyncListInternal list = field.GetValue(this) as ISyncListInternal;
					if (list != null) list.WriteInstance(writer);
					else writer.Write((ushort)0);
				}
				_TakeSnapshot();
				return true;
			}

			uint dirty = m_SyncVarDirtyBits;
			if (info.fields.Length == 0)
			{
				writer.WritePackedUInt32(0);
				return false;
			}
			writer.WritePackedUInt32(dirty);
			for (int i = 0; i < info.fields.Length && i < 32; i++)
			{
				if ((dirty & (1u << i)) != 0)
				{
					SyncVarInfo.WriteValue(writer, info.fields[i].FieldType, info.fields[i].GetValue(this));
				}
			}
			return dirty != 0;
		}

		public virtual void OnDeserialize(NetworkReader reader, bool initialState)
		{
			SyncVarInfo info = SyncVarInfo.Of(GetType());
			if (initialState)
			{
				foreach (FieldInfo field in info.fields)
				{
					field.SetValue(this, SyncVarInfo.ReadValue(reader, field.FieldType));
				}
				foreach (FieldInfo field in info.syncLists)
				{
					ISyncListInternal list = field.GetValue(this) as ISyncListInternal;
					if (list != null) list.ReadInstance(reader);
					else reader.ReadUInt16();
				}
				return;
			}

			uint dirty = reader.ReadPackedUInt32();
			for (int i = 0; i < info.fields.Length && i < 32; i++)
			{
				if ((dirty & (1u << i)) == 0) continue;
				FieldInfo field = info.fields[i];
				object value = SyncVarInfo.ReadValue(reader, field.FieldType);
				MethodInfo hook = info.hooks[i];
				if (hook != null)
				{
					hook.Invoke(this, new object[] { value });
				}
				else
				{
					field.SetValue(this, value);
				}
			}
		}

		// The server marks changed [SyncVar] fields dirty (UNET's generated setters do this).
		private void _DetectSyncVarChanges()
		{
			SyncVarInfo info = SyncVarInfo.Of(GetType());
			if (!info.usesDefaultSerialization || info.fields.Length == 0 || !isServer) return;
			if (m_SyncVarSnapshot == null)
			{
				_TakeSnapshot();
				return;
			}
			for (int i = 0; i < info.fields.Length && i < 32; i++)
			{
				object now = info.fields[i].GetValue(this);
				if (!SyncVarInfo.SameValue(now, m_SyncVarSnapshot[i]))
				{
					m_SyncVarDirtyBits |= 1u << i;
				}
			}
		}

		private void _TakeSnapshot()
		{
			SyncVarInfo info = SyncVarInfo.Of(GetType());
			if (info.fields.Length == 0) return;
			if (m_SyncVarSnapshot == null) m_SyncVarSnapshot = new object[info.fields.Length];
			for (int i = 0; i < info.fields.Length; i++)
			{
				m_SyncVarSnapshot[i] = info.fields[i].GetValue(this);
			}
		}

		internal void ResetRuntimeState()
		{
			m_SyncVarDirtyBits = 0;
			m_LastSendTime = 0;
			m_SyncVarSnapshot = null;
			m_SyncLists = null;
			m_MyView = null;
		}

		internal void InitializeSyncLists()
		{
			SyncVarInfo info = SyncVarInfo.Of(GetType());
			foreach (FieldInfo field in info.syncLists)
			{
				ISyncListInternal list = field.GetValue(this) as ISyncListInternal;
				if (list == null) continue;
				int cmdHash = SyncVarInfo.StableHash(field.DeclaringType.Name + "." + field.Name);
				list.Initialize(this, cmdHash);
				if (m_SyncLists == null) m_SyncLists = new Dictionary<int, ISyncListInternal>();
				m_SyncLists[cmdHash] = list;
			}
		}

		internal bool InvokeSyncList(int cmdHash, NetworkReader reader)
		{
			ISyncListInternal list;
			if (m_SyncLists == null || !m_SyncLists.TryGetValue(cmdHash, out list)) return false;
			list.HandleMsg(reader);
			return true;
		}

		public virtual void OnNetworkDestroy() { }
		public virtual void OnStartServer() { }
		public virtual void OnStartClient() { }
		public virtual void OnStartLocalPlayer() { }
		public virtual void OnStartAuthority() { }
		public virtual void OnStopAuthority() { }

		public virtual int GetNetworkChannel()
		{
			return Channels.DefaultReliable;
		}

		public virtual float GetNetworkSendInterval()
		{
			return 0.1f;
		}
	}

	/// <summary>The [SyncVar] fields, their hooks and the SyncList fields of a NetworkBehaviour type.</summary>
	internal sealed class SyncVarInfo
	{
		private static readonly Dictionary<Type, SyncVarInfo> s_Cache = new Dictionary<Type, SyncVarInfo>();

		public FieldInfo[] fields;
		public MethodInfo[] hooks;
		public FieldInfo[] syncLists;
		public bool usesDefaultSerialization;

		public static SyncVarInfo Of(Type type)
		{
			SyncVarInfo info;
			if (s_Cache.TryGetValue(type, out info)) return info;

			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(NetworkBehaviour); t = t.BaseType) chain.Insert(0, t);

			List<FieldInfo> fields = new List<FieldInfo>();
			List<MethodInfo> hooks = new List<MethodInfo>();
			List<FieldInfo> lists = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type t in chain)
			{
				FieldInfo[] declared = t.GetFields(flags);
				Array.Sort(declared, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
				foreach (FieldInfo field in declared)
				{
					SyncVarAttribute attr = (SyncVarAttribute)Attribute.GetCustomAttribute(field, typeof(SyncVarAttribute));
					if (attr != null)
					{
						fields.Add(field);
						MethodInfo hook = null;
						if (!string.IsNullOrEmpty(attr.hook))
						{
							for (Type h = type; h != null && hook == null; h = h.BaseType)
							{
								hook = h.GetMethod(attr.hook, flags, null, new[] { field.FieldType }, null);
							}
							if (hook == null && LogFilter.logError) Debug.LogError("SyncVar hook " + attr.hook + " not found on " + type.Name);
						}
						hooks.Add(hook);
					}
					else if (typeof(ISyncListInternal).IsAssignableFrom(field.FieldType))
					{
						lists.Add(field);
					}
				}
			}

			info = new SyncVarInfo { fields = fields.ToArray(), hooks = hooks.ToArray(), syncLists = lists.ToArray() };
			MethodInfo serialize = type.GetMethod("OnSerialize", new[] { typeof(NetworkWriter), typeof(bool) });
			info.usesDefaultSerialization = serialize != null && serialize.DeclaringType == typeof(NetworkBehaviour);
			s_Cache[type] = info;
			return info;
		}

		public static int StableHash(string text)
		{
			unchecked
			{
				int hash = 23;
				foreach (char c in text) hash = hash * 31 + c;
				return hash & 0x7FFFFFFF;
			}
		}

		public static bool SameValue(object a, object b)
		{
			if (a is Object || b is Object) return (Object)a == (Object)b;
			return Equals(a, b);
		}

		public static void WriteValue(NetworkWriter writer, Type type, object value)
		{
			if (type.IsEnum)
			{
				writer.WritePackedUInt64(Convert.ToUInt64(Convert.ToInt64(value)));
				return;
			}
			if (type == typeof(bool)) writer.Write((bool)value);
			else if (type == typeof(byte)) writer.Write((byte)value);
			else if (type == typeof(sbyte)) writer.Write((sbyte)value);
			else if (type == typeof(char)) writer.Write((char)value);
			else if (type == typeof(short)) writer.Write((short)value);
			else if (type == typeof(ushort)) writer.Write((ushort)value);
			else if (type == typeof(int)) writer.WritePackedUInt32((uint)(int)value);
			else if (type == typeof(uint)) writer.WritePackedUInt32((uint)value);
			else if (type == typeof(long)) writer.WritePackedUInt64((ulong)(long)value);
			else if (type == typeof(ulong)) writer.WritePackedUInt64((ulong)value);
			else if (type == typeof(float)) writer.Write((float)value);
			else if (type == typeof(double)) writer.Write((double)value);
			else if (type == typeof(decimal)) writer.Write((decimal)value);
			else if (type == typeof(string)) writer.Write((string)value);
			else if (type == typeof(Vector2)) writer.Write((Vector2)value);
			else if (type == typeof(Vector3)) writer.Write((Vector3)value);
			else if (type == typeof(Vector4)) writer.Write((Vector4)value);
			else if (type == typeof(Quaternion)) writer.Write((Quaternion)value);
			else if (type == typeof(Color)) writer.Write((Color)value);
			else if (type == typeof(Color32)) writer.Write((Color32)value);
			else if (type == typeof(Rect)) writer.Write((Rect)value);
			else if (type == typeof(NetworkInstanceId)) writer.Write((NetworkInstanceId)value);
			else if (type == typeof(NetworkHash128)) writer.Write((NetworkHash128)value);
			else if (type == typeof(GameObject)) writer.Write((GameObject)value);
			else if (type == typeof(NetworkIdentity)) writer.Write((NetworkIdentity)value);
			else if (type == typeof(Transform)) writer.Write((Transform)value);
			else throw new NotSupportedException("SyncVar of type " + type + " is not supported by the stand-in");
		}

		public static object ReadValue(NetworkReader reader, Type type)
		{
			if (type.IsEnum) return Enum.ToObject(type, (long)reader.ReadPackedUInt64());
			if (type == typeof(bool)) return reader.ReadBoolean();
			if (type == typeof(byte)) return reader.ReadByte();
			if (type == typeof(sbyte)) return reader.ReadSByte();
			if (type == typeof(char)) return reader.ReadChar();
			if (type == typeof(short)) return reader.ReadInt16();
			if (type == typeof(ushort)) return reader.ReadUInt16();
			if (type == typeof(int)) return (int)reader.ReadPackedUInt32();
			if (type == typeof(uint)) return reader.ReadPackedUInt32();
			if (type == typeof(long)) return (long)reader.ReadPackedUInt64();
			if (type == typeof(ulong)) return reader.ReadPackedUInt64();
			if (type == typeof(float)) return reader.ReadSingle();
			if (type == typeof(double)) return reader.ReadDouble();
			if (type == typeof(decimal)) return reader.ReadDecimal();
			if (type == typeof(string)) return reader.ReadString();
			if (type == typeof(Vector2)) return reader.ReadVector2();
			if (type == typeof(Vector3)) return reader.ReadVector3();
			if (type == typeof(Vector4)) return reader.ReadVector4();
			if (type == typeof(Quaternion)) return reader.ReadQuaternion();
			if (type == typeof(Color)) return reader.ReadColor();
			if (type == typeof(Color32)) return reader.ReadColor32();
			if (type == typeof(Rect)) return reader.ReadRect();
			if (type == typeof(NetworkInstanceId)) return reader.ReadNetworkId();
			if (type == typeof(NetworkHash128)) return reader.ReadNetworkHash128();
			if (type == typeof(GameObject)) return reader.ReadGameObject();
			if (type == typeof(NetworkIdentity)) return reader.ReadNetworkIdentity();
			if (type == typeof(Transform)) return reader.ReadTransform();
			throw new NotSupportedException("SyncVar of type " + type + " is not supported by the stand-in");
		}
	}
}
