// Stand-in for the code UNET's weaver writes for [Command] and [ClientRpc] methods: the call becomes a message (Harmony patches the methods at boot).
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;

namespace UnityEngine.Networking
{
	/// <summary>
	/// UNET rewrites every call of a [Command] or [ClientRpc] method at build time. The stand-in does the same at boot:
	/// each such method of the game's NetworkBehaviours gets a Harmony prefix that acts as UNET's generated code:
	/// - [Command] called on a client: sent to the server (MsgType.Command: method id, netId, arguments), if the object
	///   is the client's player or the client has authority over it; the server checks the sender owns the object and
	///   runs the body there. Called where the object is on the server (the host) the body runs at once.
	/// - [ClientRpc] called on the server: sent to every ready client (MsgType.Rpc), the host's own client too, and the
	///   body runs on each when the message arrives. Called on a client it is an error and does nothing, as in UNET.
	/// Arguments are written with NetworkWriter: the types UNET allows (primitives, string, vectors, quaternion, colour,
	/// rect, NetworkInstanceId, NetworkHash128, GameObject/NetworkIdentity/Transform by netId, enums) and structs of
	/// those, field by field. The method id is a hash of the declaring type and method name, the same in every game
	/// process that runs this build.
	/// </summary>
	internal static class NetworkRemoteCalls
	{
		private enum Kind { Command, ClientRpc }

		private sealed class RemoteCall
		{
			public Kind kind;
			public int hash;
			public MethodInfo method;
			public ParameterInfo[] parameters;
			public int channel;
		}

		private static readonly Dictionary<MethodBase, RemoteCall> s_ByMethod = new Dictionary<MethodBase, RemoteCall>();
		private static readonly Dictionary<int, RemoteCall> s_ByHash = new Dictionary<int, RemoteCall>();
		private static readonly HashSet<Assembly> s_Patched = new HashSet<Assembly>();
		private static Harmony s_Harmony;

		// The next call of this method runs its body (a received call being carried out).
		[ThreadStatic] private static MethodBase s_Direct;

		/// <summary>Patches the [Command]/[ClientRpc] methods of an assembly's NetworkBehaviours (once a process).</summary>
		internal static void Install(Assembly gameAssembly)
		{
			if (gameAssembly == null || s_Patched.Contains(gameAssembly)) return;
			s_Patched.Add(gameAssembly);

			Type[] types;
			try { types = gameAssembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types; }

			MethodInfo prefix = typeof(NetworkRemoteCalls).GetMethod("_Prefix", BindingFlags.Static | BindingFlags.NonPublic);
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type type in types)
			{
				if (type == null || !typeof(NetworkBehaviour).IsAssignableFrom(type) || type.ContainsGenericParameters) continue;
				foreach (MethodInfo method in type.GetMethods(flags))
				{
					CommandAttribute command = method.GetCustomAttribute<CommandAttribute>();
					ClientRpcAttribute rpc = method.GetCustomAttribute<ClientRpcAttribute>();
					if (command == null && rpc == null) continue;
					if (method.ReturnType != typeof(void))
					{
						Debug.LogError("[" + (command != null ? "Command" : "ClientRpc") + "] " + type.Name + "." + method.Name + " must return void");
						continue;
					}

					RemoteCall call = new RemoteCall();
					call.kind = command != null ? Kind.Command : Kind.ClientRpc;
					call.method = method;
					call.parameters = method.GetParameters();
					call.channel = command != null ? command.channel : rpc.channel;
					call.hash = SyncVarInfo.StableHash(type.FullName + "." + method.Name + "/" + call.parameters.Length);
					if (s_ByHash.ContainsKey(call.hash))
					{
						Debug.LogError("Remote call id of " + type.Name + "." + method.Name + " is not unique");
						continue;
					}

					if (s_Harmony == null) s_Harmony = new Harmony("UnityEngine.Networking.RemoteCalls");
					s_Harmony.Patch(method, prefix: new HarmonyMethod(prefix));
					s_ByMethod[method] = call;
					s_ByHash[call.hash] = call;
				}
			}
		}

		// Harmony prefix of every [Command]/[ClientRpc] method: true runs the body, false skips it.
		private static bool _Prefix(NetworkBehaviour __instance, MethodBase __originalMethod, object[] __args)
		{
			if (s_Direct != null && s_Direct == __originalMethod)
			{
				s_Direct = null;
				return true;
			}

			RemoteCall call;
			if (!s_ByMethod.TryGetValue(__originalMethod, out call)) return true;
			string name = __originalMethod.Name;

			if (call.kind == Kind.Command)
			{
				if (!NetworkClient.active)
				{
					if (LogFilter.logError) Debug.LogError("Command function " + name + " called on server.");
					return false;
				}
				if (__instance.isServer)
				{
					return true; // the host: the object is here
				}
				if (!__instance.isLocalPlayer && !__instance.hasAuthority)
				{
					if (LogFilter.logWarn) Debug.LogWarning("Trying to send command for object without authority (" + name + ").");
					return false;
				}
				NetworkConnection conn = ClientScene.readyConnection;
				if (conn == null)
				{
					if (LogFilter.logError) Debug.LogError("Send command attempted with no client running (" + name + ").");
					return false;
				}
				conn.SendWriter(_Write(MsgType.Command, call, __instance, __args), call.channel);
				return false;
			}

			if (!NetworkServer.active)
			{
				if (LogFilter.logError) Debug.LogError("RPC Function " + name + " called on client.");
				return false;
			}
			if (!__instance.isServer)
			{
				if (LogFilter.logWarn) Debug.LogWarning("ClientRpc call on un-spawned object (" + name + ").");
				return false;
			}
			NetworkServer.SendWriterToReady(__instance.gameObject, _Write(MsgType.Rpc, call, __instance, __args), call.channel);
			return false;
		}

