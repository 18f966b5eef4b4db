// Stand-in for the Steam client's network connection: a UDP socket on 127.0.0.1 and a user registry in the temp folder, so game processes on this machine reach each other.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Steamworks
{
	/// <summary>
	/// Every running stand-in Steam client binds one UDP socket on 127.0.0.1 (never any other address), on the first
	/// free port from the base port (environment setting STEAM_STANDIN_PORT, default 27800) upwards, and writes
	/// &lt;temp&gt;/steam-standin-&lt;base port&gt;/users/&lt;steam id&gt;.txt (port, process id, persona name). P2P packets,
	/// lobby notices and lobby invites go to the port written there.
	/// </summary>
	internal static class SteamLoopback
	{
		internal const int DEFAULT_BASE_PORT = 27800;
		private const int PORT_RANGE = 200;
		private const int MAX_DATAGRAM = 65000;
		private static readonly byte[] MAGIC = { (byte)'S', (byte)'S', (byte)'L', (byte)'1' };

		internal const byte KIND_P2P = 1;
		internal const byte KIND_LOBBY_CHANGED = 2;
		internal const byte KIND_LOBBY_INVITE = 3;
		internal const byte KIND_LOBBY_CHAT = 4;

		private static Socket _socket;
		private static int _port;
		private static string _userFile;
		private static readonly byte[] _receiveBuffer = new byte[70000];
		private static readonly Dictionary<ulong, int> _portCache = new Dictionary<ulong, int>();

		internal static int basePort
		{
			get
			{
				string setting = Environment.GetEnvironmentVariable("STEAM_STANDIN_PORT");
				int value;
				if (!string.IsNullOrEmpty(setting) && int.TryParse(setting, out value) && value > 0 && value < 65536 - PORT_RANGE) return value;
				return DEFAULT_BASE_PORT;
			}
		}

		internal static string registryFolder
		{
			get { return Path.Combine(Path.GetTempPath(), "steam-standin-" + basePort); }
		}

		internal static int port { get { return _port; } }

		internal static void Reset()
		{
			Stop();
			_portCache.Clear();
		}

		private static bool s_ExitHooked;

		internal static void Start()
		{
			Stop();
			if (!s_ExitHooked)
			{
				s_ExitHooked = true;
				AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
				{
					try
					{
						SteamMatchmaking.LeaveAllLobbies();
					}
					catch (Exception)
					{
						// leaving is a courtesy; other members drop a gone process anyway
					}
					Stop();
				};
			}
			int first = basePort;
			for (int p = first; p < first + PORT_RANGE; p++)
			{
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				try
				{
					socket.ExclusiveAddressUse = true;
					socket.Bind(new IPEndPoint(IPAddress.Loopback, p));
					socket.Blocking = false;
					socket.ReceiveBufferSize = 4 * 1024 * 1024;
					socket.SendBufferSize = 4 * 1024 * 1024;
					_socket = socket;
					_port = p;
					break;
				}
				catch (SocketException)
				{
					socket.Close();
				}
			}
			if (_socket == null)
			{
				UnityEngine.Debug.LogError("[Steam] no free loopback port from " + first + " to " + (first + PORT_RANGE - 1) + ": P2P and lobbies are off.");
				return;
			}

			Directory.CreateDirectory(Path.Combine(registryFolder, "users"));
			_userFile = Path.Combine(registryFolder, "users", SteamClientState.localUser.m_SteamID + ".txt");
			Dictionary<string, string> values = new Dictionary<string, string>();
			values["port"] = _port.ToString();
			values["pid"] = Environment.ProcessId.ToString();
			values["name"] = SteamClientState.personaName;
			SteamClientState.WriteKeyValues(_userFile, values);
		}

		internal static void Stop()
		{
			if (_socket != null)
			{
				_socket.Close();
				_socket = null;
			}
			if (_userFile != null)
			{
				Dictionary<string, string> values = SteamClientState.ReadKeyValues(_userFile);
				string pid;
				if (values.TryGetValue("pid", out pid) && pid == Environment.ProcessId.ToString() && values.ContainsKey("port") && values["port"] == _port.ToString())
				{
					try { File.Delete(_userFile); } catch (IOException) { }
				}
				_userFile = null;
			}
			_port = 0;
		}

		/// <summary>True if the process with this id still runs.</summary>
		internal static bool ProcessAlive(int pid)
		{
			if (pid == Environment.ProcessId) return true;
			try
			{
				using (Process process = Process.GetProcessById(pid))
				{
					return !process.HasExited;
				}
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		private static Dictionary<string, string> _ReadUser(CSteamID user)
		{
			string file = Path.Combine(registryFolder, "users", user.m_SteamID + ".txt");
			if (!File.Exists(file)) return null;
			Dictionary<string, string> values = SteamClientState.ReadKeyValues(file);
			string pidText;
			int pid;
			if (!values.TryGetValue("pid", out pidText) || !int.TryParse(pidText, out pid) || !ProcessAlive(pid)) return null;
			return values;
		}

		/// <summary>The loopback port of a running user, or 0.</summary>
		internal static int LookupPort(CSteamID user)
		{
			if (SteamClientState.initialized && user == SteamClientState.localUser) return _port;
			int cached;
			if (_portCache.TryGetValue(user.m_SteamID, out cached)) return cached;
			Dictionary<string, string> values = _ReadUser(user);
			int p;
			if (values == null || !values.ContainsKey("port") || !int.TryParse(values["port"], out p)) return 0;
			_portCache[user.m_SteamID] = p;
			return p;
		}

		internal static void ForgetPort(CSteamID user)
		{
			_portCache.Remove(user.m_SteamID);
		}

		internal static string LookupPersonaName(CSteamID user)
		{
			Dictionary<string, string> values = _ReadUser(user);
			string name;
			return values != null && values.TryGetValue("name", out name) ? name : null;
		}

		/// <summary>Sends one datagram to a user's process; false if the user does not run or the payload is too big.</summary>
		internal static bool Send(CSteamID to, byte kind, int channel, byte[] payload, int offset, int count)
		{
			if (_socket == null || count > MAX_DATAGRAM) return false;
			int targetPort = LookupPort(to);
			if (targetPort == 0) return false;
			byte[] datagram = new byte[4 + 1 + 8 + 4 + count];
			Buffer.BlockCopy(MAGIC, 0, datagram, 0, 4);
			datagram[4] = kind;
			BitConverter.TryWriteBytes(new Span<byte>(datagram, 5, 8), SteamClientState.localUser.m_SteamID);
			BitConverter.TryWriteBytes(new Span<byte>(datagram, 13, 4), channel);
			if (count > 0) Buffer.BlockCopy(payload, offset, datagram, 17, count);
			try
			{
				_socket.SendTo(datagram, new IPEndPoint(IPAddress.Loopback, targetPort));
				return true;
			}
			catch (SocketException)
			{
				ForgetPort(to);
				return false;
			}
		}

		/// <summary>Reads every datagram waiting on the socket and hands it on (P2P packets, lobby notices).</summary>
		internal static void Poll()
		{
			if (_socket == null) return;
			while (true)
			{
				int received;
				try
				{
					if (_socket.Available <= 0) return;
					EndPoint from = new IPEndPoint(IPAddress.Loopback, 0);
					received = _socket.ReceiveFrom(_receiveBuffer, ref from);
					IPEndPoint fromIp = from as IPEndPoint;
					if (fromIp == null || !IPAddress.IsLoopback(fromIp.Address)) continue;
				}
				catch (SocketException e)
				{
					if (e.SocketErrorCode == SocketError.WouldBlock) return;
					continue; // e.g. a port-unreachable report from an earlier send
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				if (received < 17 || _receiveBuffer[0] != MAGIC[0] || _receiveBuffer[1] != MAGIC[1] || _receiveBuffer[2] != MAGIC[2] || _receiveBuffer[3] != MAGIC[3]) continue;
				byte kind = _receiveBuffer[4];
				CSteamID sender = new CSteamID(BitConverter.ToUInt64(_receiveBuffer, 5));
				int channel = BitConverter.ToInt32(_receiveBuffer, 13);
				byte[] payload = new byte[received - 17];
				Buffer.BlockCopy(_receiveBuffer, 17, payload, 0, payload.Length);
				switch (kind)
				{
					case KIND_P2P:
						SteamNetworking.Receive(sender, channel, payload);
						break;
					case KIND_LOBBY_CHANGED:
					case KIND_LOBBY_INVITE:
					case KIND_LOBBY_CHAT:
						SteamMatchmaking.Receive(kind, sender, payload);
						break;
				}
			}
		}
	}
}
