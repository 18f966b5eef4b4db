// Stand-in for Steamworks.NET SteamUserStats (achievements, stats, leaderboards), kept as files in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Steamworks
{
	/// <summary>
	/// Achievements and stats live in Application.persistentDataPath/steam/stats.txt (written by StoreStats, as Steam
	/// stores them); leaderboards in …/steam/leaderboards/&lt;name&gt;.txt, one entry a user. A second run sees them.
	/// Asynchronous calls return a SteamAPICall_t whose result reaches its CallResult on the next SteamAPI.RunCallbacks().
	/// </summary>
	public static class SteamUserStats
	{
		private class Board
		{
			public string name;
			public ELeaderboardSortMethod sort;
			public ELeaderboardDisplayType display;
			public List<BoardEntry> entries = new List<BoardEntry>();
		}

		private class BoardEntry
		{
			public ulong steamId;
			public int score;
			public long time;
			public string name;
			public int[] details = new int[0];
		}

		private static readonly Dictionary<string, long> _achievements = new Dictionary<string, long>();
		private static readonly HashSet<string> _unstoredAchievements = new HashSet<string>();
		private static readonly Dictionary<string, int> _intStats = new Dictionary<string, int>();
		private static readonly Dictionary<string, float> _floatStats = new Dictionary<string, float>();
		private static readonly List<string> _boardNames = new List<string>();
		private static readonly Dictionary<ulong, List<LeaderboardEntry_t>> _downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
		private static readonly Dictionary<ulong, List<int[]>> _downloadDetails = new Dictionary<ulong, List<int[]>>();
		private static ulong _nextDownload = 1;
		private static bool _statsReceived;

		internal static void ResetState()
		{
			_achievements.Clear();
			_unstoredAchievements.Clear();
			_intStats.Clear();
			_floatStats.Clear();
			_boardNames.Clear();
			_downloads.Clear();
			_downloadDetails.Clear();
			_nextDownload = 1;
			_statsReceived = false;
		}

		#region stats and achievements

		internal static void LoadStats()
		{
			_achievements.Clear();
			_intStats.Clear();
			_floatStats.Clear();
			Dictionary<string, string> values = SteamClientState.ReadKeyValues(SteamClientState.PathInSteamFolder("stats.txt"));
			foreach (KeyValuePair<string, string> kv in values)
			{
				if (kv.Key.StartsWith("achievement.", StringComparison.Ordinal))
				{
					long time;
					long.TryParse(kv.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out time);
					_achievements[kv.Key.Substring("achievement.".Length)] = time;
				}
				else if (kv.Key.StartsWith("int.", StringComparison.Ordinal))
				{
					int value;
					if (int.TryParse(kv.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) _intStats[kv.Key.Substring(4)] = value;
				}
				else if (kv.Key.StartsWith("float.", StringComparison.Ordinal))
				{
					float value;
					if (float.TryParse(kv.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) _floatStats[kv.Key.Substring(6)] = value;
				}
			}
		}

		/// <summary>Asks for the user's stats: true when logged on; UserStatsReceived_t follows on the next RunCallbacks.</summary>
		public static bool RequestCurrentStats()
		{
			if (!SteamUser.BLoggedOn()) return false;
			_statsReceived = true;
			CallbackDispatcher.Post(new UserStatsReceived_t { m_nGameID = SteamClientState.appId, m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamClientState.localUser });
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			if (!SteamUser.BLoggedOn() || string.IsNullOrEmpty(pchName)) return false;
			if (!_achievements.ContainsKey(pchName))
			{
				_achievements[pchName] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				_unstoredAchievements.Add(pchName);
			}
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = pchName != null && _achievements.ContainsKey(pchName);
			return SteamUser.BLoggedOn() && !string.IsNullOrEmpty(pchName);
		}

		/// <summary>Writes achievements and stats to the data folder; UserStatsStored_t (and UserAchievementStored_t for each newly unlocked achievement) follow.</summary>
		public static bool StoreStats()
		{
			if (!SteamUser.BLoggedOn()) return false;
			SortedDictionary<string, string> values = new SortedDictionary<string, string>(StringComparer.Ordinal);
			foreach (KeyValuePair<string, long> kv in _achievements) values["achievement." + kv.Key] = kv.Value.ToString(CultureInfo.InvariantCulture);
			foreach (KeyValuePair<string, int> kv in _intStats) values["int." + kv.Key] = kv.Value.ToString(CultureInfo.InvariantCulture);
			foreach (KeyValuePair<string, float> kv in _floatStats) values["float." + kv.Key] = kv.Value.ToString("R", CultureInfo.InvariantCulture);
			SteamClientState.WriteKeyValues(SteamClientState.PathInSteamFolder("stats.txt"), values);

			foreach (string name in _unstoredAchievements)
			{
				UnityEngine.Debug.Log("[Steam] achievement unlocked: " + name);
				CallbackDispatcher.Post(new UserAchievementStored_t { m_nGameID = SteamClientState.appId, m_rgchAchievementName = name });
			}
			_unstoredAchievements.Clear();
			CallbackDispatcher.Post(new UserStatsStored_t { m_nGameID = SteamClientState.appId, m_eResult = EResult.k_EResultOK });
			return true;
		}

		#endregion

		#region leaderboards

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			// The app's boards are set up on Steam's side, so every board the game names exists (empty until scores arrive).
			return FindOrCreateLeaderboard(pchLeaderboardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
		}

		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
		{
			if (!SteamUser.BLoggedOn()) return SteamAPICall_t.Invalid;
			if (string.IsNullOrEmpty(pchLeaderboardName))
			{
				return CallbackDispatcher.Complete(new LeaderboardFindResult_t { m_bLeaderboardFound = 0 });
			}
			if (!File.Exists(_BoardFile(pchLeaderboardName)))
			{
				Board board = new Board { name = pchLeaderboardName, sort = eLeaderboardSortMethod, display = eLeaderboardDisplayType };
				_SaveBoard(board);
			}
			return CallbackDispatcher.Complete(new LeaderboardFindResult_t { m_hSteamLeaderboard = _Handle(pchLeaderboardName), m_bLeaderboardFound = 1 });
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
		{
			string name = _Name(hSteamLeaderboard);
			return name ?? string.Empty;
		}

		/// <summary>Uploads the local user's score: KeepBest keeps the better of old and new (by the board's sort method), ForceUpdate always replaces.</summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			if (!SteamUser.BLoggedOn()) return SteamAPICall_t.Invalid;
			Board board = _LoadBoard(hSteamLeaderboard);
			if (board == null)
			{
				return CallbackDispatcher.Complete(new LeaderboardScoreUploaded_t { m_bSuccess = 0, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore });
			}

			ulong me = SteamClientState.localUser.m_SteamID;
			BoardEntry entry = board.entries.Find(e => e.steamId == me);
			int previousRank = entry == null ? 0 : _Rank(board, entry);

			bool changed;
			if (entry == null)
			{
				entry = new BoardEntry { steamId = me };
				board.entries.Add(entry);
				changed = true;
			}
			else if (eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate)
			{
				changed = entry.score != nScore;
			}
			else
			{
				changed = board.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < entry.score : nScore > entry.score;
			}

			if (changed)
			{
				entry.score = nScore;
				entry.time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				entry.details = new int[Math.Max(0, Math.Min(cScoreDetailsCount, pScoreDetails == null ? 0 : pScoreDetails.Length))];
				if (entry.details.Length > 0) Array.Copy(pScoreDetails, entry.details, entry.details.Length);
			}
			entry.name = SteamClientState.personaName;
			_SaveBoard(board);

			return CallbackDispatcher.Complete(new LeaderboardScoreUploaded_t
			{
				m_bSuccess = 1,
				m_hSteamLeaderboard = hSteamLeaderboard,
				m_nScore = nScore,
				m_bScoreChanged = (byte)(changed ? 1 : 0),
				m_nGlobalRankNew = _Rank(board, entry),
				m_nGlobalRankPrevious = previousRank
			});
		}

		/// <summary>
		/// Global: ranks nRangeStart..nRangeEnd (1-based, inclusive). GlobalAroundUser: offsets around the user's rank
		/// (0,0 = the user alone; nothing if the user has no score). Friends: the user and friends (the stand-in has none).
		/// </summary>
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			if (!SteamUser.BLoggedOn()) return SteamAPICall_t.Invalid;
			Board board = _LoadBoard(hSteamLeaderboard);
			List<BoardEntry> picked = new List<BoardEntry>();
			List<BoardEntry> ranked = board == null ? new List<BoardEntry>() : _Ranked(board);
			ulong me = SteamClientState.localUser.m_SteamID;

			switch (eLeaderboardDataRequest)
			{
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
					{
						int first = Math.Max(1, nRangeStart);
						for (int rank = first; rank <= nRangeEnd && rank <= ranked.Count; rank++) picked.Add(ranked[rank - 1]);
						break;
					}
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
					{
						int mine = ranked.FindIndex(e => e.steamId == me);
						if (mine >= 0)
						{
							int from = Math.Max(0, mine + Math.Min(nRangeStart, nRangeEnd));
							int to = Math.Min(ranked.Count - 1, mine + Math.Max(nRangeStart, nRangeEnd));
							for (int i = from; i <= to; i++) picked.Add(ranked[i]);
						}
						break;
					}
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
					foreach (BoardEntry e in ranked)
					{
						if (e.steamId == me || SteamFriends.HasFriend(new CSteamID(e.steamId), EFriendFlags.k_EFriendFlagImmediate)) picked.Add(e);
					}
					break;
			}
			return _CompleteDownload(hSteamLeaderboard, board, ranked, picked);
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			List<LeaderboardEntry_t> entries;
			if (!_downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out entries) || index < 0 || index >= entries.Count)
			{
				pLeaderboardEntry = default(LeaderboardEntry_t);
				return false;
			}
			pLeaderboardEntry = entries[index];
			int[] details = _downloadDetails[hSteamLeaderboardEntries.m_SteamLeaderboardEntries][index];
			if (pDetails != null)
			{
				int n = Math.Min(details.Length, Math.Min(cDetailsMax, pDetails.Length));
				Array.Copy(details, pDetails, n);
			}
			return true;
		}

		private static SteamAPICall_t _CompleteDownload(SteamLeaderboard_t handle, Board board, List<BoardEntry> ranked, List<BoardEntry> picked)
		{
			ulong downloadId = _nextDownload++;
			List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
			List<int[]> details = new List<int[]>();
			foreach (BoardEntry e in picked)
			{
				SteamFriends.RememberName(new CSteamID(e.steamId), e.name);
				entries.Add(new LeaderboardEntry_t
				{
					m_steamIDUser = new CSteamID(e.steamId),
					m_nGlobalRank = ranked.IndexOf(e) + 1,
					m_nScore = e.score,
					m_cDetails = e.details.Length,
					m_hUGC = UGCHandle_t.Invalid
				});
				details.Add(e.details);
			}
			_downloads[downloadId] = entries;
			_downloadDetails[downloadId] = details;
			return CallbackDispatcher.Complete(new LeaderboardScoresDownloaded_t
			{
				m_hSteamLeaderboard = handle,
				m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(downloadId),
				m_cEntryCount = entries.Count
			}, ioFailure: board == null);
		}

		private static SteamLeaderboard_t _Handle(string name)
		{
			int index = _boardNames.IndexOf(name);
			if (index < 0)
			{
				_boardNames.Add(name);
				index = _boardNames.Count - 1;
			}
			return new SteamLeaderboard_t((ulong)index + 1);
		}

		private static string _Name(SteamLeaderboard_t handle)
		{
			ulong index = handle.m_SteamLeaderboard;
			return index >= 1 && index <= (ulong)_boardNames.Count ? _boardNames[(int)index - 1] : null;
		}

		private static string _BoardFile(string name)
		{
			StringBuilder safe = new StringBuilder();
			foreach (char c in name)
			{
				safe.Append(char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' ? c : '_');
			}
			return SteamClientState.PathInSteamFolder(Path.Combine("leaderboards", safe.ToString() + ".txt"));
		}

		private static List<BoardEntry> _Ranked(Board board)
		{
			List<BoardEntry> ranked = new List<BoardEntry>(board.entries);
			bool ascending = board.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
			ranked.Sort((a, b) =>
			{
				int byScore = ascending ? a.score.CompareTo(b.score) : b.score.CompareTo(a.score);
				return byScore != 0 ? byScore : a.time.CompareTo(b.time);
			});
			return ranked;
		}

		private static int _Rank(Board board, BoardEntry entry)
		{
			return _Ranked(board).IndexOf(entry) + 1;
		}

		// File: a header line "name=…", "sort=…", "display=…", then one line an entry: steamid|score|time|details(,)|name
		private static Board _LoadBoard(SteamLeaderboard_t handle)
		{
			string name = _Name(handle);
			if (name == null) return null;
			string file = _BoardFile(name);
			if (!File.Exists(file)) return null;
			Board board = new Board { name = name, sort = ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, display = ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric };
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				if (line.StartsWith("sort=", StringComparison.Ordinal))
				{
					board.sort = (ELeaderboardSortMethod)int.Parse(line.Substring(5), CultureInfo.InvariantCulture);
				}
				else if (line.StartsWith("display=", StringComparison.Ordinal))
				{
					board.display = (ELeaderboardDisplayType)int.Parse(line.Substring(8), CultureInfo.InvariantCulture);
				}
				else if (line.StartsWith("entry=", StringComparison.Ordinal))
				{
					string[] parts = line.Substring(6).Split(new[] { '|' }, 5);
					if (parts.Length < 5) continue;
					BoardEntry entry = new BoardEntry
					{
						steamId = ulong.Parse(parts[0], CultureInfo.InvariantCulture),
						score = int.Parse(parts[1], CultureInfo.InvariantCulture),
						time = long.Parse(parts[2], CultureInfo.InvariantCulture),
						name = SteamClientState.Unescape(parts[4])
					};
					List<int> details = new List<int>();
					foreach (string d in parts[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) details.Add(int.Parse(d, CultureInfo.InvariantCulture));
					entry.details = details.ToArray();
					board.entries.Add(entry);
				}
			}
			return board;
		}

		private static void _SaveBoard(Board board)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("name=").Append(SteamClientState.Escape(board.name)).Append('\n');
			sb.Append("sort=").Append((int)board.sort).Append('\n');
			sb.Append("display=").Append((int)board.display).Append('\n');
			foreach (BoardEntry e in board.entries)
			{
				sb.Append("entry=").Append(e.steamId.ToString(CultureInfo.InvariantCulture)).Append('|')
					.Append(e.score.ToString(CultureInfo.InvariantCulture)).Append('|')
					.Append(e.time.ToString(CultureInfo.InvariantCulture)).Append('|');
				for (int i = 0; i < e.details.Length; i++)
				{
					if (i > 0) sb.Append(',');
					sb.Append(e.details[i].ToString(CultureInfo.InvariantCulture));
				}
				sb.Append('|').Append(SteamClientState.Escape(e.name)).Append('\n');
			}
			SteamClientState.WriteAllTextAtomic(_BoardFile(board.name), sb.ToString());
		}

		#endregion
	}
}
