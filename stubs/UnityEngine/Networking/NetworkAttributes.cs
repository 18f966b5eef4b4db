// Stand-in for the UNET attributes ([SyncVar], [Command], [ClientRpc], [TargetRpc], [SyncEvent], [Server], [Client], …). They mark code; [Command]/[ClientRpc] methods are patched at boot to travel (NetworkRemoteCalls).
using System;

namespace UnityEngine.Networking
{
	[AttributeUsage(AttributeTargets.Class)]
	public class NetworkSettingsAttribute : Attribute
	{
		public int channel = Channels.DefaultReliable;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute
	{
		public string hook;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute
	{
		public int channel = Channels.DefaultReliable;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute
	{
		public int channel = Channels.DefaultReliable;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class TargetRpcAttribute : Attribute
	{
		public int channel = Channels.DefaultReliable;
	}

	[AttributeUsage(AttributeTargets.Event)]
	public class SyncEventAttribute : Attribute
	{
		public int channel = Channels.DefaultReliable;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ServerAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ServerCallbackAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientCallbackAttribute : Attribute
	{
	}
}