		private static NetworkWriter _Write(short msgType, RemoteCall call, NetworkBehaviour target, object[] args)
		{
			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(msgType);
			writer.WritePackedUInt32((uint)call.hash);
			writer.Write(target.netId);
			for (int i = 0; i < call.parameters.Length; i++)
			{
				WriteArgument(writer, call.parameters[i].ParameterType, args[i]);
			}
			writer.FinishMessage();
			return writer;
		}

		// Server: a client's [Command].
		internal static void OnCommandMessage(NetworkMessage netMsg)
		{
			int hash = (int)netMsg.reader.ReadPackedUInt32();
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			NetworkIdentity uv;
			if (!NetworkServer.objects.TryGetValue(netId, out uv) || uv == null)
			{
				if (LogFilter.logWarn) Debug.LogWarning("Instance not found when handling Command message [netId=" + netId + "]");
				return;
			}

			// commands may be for the sender's player objects or for objects it has authority over
			bool owner = uv.clientAuthorityOwner == netMsg.conn;
			if (!owner && netMsg.conn != null)
			{
				foreach (PlayerController player in netMsg.conn.playerControllers)
				{
					if (player != null && player.gameObject != null && player.gameObject == uv.gameObject)
					{
						owner = true;
						break;
					}
				}
			}
			if (!owner)
			{
				if (LogFilter.logWarn) Debug.LogWarning("Command for object without authority [netId=" + netId + "]");
				return;
			}
			_Invoke(Kind.Command, hash, uv, netMsg.reader);
		}

		// Client: the server's [ClientRpc].
		internal static void OnRpcMessage(NetworkMessage netMsg)
		{
			int hash = (int)netMsg.reader.ReadPackedUInt32();
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			NetworkIdentity uv;
			if (!ClientScene.objects.TryGetValue(netId, out uv) || uv == null)
			{
				if (LogFilter.logWarn) Debug.LogWarning("Did not find target for RPC message for " + netId);
				return;
			}
			_Invoke(Kind.ClientRpc, hash, uv, netMsg.reader);
		}

		private static void _Invoke(Kind kind, int hash, NetworkIdentity uv, NetworkReader reader)
		{
			RemoteCall call;
			if (!s_ByHash.TryGetValue(hash, out call) || call.kind != kind)
			{
				if (LogFilter.logError) Debug.LogError("Found no " + kind + " " + hash + " for " + uv.gameObject);
				return;
			}

			NetworkBehaviour target = null;
			foreach (NetworkBehaviour comp in uv.Behaviours)
			{
				if (comp != null && call.method.DeclaringType.IsInstanceOfType(comp))
				{
					target = comp;
					break;
				}
			}
			if (target == null)
			{
				if (LogFilter.logError) Debug.LogError("Found no " + call.method.DeclaringType.Name + " for " + call.method.Name + " on " + uv.gameObject);
				return;
			}

			object[] args = new object[call.parameters.Length];
			for (int i = 0; i < args.Length; i++)
			{
				args[i] = ReadArgument(reader, call.parameters[i].ParameterType);
			}

			s_Direct = call.method;
			try
			{
				call.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_Direct = null;
			}
		}

		// ---------- arguments ----------

		internal static void WriteArgument(NetworkWriter writer, Type type, object value)
		{
			if (_IsStruct(type))
			{
				foreach (FieldInfo field in _StructFields(type))
				{
					WriteArgument(writer, field.FieldType, value == null ? null : field.GetValue(value));
				}
				return;
			}
			if (value == null && type.IsValueType) value = Activator.CreateInstance(type);
			SyncVarInfo.WriteValue(writer, type, value);
		}

		internal static object ReadArgument(NetworkReader reader, Type type)
		{
			if (_IsStruct(type))
			{
				object value = Activator.CreateInstance(type);
				foreach (FieldInfo field in _StructFields(type))
				{
					field.SetValue(value, ReadArgument(reader, field.FieldType));
				}
				return value;
			}
			return SyncVarInfo.ReadValue(reader, type);
		}

		// A struct of the game's own (not a Unity value type the writer knows): its public fields in order.
		private static bool _IsStruct(Type type)
		{
			return type.IsValueType && !type.IsPrimitive && !type.IsEnum && type != typeof(decimal) && type.Namespace != "UnityEngine" && type.Namespace != "UnityEngine.Networking";
		}

		private static FieldInfo[] _StructFields(Type type)
		{
			FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
			Array.Sort(fields, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
			return fields;
		}
	}
}
