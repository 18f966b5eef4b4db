// Stand-in for Steamworks.NET SteamMatchmaking (lobbies between game processes on this machine: a file a lobby in the temp folder, change notices over loopback UDP).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace Steamworks
{
	/// <summary>
	/// Lobbies as Steam has them, for processes on this machine. A lobby is the file
	/// &lt;temp&gt;/steam-standin-&lt;base port&gt;/lobbies/&lt;lobby id&gt;.txt (owner, type, member limit, joinable, members,
	/// lobby data, member data), changed under a lock file. After a change the changer tells the other members over the
	/// loopback socket; they read the file again and get LobbyDataUpdate_t / LobbyChatUpdate_t as Steam sends them.
	/// Members whose process is gone are dropped (ownership passes to the next member), lobbies without members are
	/// deleted. CreateLobby answers LobbyCreated_t (and LobbyEnter_t), JoinLobby LobbyEnter_t, RequestLobbyList
	/// LobbyMatchList_t: public, joinable lobbies that pass the filters set before the call.
	/// </summary>
	public static class SteamMatchmaking
	{
		private class Lobby
		{
			public ulong id;
			public ulong owner;
			public ELobbyType type;
			public int maxMembers;
			public bool joinable = true;
			public long created;
			public List<ulong> members = new List<ulong>();
			public Dictionary<ulong, int> memberPids = new Dictionary<ulong, int>();
			public SortedDictionary<string, string> data = new SortedDictionary<string, string>(StringComparer.Ordinal);
			public Dictionary<ulong, SortedDictionary<string, string>> memberData = new Dictionary<ulong, SortedDictionary<string, string>>();
			public uint gameServerIp;
			public ushort gameServerPort;
			public ulong gameServer;

			public Lobby Clone()
			{
				Lobby c = (Lobby)MemberwiseClone();
				c.members = new List<ulong>(members);
				c.memberPids = new Dictionary<ulong, int>(memberPids);
				c.data = new SortedDictionary<string, string>(data, StringComparer.Ordinal);
				c.memberData = new Dictionary<ulong, SortedDictionary<string, string>>();
				foreach (KeyValuePair<ulong, SortedDictionary<string, string>> kv in memberData)
				{
					c.memberData[kv.Key] = new SortedDictionary<string, string>(kv.Value, StringComparer.Ordinal);
				}
				return c;
			}
		}

		private struct Filter
		{
			public int kind; // 0 string, 1 number, 2 near, 3 slots
			public string key;
			public string text;
			public int number;
			public ELobbyComparison comparison;
		}

		private struct ChatEntry
		{
			public ulong sender;
			public byte[] data;
			public EChatEntryType type;
		}

		private const int POLL_INTERVAL_CALLS = 30;

		private static readonly Dictionary<ulong, Lobby> _joined = new Dictionary<ulong, Lobby>();
		private static readonly List<ulong> _lastList = new List<ulong>();
		private static readonly List<Filter> _filters = new List<Filter>();
		private static int _resultCount = 50;
		private static readonly Dictionary<ulong, List<ChatEntry>> _chat = new Dictionary<ulong, List<ChatEntry>>();
		private static int _pollCountdown;

		internal static void ResetState()
		{
			_joined.Clear();
			_lastList.Clear();
			_filters.Clear();
			_chat.Clear();
			_invitedTo.Clear();
			_resultCount = 50;
			_pollCountdown = 0;
		}

		/// <summary>At SteamAPI.Init: a lobby named by "+connect_lobby &lt;id&gt;" on the command line (how Steam starts a game for an accepted invite) counts as an invite.</summary>
		internal static void NoteCommandLineInvite()
		{
			string[] args = Environment.GetCommandLineArgs();
			for (int i = 0; i + 1 < args.Length; i++)
			{
				ulong id;
				if (args[i] == "+connect_lobby" && ulong.TryParse(args[i + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out id)) _invitedTo.Add(id);
			}
		}

		private static string _Folder { get { return Path.Combine(SteamLoopback.registryFolder, "lobbies"); } }

		private static string _File(ulong id) { return Path.Combine(_Folder, id.ToString(CultureInfo.InvariantCulture) + ".txt"); }

		private static ulong _Me { get { return SteamClientState.localUser.m_SteamID; } }

		// ---------- files ----------

		private static Lobby _Read(ulong id)
		{
			string file = _File(id);
			if (!File.Exists(file)) return null;
			string[] lines;
			try
			{
				lines = File.ReadAllLines(file, Encoding.UTF8);
			}
			catch (IOException)
			{
				return null;
			}
			Lobby lobby = new Lobby { id = id };
			foreach (string line in lines)
			{
				int eq = line.IndexOf('=');
				if (eq <= 0) continue;
				string key = line.Substring(0, eq);
				string value = SteamClientState.Unescape(line.Substring(eq + 1));
				switch (key)
				{
					case "owner": lobby.owner = ulong.Parse(value, CultureInfo.InvariantCulture); break;
					case "type": lobby.type = (ELobbyType)int.Parse(value, CultureInfo.InvariantCulture); break;
					case "max": lobby.maxMembers = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "joinable": lobby.joinable = value == "1"; break;
					case "created": lobby.created = long.Parse(value, CultureInfo.InvariantCulture); break;
					case "members":
						foreach (string m in value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
						{
							string[] idPid = m.Split('@');
							ulong member = ulong.Parse(idPid[0], CultureInfo.InvariantCulture);
							lobby.members.Add(member);
							if (idPid.Length > 1) lobby.memberPids[member] = int.Parse(idPid[1], CultureInfo.InvariantCulture);
						}
						break;
					case "server":
						string[] s = value.Split(',');
						lobby.gameServerIp = uint.Parse(s[0], CultureInfo.InvariantCulture);
						lobby.gameServerPort = ushort.Parse(s[1], CultureInfo.InvariantCulture);
						lobby.gameServer = ulong.Parse(s[2], CultureInfo.InvariantCulture);
						break;
					default:
						if (key.StartsWith("data.", StringComparison.Ordinal))
						{
							lobby.data[key.Substring(5)] = value;
						}
						else if (key.StartsWith("member.", StringComparison.Ordinal))
						{
							int dot = key.IndexOf('.', 7);
							if (dot < 0) break;
							ulong member = ulong.Parse(key.Substring(7, dot - 7), CultureInfo.InvariantCulture);
							SortedDictionary<string, string> md;
							if (!lobby.memberData.TryGetValue(member, out md))
							{
								md = new SortedDictionary<string, string>(StringComparer.Ordinal);
								lobby.memberData[member] = md;
							}
							md[key.Substring(dot + 1)] = value;
						}
						break;
				}
			}
			return lobby;
		}

		private static void _Write(Lobby lobby)
		{
			if (lobby.members.Count == 0)
			{
				try { File.Delete(_File(lobby.id)); } catch (IOException) { }
				return;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("owner=").Append(lobby.owner.ToString(CultureInfo.InvariantCulture)).Append('\n');
			sb.Append("type=").Append((int)lobby.type).Append('\n');
			sb.Append("max=").Append(lobby.maxMembers).Append('\n');
			sb.Append("joinable=").Append(lobby.joinable ? "1" : "0").Append('\n');
			sb.Append("created=").Append(lobby.created.ToString(CultureInfo.InvariantCulture)).Append('\n');
			sb.Append("members=");
			for (int i = 0; i < lobby.members.Count; i++)
			{
				int pid;
				if (i > 0) sb.Append(',');
				sb.Append(lobby.members[i].ToString(CultureInfo.InvariantCulture));
				if (lobby.memberPids.TryGetValue(lobby.members[i], out pid)) sb.Append('@').Append(pid);
			}
			sb.Append('\n');
			sb.Append("server=").Append(lobby.gameServerIp).Append(',').Append(lobby.gameServerPort).Append(',').Append(lobby.gameServer).Append('\n');
			foreach (KeyValuePair<string, string> kv in lobby.data)
			{
				sb.Append("data.").Append(kv.Key).Append('=').Append(SteamClientState.Escape(kv.Value)).Append('\n');
			}
			foreach (KeyValuePair<ulong, SortedDictionary<string, string>> member in lobby.memberData)
			{
				foreach (KeyValuePair<string, string> kv in member.Value)
				{
					sb.Append("member.").Append(member.Key).Append('.').Append(kv.Key).Append('=').Append(SteamClientState.Escape(kv.Value)).Append('\n');
				}
			}
			SteamClientState.WriteAllTextAtomic(_File(lobby.id), sb.ToString());
		}

		/// <summary>Runs a change of a lobby file under its lock; the change returns false to leave the file alone.</summary>
		private static Lobby _Change(ulong id, Func<Lobby, bool> change, bool create = false)
		{
			Directory.CreateDirectory(_Folder);
			string lockFile = _File(id) + ".lock";
			FileStream lockStream = null;
			for (int attempt = 0; lockStream == null; attempt++)
			{
				try
				{
					lockStream = new FileStream(lockFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
				}
				catch (IOException)
				{
					if (attempt > 400) throw;
					Thread.Sleep(5);
				}
			}
			try
			{
				Lobby lobby = _Read(id);
				bool dropped = false;
				if (lobby == null)
				{
					if (!create) return null;
					lobby = new Lobby { id = id };
				}
				else
				{
					dropped = _DropDeadMembers(lobby);
				}
				if (!change(lobby) && !dropped) return lobby;
				_Write(lobby);
				return lobby;
			}
			finally
			{
				lockStream.Dispose();
				try { File.Delete(lockFile); } catch (IOException) { }
			}
		}

		private static bool _DropDeadMembers(Lobby lobby)
		{
			bool changed = false;
			foreach (ulong member in lobby.members.ToArray())
			{
				// a member is the user's session of one process: gone when that process is gone (or the user runs elsewhere now)
				int pid;
				bool alive;
				if (lobby.memberPids.TryGetValue(member, out pid))
				{
					alive = member == _Me && SteamClientState.initialized ? pid == Environment.ProcessId && _joined.ContainsKey(lobby.id) || pid != Environment.ProcessId && SteamLoopback.ProcessAlive(pid) : SteamLoopback.ProcessAlive(pid);
				}
				else
				{
					alive = SteamLoopback.LookupPort(new CSteamID(member)) != 0;
				}
				if (!alive)
				{
					SteamLoopback.ForgetPort(new CSteamID(member));
					lobby.members.Remove(member);
					lobby.memberPids.Remove(member);
					lobby.memberData.Remove(member);
					changed = true;
				}
			}
			if (changed && lobby.members.Count > 0 && !lobby.members.Contains(lobby.owner))
			{
				lobby.owner = lobby.members[0];
			}
			return changed;
		}

		private static void _Notify(Lobby lobby)
		{
			byte[] payload = BitConverter.GetBytes(lobby.id);
			foreach (ulong member in lobby.members)
			{
				if (member == _Me) continue;
				SteamLoopback.Send(new CSteamID(member), SteamLoopback.KIND_LOBBY_CHANGED, 0, payload, 0, payload.Length);
			}
		}

		private static CSteamID _NewLobbyId()
		{
			byte[] random = new byte[4];
			System.Security.Cryptography.RandomNumberGenerator.Fill(random);
			uint account = BitConverter.ToUInt32(random, 0) | 1u;
			return new CSteamID(new AccountID_t(account), (uint)EChatSteamIDInstanceFlags.k_EChatInstanceFlagLobby, EUniverse.k_EUniversePublic, EAccountType.k_EAccountTypeChat);
		}

		// ---------- diffing what the local user knows against the file ----------

		private static void _Refresh(ulong id)
		{
			Lobby before;
			if (!_joined.TryGetValue(id, out before)) return;
			Lobby now = _Read(id);
			if (now != null && _DropDeadMembers(now))
			{
				now = _Change(id, l => true) ?? now;
				if (now != null) _Notify(now);
			}
			if (now == null || !now.members.Contains(_Me))
			{
				// the lobby is gone or we were dropped
				_joined.Remove(id);
				return;
			}
			_joined[id] = now.Clone();

			foreach (ulong member in now.members)
			{
				if (!before.members.Contains(member))
				{
					_PostChatUpdate(id, member, member, EChatMemberStateChange.k_EChatMemberStateChangeEntered);
				}
			}
			foreach (ulong member in before.members)
			{
				if (!now.members.Contains(member))
				{
					_PostChatUpdate(id, member, member, EChatMemberStateChange.k_EChatMemberStateChangeLeft);
				}
			}
			bool lobbyChanged = before.owner != now.owner || before.type != now.type || before.maxMembers != now.maxMembers
				|| before.joinable != now.joinable || !_SameData(before.data, now.data) || before.gameServer != now.gameServer;
			if (lobbyChanged)
			{
				CallbackDispatcher.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = id, m_ulSteamIDMember = id, m_bSuccess = 1 });
			}
			foreach (ulong member in now.members)
			{
				SortedDictionary<string, string> a, b;
				before.memberData.TryGetValue(member, out a);
				now.memberData.TryGetValue(member, out b);
				if (!_SameData(a, b))
				{
					CallbackDispatcher.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = id, m_ulSteamIDMember = member, m_bSuccess = 1 });
				}
			}
			if (now.gameServer != before.gameServer && now.gameServer != 0)
			{
				CallbackDispatcher.Post(new LobbyGameCreated_t { m_ulSteamIDLobby = id, m_ulSteamIDGameServer = now.gameServer, m_unIP = now.gameServerIp, m_usPort = now.gameServerPort });
			}
		}

		private static bool _SameData(SortedDictionary<string, string> a, SortedDictionary<string, string> b)
		{
			int ca = a == null ? 0 : a.Count, cb = b == null ? 0 : b.Count;
			if (ca != cb) return false;
			if (ca == 0) return true;
			foreach (KeyValuePair<string, string> kv in a)
			{
				string other;
				if (!b.TryGetValue(kv.Key, out other) || other != kv.Value) return false;
			}
			return true;
		}

		private static void _PostChatUpdate(ulong lobby, ulong changed, ulong makingChange, EChatMemberStateChange change)
		{
			CallbackDispatcher.Post(new LobbyChatUpdate_t
			{
				m_ulSteamIDLobby = lobby,
				m_ulSteamIDUserChanged = changed,
				m_ulSteamIDMakingChange = makingChange,
				m_rgfChatMemberStateChange = (uint)change
			});
		}

		/// <summary>From SteamAPI.RunCallbacks: now and then looks at the joined lobbies for members who left without a word.</summary>
		internal static void PollLobbies()
		{
			if (_joined.Count == 0) return;
			if (--_pollCountdown > 0) return;
			_pollCountdown = POLL_INTERVAL_CALLS;
			foreach (ulong id in new List<ulong>(_joined.Keys)) _Refresh(id);
		}

		/// <summary>A notice from another process (loopback datagram).</summary>
		internal static void Receive(byte kind, CSteamID sender, byte[] payload)
		{
			if (payload.Length < 8) return;
			ulong lobby = BitConverter.ToUInt64(payload, 0);
			switch (kind)
			{
				case SteamLoopback.KIND_LOBBY_CHANGED:
					_Refresh(lobby);
					break;
				case SteamLoopback.KIND_LOBBY_INVITE:
					_invitedTo.Add(lobby);
					CallbackDispatcher.Post(new LobbyInvite_t { m_ulSteamIDUser = sender.m_SteamID, m_ulSteamIDLobby = lobby, m_ulGameID = SteamClientState.appId });
					break;
				case SteamLoopback.KIND_LOBBY_CHAT:
					if (!_joined.ContainsKey(lobby)) return;
					byte[] body = new byte[payload.Length - 8];
					Buffer.BlockCopy(payload, 8, body, 0, body.Length);
					_AddChat(lobby, sender.m_SteamID, body);
					break;
			}
		}

		private static void _AddChat(ulong lobby, ulong sender, byte[] body)
		{
			List<ChatEntry> entries;
			if (!_chat.TryGetValue(lobby, out entries))
			{
				entries = new List<ChatEntry>();
				_chat[lobby] = entries;
			}
			entries.Add(new ChatEntry { sender = sender, data = body, type = EChatEntryType.k_EChatEntryTypeChatMsg });
			CallbackDispatcher.Post(new LobbyChatMsg_t { m_ulSteamIDLobby = lobby, m_ulSteamIDUser = sender, m_eChatEntryType = (byte)EChatEntryType.k_EChatEntryTypeChatMsg, m_iChatID = (uint)(entries.Count - 1) });
		}

		internal static void LeaveAllLobbies()
		{
			foreach (ulong id in new List<ulong>(_joined.Keys))
			{
				LeaveLobby(new CSteamID(id));
			}
		}

		// ---------- creating, joining, leaving ----------

		public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
		{
			if (!SteamClientState.initialized) return SteamAPICall_t.Invalid;
			if (cMaxMembers < 1 || cMaxMembers > 250)
			{
				return CallbackDispatcher.Complete(new LobbyCreated_t { m_eResult = EResult.k_EResultInvalidParam });
			}
			CSteamID id = _NewLobbyId();
			Lobby lobby = _Change(id.m_SteamID, l =>
			{
				l.owner = _Me;
				l.type = eLobbyType;
				l.maxMembers = cMaxMembers;
				l.joinable = true;
				l.created = DateTime.UtcNow.Ticks;
				l.members.Add(_Me);
				l.memberPids[_Me] = Environment.ProcessId;
				return true;
			}, create: true);
			_joined[id.m_SteamID] = lobby.Clone();
			CallbackDispatcher.Post(new LobbyEnter_t { m_ulSteamIDLobby = id.m_SteamID, m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess });
			return CallbackDispatcher.Complete(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = id.m_SteamID });
		}

		public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
		{
			if (!SteamClientState.initialized) return SteamAPICall_t.Invalid;
			EChatRoomEnterResponse response = EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
			Lobby lobby = null;
			if (steamIDLobby.IsLobby())
			{
				lobby = _Change(steamIDLobby.m_SteamID, l =>
				{
					if (l.members.Contains(_Me)) return false;
					if (!l.joinable || l.type == ELobbyType.k_ELobbyTypePrivate && !_invitedTo.Contains(l.id))
					{
						response = EChatRoomEnterResponse.k_EChatRoomEnterResponseNotAllowed;
						return false;
					}
					if (l.members.Count >= l.maxMembers)
					{
						response = EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
						return false;
					}
					l.members.Add(_Me);
					l.memberPids[_Me] = Environment.ProcessId;
					return true;
				});
			}
			if (lobby == null)
			{
				response = EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
			}

			LobbyEnter_t enter = new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_EChatRoomEnterResponse = (uint)response };
			if (response == EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
			{
				_joined[steamIDLobby.m_SteamID] = lobby.Clone();
				_Notify(lobby);
				CallbackDispatcher.Post(enter);
			}
			return CallbackDispatcher.Complete(enter);
		}

		public static void LeaveLobby(CSteamID steamIDLobby)
		{
			if (!_joined.ContainsKey(steamIDLobby.m_SteamID)) return;
			_chat.Remove(steamIDLobby.m_SteamID);
			Lobby lobby = _Change(steamIDLobby.m_SteamID, l =>
			{
				if (!l.members.Remove(_Me)) return false;
				l.memberPids.Remove(_Me);
				l.memberData.Remove(_Me);
				if (l.owner == _Me && l.members.Count > 0) l.owner = l.members[0];
				return true;
			});
			_joined.Remove(steamIDLobby.m_SteamID);
			if (lobby != null && lobby.members.Count > 0) _Notify(lobby);
		}

		private static readonly HashSet<ulong> _invitedTo = new HashSet<ulong>();

		public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee)
		{
			if (!_joined.ContainsKey(steamIDLobby.m_SteamID)) return false;
			byte[] payload = BitConverter.GetBytes(steamIDLobby.m_SteamID);
			return SteamLoopback.Send(steamIDInvitee, SteamLoopback.KIND_LOBBY_INVITE, 0, payload, 0, payload.Length);
		}

		// ---------- lobby list ----------

		public static void AddRequestLobbyListStringFilter(string pchKeyToMatch, string pchValueToMatch, ELobbyComparison eComparisonType)
		{
			_filters.Add(new Filter { kind = 0, key = pchKeyToMatch, text = pchValueToMatch ?? string.Empty, comparison = eComparisonType });
		}

		public static void AddRequestLobbyListNumericalFilter(string pchKeyToMatch, int nValueToMatch, ELobbyComparison eComparisonType)
		{
			_filters.Add(new Filter { kind = 1, key = pchKeyToMatch, number = nValueToMatch, comparison = eComparisonType });
		}

		public static void AddRequestLobbyListNearValueFilter(string pchKeyToMatch, int nValueToBeCloseTo)
		{
			_filters.Add(new Filter { kind = 2, key = pchKeyToMatch, number = nValueToBeCloseTo });
		}

		public static void AddRequestLobbyListFilterSlotsAvailable(int nSlotsAvailable)
		{
			_filters.Add(new Filter { kind = 3, number = nSlotsAvailable });
		}

		public static void AddRequestLobbyListDistanceFilter(ELobbyDistanceFilter eLobbyDistanceFilter)
		{
			// every lobby of this machine is close
		}

		public static void AddRequestLobbyListResultCountFilter(int cMaxResults)
		{
			_resultCount = cMaxResults;
		}

		private static bool _Passes(Lobby lobby, Filter f)
		{
			string value;
			switch (f.kind)
			{
				case 0:
					lobby.data.TryGetValue(f.key, out value);
					value = value ?? string.Empty;
					int cmp = string.CompareOrdinal(value, f.text);
					return _Compare(cmp, f.comparison);
				case 1:
					int number;
					if (!lobby.data.TryGetValue(f.key, out value) || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) return false;
					return _Compare(number.CompareTo(f.number), f.comparison);
				case 3:
					return lobby.maxMembers - lobby.members.Count >= f.number;
				default:
					return true;
			}
		}

		// lobby value compared to the filter's value
		private static bool _Compare(int cmp, ELobbyComparison comparison)
		{
			switch (comparison)
			{
				case ELobbyComparison.k_ELobbyComparisonEqualToOrLessThan: return cmp <= 0;
				case ELobbyComparison.k_ELobbyComparisonLessThan: return cmp < 0;
				case ELobbyComparison.k_ELobbyComparisonEqual: return cmp == 0;
				case ELobbyComparison.k_ELobbyComparisonGreaterThan: return cmp > 0;
				case ELobbyComparison.k_ELobbyComparisonEqualToOrGreaterThan: return cmp >= 0;
				case ELobbyComparison.k_ELobbyComparisonNotEqual: return cmp != 0;
			}
			return false;
		}

		public static SteamAPICall_t RequestLobbyList()
		{
			if (!SteamClientState.initialized) return SteamAPICall_t.Invalid;
			List<Lobby> found = new List<Lobby>();
			if (Directory.Exists(_Folder))
			{
				foreach (string file in Directory.GetFiles(_Folder, "*.txt"))
				{
					ulong id;
					if (!ulong.TryParse(Path.GetFileNameWithoutExtension(file), NumberStyles.Integer, CultureInfo.InvariantCulture, out id)) continue;
					Lobby lobby = _Read(id);
					if (lobby == null) continue;
					if (_DropDeadMembers(lobby))
					{
						lobby = _Change(id, l => true);
						if (lobby == null || lobby.members.Count == 0) continue;
						_Notify(lobby);
					}
					if (lobby.type != ELobbyType.k_ELobbyTypePublic || !lobby.joinable) continue;
					bool passes = true;
					foreach (Filter f in _filters) passes &= _Passes(lobby, f);
					if (passes) found.Add(lobby);
				}
			}
			Filter? near = null;
			foreach (Filter f in _filters) if (f.kind == 2) near = f;
			found.Sort((a, b) =>
			{
				if (near.HasValue)
				{
					int da = _Distance(a, near.Value), db = _Distance(b, near.Value);
					if (da != db) return da.CompareTo(db);
				}
				return a.created.CompareTo(b.created);
			});
			_lastList.Clear();
			for (int i = 0; i < found.Count && i < _resultCount; i++) _lastList.Add(found[i].id);
			_filters.Clear();
			_resultCount = 50;
			return CallbackDispatcher.Complete(new LobbyMatchList_t { m_nLobbiesMatching = (uint)_lastList.Count });
		}

		private static int _Distance(Lobby lobby, Filter near)
		{
			string value;
			int number;
			if (!lobby.data.TryGetValue(near.key, out value) || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) return int.MaxValue;
			return Math.Abs(number - near.number);
		}

		public static CSteamID GetLobbyByIndex(int iLobby)
		{
			return iLobby >= 0 && iLobby < _lastList.Count ? new CSteamID(_lastList[iLobby]) : CSteamID.Nil;
		}

		// ---------- lobby state ----------

		private static Lobby _View(CSteamID steamIDLobby)
		{
			Lobby lobby;
			if (_joined.TryGetValue(steamIDLobby.m_SteamID, out lobby)) return lobby;
			return _Read(steamIDLobby.m_SteamID);
		}

		private static bool _ChangeAsMember(CSteamID steamIDLobby, bool ownerOnly, Func<Lobby, bool> change)
		{
			if (!_joined.ContainsKey(steamIDLobby.m_SteamID)) return false;
			bool allowed = true;
			Lobby lobby = _Change(steamIDLobby.m_SteamID, l =>
			{
				if (!l.members.Contains(_Me) || (ownerOnly && l.owner != _Me))
				{
					allowed = false;
					return false;
				}
				return change(l);
			});
			if (lobby == null || !allowed) return false;
			Lobby before = _joined[steamIDLobby.m_SteamID];
			_joined[steamIDLobby.m_SteamID] = lobby.Clone();
			_Notify(lobby);
			// the changer gets its own LobbyDataUpdate_t, as in Steam
			if (!_SameData(before.data, lobby.data) || before.owner != lobby.owner || before.joinable != lobby.joinable || before.type != lobby.type || before.maxMembers != lobby.maxMembers)
			{
				CallbackDispatcher.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = lobby.id, m_ulSteamIDMember = lobby.id, m_bSuccess = 1 });
			}
			SortedDictionary<string, string> a, b;
			before.memberData.TryGetValue(_Me, out a);
			lobby.memberData.TryGetValue(_Me, out b);
			if (!_SameData(a, b))
			{
				CallbackDispatcher.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = lobby.id, m_ulSteamIDMember = _Me, m_bSuccess = 1 });
			}
			return true;
		}

		public static int GetNumLobbyMembers(CSteamID steamIDLobby)
		{
			Lobby lobby;
			return _joined.TryGetValue(steamIDLobby.m_SteamID, out lobby) ? lobby.members.Count : 0;
		}

		public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
		{
			Lobby lobby;
			if (!_joined.TryGetValue(steamIDLobby.m_SteamID, out lobby) || iMember < 0 || iMember >= lobby.members.Count) return CSteamID.Nil;
			return new CSteamID(lobby.members[iMember]);
		}

		public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
		{
			Lobby lobby = _View(steamIDLobby);
			return lobby == null ? CSteamID.Nil : new CSteamID(lobby.owner);
		}

		public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
		{
			Lobby lobby = _View(steamIDLobby);
			string value;
			return lobby != null && pchKey != null && lobby.data.TryGetValue(pchKey, out value) ? value : string.Empty;
		}

		public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
		{
			if (string.IsNullOrEmpty(pchKey)) return false;
			return _ChangeAsMember(steamIDLobby, true, l =>
			{
				string old;
				if (l.data.TryGetValue(pchKey, out old) && old == (pchValue ?? string.Empty)) return false;
				l.data[pchKey] = pchValue ?? string.Empty;
				return true;
			}) || _OwnsUnchanged(steamIDLobby);
		}

		private static bool _OwnsUnchanged(CSteamID steamIDLobby)
		{
			Lobby lobby;
			return _joined.TryGetValue(steamIDLobby.m_SteamID, out lobby) && lobby.owner == _Me;
		}

		public static bool SetLobbyJoinable(CSteamID steamIDLobby, bool bLobbyJoinable)
		{
			return _ChangeAsMember(steamIDLobby, true, l =>
			{
				l.joinable = bLobbyJoinable;
				return true;
			});
		}

		// ---------- chat ----------
	}
}
