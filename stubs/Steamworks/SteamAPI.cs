// Stand-in for Steamworks.NET SteamAPI (Init, RunCallbacks, Shutdown) and the stand-in's local Steam client state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Steamworks
{
	/// <summary>
	/// Plain stand-in of the Steam client. SteamAPI.Init() always succeeds with one local user, who is logged on.
	/// The user is kept per data folder (Application.persistentDataPath/steam/user.txt); on first start its id is made
	/// from the data folder's path, so two processes with two data folders are two users. The environment settings
	/// STEAM_STANDIN_USER (an account number or a full 64-bit Steam id) and STEAM_STANDIN_NAME (persona name) override it.
	/// </summary>
	public static class SteamAPI
	{
		public static bool Init()
		{
			return SteamClientState.Init();
		}

		public static void Shutdown()
		{
			SteamClientState.Shutdown();
		}

		/// <summary>Hands out queued callbacks and finished call results; also polls the loopback network.</summary>
		public static void RunCallbacks()
		{
			if (!SteamClientState.initialized) return;
			SteamLoopback.Poll();
			SteamMatchmaking.PollLobbies();
			SteamNetworking.CheckSessions();
			CallbackDispatcher.Run();
		}
	}

	/// <summary>State of the stand-in's Steam client: the local user, the data folder, the app id.</summary>
	internal static class SteamClientState
	{
		internal const uint DEFAULT_APP_ID = 437920;

		internal static bool initialized;
		internal static CSteamID localUser;
		internal static string personaName;
		internal static string steamFolder;
		internal static uint appId = DEFAULT_APP_ID;

		/// <summary>Called on every Boot of the player: drops all Steam state of the previous run.</summary>
		internal static void Reset()
		{
			if (initialized) Shutdown();
			CallbackDispatcher.Reset();
			SteamUserStats.ResetState();
			SteamFriends.ResetState();
			SteamUtils.ResetState();
			SteamApps.ResetState();
			SteamMatchmaking.ResetState();
			SteamNetworking.ResetState();
			SteamLoopback.Reset();
			initialized = false;
			localUser = CSteamID.Nil;
			personaName = null;
			steamFolder = null;
		}

		internal static bool Init()
		{
			if (initialized) return true;

			string dataPath = UnityEngine.Application.persistentDataPath;
			if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
			steamFolder = Path.Combine(dataPath, "steam");
			Directory.CreateDirectory(steamFolder);

			string appIdSetting = Environment.GetEnvironmentVariable("STEAM_STANDIN_APPID");
			uint parsedAppId;
			appId = !string.IsNullOrEmpty(appIdSetting) && uint.TryParse(appIdSetting, out parsedAppId) ? parsedAppId : DEFAULT_APP_ID;

			_LoadUser(dataPath);
			initialized = true;

			SteamLoopback.Start();
			SteamMatchmaking.NoteCommandLineInvite();
			SteamUserStats.LoadStats();
			CallbackDispatcher.Post(new SteamServersConnected_t());
			UnityEngine.Debug.Log("[Steam] SteamAPI.Init: logged on as " + personaName + " (" + localUser + ")");
			return true;
		}

		internal static void Shutdown()
		{
			if (!initialized) return;
			SteamMatchmaking.LeaveAllLobbies();
			SteamLoopback.Stop();
			initialized = false;
		}

		internal static string PathInSteamFolder(string name)
		{
			return Path.Combine(steamFolder ?? Path.Combine(UnityEngine.Application.persistentDataPath ?? ".", "steam"), name);
		}

		internal static CSteamID MakeUserId(uint accountId)
		{
			return new CSteamID(new AccountID_t(accountId), 1, EUniverse.k_EUniversePublic, EAccountType.k_EAccountTypeIndividual);
		}

		private static void _LoadUser(string dataPath)
		{
			string file = PathInSteamFolder("user.txt");
			Dictionary<string, string> values = ReadKeyValues(file);

			string idText;
			ulong id = 0;
			if (values.TryGetValue("steamid", out idText)) ulong.TryParse(idText, out id);
			string name;
			values.TryGetValue("name", out name);

			if (id == 0 || !new CSteamID(id).IsValid())
			{
				// First run in this data folder: derive a stable account number from the folder's full path.
				uint hash = 2166136261;
				foreach (char c in Path.GetFullPath(dataPath).TrimEnd('/', '\\'))
				{
					hash = (hash ^ c) * 16777619;
				}
				uint accountId = (hash & 0x7FFFFFFF) | 1u;
				id = MakeUserId(accountId).m_SteamID;
			}
			if (string.IsNullOrEmpty(name))
			{
				name = "Player " + (new CSteamID(id).GetAccountID().m_AccountID % 10000).ToString("0000");
			}

			string envUser = Environment.GetEnvironmentVariable("STEAM_STANDIN_USER");
			ulong envId;
			if (!string.IsNullOrEmpty(envUser) && ulong.TryParse(envUser, out envId) && envId != 0)
			{
				id = envId <= uint.MaxValue ? MakeUserId((uint)envId).m_SteamID : envId;
			}
			string envName = Environment.GetEnvironmentVariable("STEAM_STANDIN_NAME");
			if (!string.IsNullOrEmpty(envName)) name = envName;

			localUser = new CSteamID(id);
			personaName = name;

			values["steamid"] = id.ToString();
			values["name"] = name;
			WriteKeyValues(file, values);
		}

		internal static Dictionary<string, string> ReadKeyValues(string file)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (!File.Exists(file)) return values;
			try
			{
				foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
				{
					int eq = line.IndexOf('=');
					if (eq <= 0) continue;
					values[line.Substring(0, eq).Trim()] = Unescape(line.Substring(eq + 1));
				}
			}
			catch (IOException e)
			{
				UnityEngine.Debug.LogWarning("[Steam] could not read " + file + ": " + e.Message);
			}
			return values;
		}

		internal static void WriteKeyValues(string file, IDictionary<string, string> values)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in values)
			{
				sb.Append(kv.Key).Append('=').Append(Escape(kv.Value)).Append('\n');
			}
			WriteAllTextAtomic(file, sb.ToString());
		}

		internal static void WriteAllTextAtomic(string file, string text)
		{
			string dir = Path.GetDirectoryName(file);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			string tmp = file + "." + Environment.ProcessId + ".tmp";
			File.WriteAllText(tmp, text, new UTF8Encoding(false));
			File.Move(tmp, file, true);
		}

		internal static string Escape(string value)
		{
			if (value == null) return string.Empty;
			return value.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		internal static string Unescape(string value)
		{
			StringBuilder sb = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (c == '\\' && i + 1 < value.Length)
				{
					char n = value[++i];
					sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}

	/// <summary>Resets the Steam stand-in on every Boot of the Unity stand-in's player.</summary>
	internal static class SteamworksPlayerHook
	{
		internal static void Install()
		{
			SteamClientState.Reset();
			SteamManager.ResetStatic();
		}
	}
}
