// Stand-in for UnityEngine.Networking.Match (UNET matchmaker, Unity 5.2/5.3 API): NetworkMatch with its request/response types; the match list is kept in a folder shared by the processes of this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Match
{
	public abstract class ResponseBase
	{
	}

	public class Response : ResponseBase
	{
		public bool success;
		public string extendedInfo;

		public override string ToString()
		{
			return "[" + base.ToString() + "]-success:" + success + "-extendedInfo:" + extendedInfo;
		}
	}

	public class BasicResponse : Response
	{
	}

	public abstract class Request
	{
		public int version = 2;
		public AppID appId;
		public string accessTokenString;
		public int domain;
	}

	public class CreateMatchRequest : Request
	{
		public string name;
		public uint size;
		public int eloScore;
		public bool advertise;
		public string password;
		public Dictionary<string, long> matchAttributes;
	}

	public class CreateMatchResponse : BasicResponse
	{
		public string address;
		public int port;
		public int domain;
		public NetworkID networkId;
		public string accessTokenString;
		public NodeID nodeId;
		public bool usingRelay;
	}

	public class JoinMatchResponse : BasicResponse
	{
		public string address;
		public int port;
		public int domain;
		public NetworkID networkId;
		public string accessTokenString;
		public NodeID nodeId;
		public bool usingRelay;
	}

	public class MatchDirectConnectInfo
	{
		public NodeID nodeId;
	}

	public class MatchDesc
	{
		public NetworkID networkId;
		public string name;
		public int averageEloScore;
		public int maxSize;
		public int currentSize;
		public bool isPrivate;
		public Dictionary<string, long> matchAttributes;
		public NodeID hostNodeId;
		public List<MatchDirectConnectInfo> directConnectInfos;

		public override string ToString()
		{
			return "[" + base.ToString() + "]-networkId:0x" + ((ulong)networkId).ToString("X") + ",name:" + name + ",averageEloScore:" + averageEloScore
				+ ",maxSize:" + maxSize + ",currentSize:" + currentSize + ",isPrivate:" + isPrivate;
		}
	}

	public class ListMatchResponse : BasicResponse
	{
		public List<MatchDesc> matches;

		public ListMatchResponse()
		{
			matches = new List<MatchDesc>();
		}

		public ListMatchResponse(List<MatchDesc> otherMatches)
		{
			matches = otherMatches;
		}
	}

	public class MatchInfo
	{
		public string address { get; private set; }
		public int port { get; private set; }
		public int domain { get; private set; }
		public NetworkID networkId { get; private set; }
		public NetworkAccessToken accessToken { get; private set; }
		public NodeID nodeId { get; private set; }
		public bool usingRelay { get; private set; }

		public MatchInfo()
		{
		}

		public MatchInfo(CreateMatchResponse matchResponse)
		{
			address = matchResponse.address;
			port = matchResponse.port;
			domain = matchResponse.domain;
			networkId = matchResponse.networkId;
			accessToken = new NetworkAccessToken(matchResponse.accessTokenString);
			nodeId = matchResponse.nodeId;
			usingRelay = matchResponse.usingRelay;
		}

		public MatchInfo(JoinMatchResponse matchResponse)
		{
			address = matchResponse.address;
			port = matchResponse.port;
			domain = matchResponse.domain;
			networkId = matchResponse.networkId;
			accessToken = new NetworkAccessToken(matchResponse.accessTokenString);
			nodeId = matchResponse.nodeId;
			usingRelay = matchResponse.usingRelay;
		}

		public override string ToString()
		{
			return string.Format("{0} @ {1}:{2} [{3},{4}]", networkId, address, port, nodeId, usingRelay);
		}
	}

	/// <summary>
	/// The matchmaker. Matches live as files in &lt;temp&gt;/unet-standin-matches (one a match: name, size, attributes,
	/// the host process and the port it listens on, the joined nodes). Every call answers through its callback on the
	/// next frame, like a web request. Matches of processes that no longer run are dropped.
	/// </summary>
	public class NetworkMatch : MonoBehaviour
	{
		public delegate void ResponseDelegate<T>(T response);

		private AppID m_AppId = AppID.Invalid;

		internal static string folder { get { return Path.Combine(Path.GetTempPath(), "unet-standin-matches"); } }

		public void SetProgramAppID(AppID programAppId)
		{
			m_AppId = programAppId;
			Utility.SetAppID(programAppId);
		}

		private Coroutine _Answer<T>(T response, ResponseDelegate<T> callback)
		{
			return StartCoroutine(_AnswerNextFrame(response, callback));
		}

		private IEnumerator _AnswerNextFrame<T>(T response, ResponseDelegate<T> callback)
		{
			yield return null;
			if (callback != null) callback(response);
		}

		// ---------- the shared match list ----------

		private class MatchRecord
		{
			public ulong networkId;
			public string name;
			public int size;
			public bool advertise;
			public string password;
			public int eloScore;
			public int appId;
			public int hostPid;
			public int port;
			public List<ushort> nodes = new List<ushort>();
			public ushort nextNode = 2;
			public Dictionary<string, long> attributes = new Dictionary<string, long>();
		}

		private static string _File(ulong networkId)
		{
			return Path.Combine(folder, networkId.ToString("X16") + ".txt");
		}

		private static void _Save(MatchRecord m)
		{
			Directory.CreateDirectory(folder);
			StringBuilder sb = new StringBuilder();
			sb.Append("name=").Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(m.name ?? string.Empty))).Append('\n');
			sb.Append("size=").Append(m.size).Append('\n');
			sb.Append("advertise=").Append(m.advertise).Append('\n');
			sb.Append("password=").Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(m.password ?? string.Empty))).Append('\n');
			sb.Append("elo=").Append(m.eloScore).Append('\n');
			sb.Append("app=").Append(m.appId).Append('\n');
			sb.Append("pid=").Append(m.hostPid).Append('\n');
			sb.Append("port=").Append(m.port).Append('\n');
			sb.Append("nextNode=").Append(m.nextNode).Append('\n');
			sb.Append("nodes=").Append(string.Join(",", m.nodes)).Append('\n');
			foreach (KeyValuePair<string, long> kv in m.attributes)
			{
				sb.Append("attr.").Append(kv.Key).Append('=').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
			}
			string file = _File(m.networkId);
			string tmp = file + "." + Environment.ProcessId + ".tmp";
			File.WriteAllText(tmp, sb.ToString());
			File.Move(tmp, file, true);
		}

		private static MatchRecord _Load(string file)
		{
			try
			{
				MatchRecord m = new MatchRecord();
				m.networkId = ulong.Parse(Path.GetFileNameWithoutExtension(file), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				foreach (string line in File.ReadAllLines(file))
				{
					int eq = line.IndexOf('=');
					if (eq <= 0) continue;
					string key = line.Substring(0, eq);
					string value = line.Substring(eq + 1);
					switch (key)
					{
						case "name": m.name = Encoding.UTF8.GetString(Convert.FromBase64String(value)); break;
						case "size": m.size = int.Parse(value, CultureInfo.InvariantCulture); break;
						case "advertise": m.advertise = bool.Parse(value); break;
						case "password": m.password = Encoding.UTF8.GetString(Convert.FromBase64String(value)); break;
						case "elo": m.eloScore = int.Parse(value, CultureInfo.InvariantCulture); break;
						case "app": m.appId = int.Parse(value, CultureInfo.InvariantCulture); break;
						case "pid": m.hostPid = int.Parse(value, CultureInfo.InvariantCulture); break;
						case "port": m.port = int.Parse(value, CultureInfo.InvariantCulture); break;
						case "nextNode": m.nextNode = ushort.Parse(value, CultureInfo.InvariantCulture); break;
						case "nodes":
							foreach (string n in value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) m.nodes.Add(ushort.Parse(n, CultureInfo.InvariantCulture));
							break;
						default:
							if (key.StartsWith("attr.", StringComparison.Ordinal)) m.attributes[key.Substring(5)] = long.Parse(value, CultureInfo.InvariantCulture);
							break;
					}
				}
				return m;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static MatchRecord _LoadLive(ulong networkId)
		{
			string file = _File(networkId);
			if (!File.Exists(file)) return null;
			MatchRecord m = _Load(file);
			if (m == null) return null;
			if (!_HostAlive(m))
			{
				try { File.Delete(file); } catch (IOException) { }
				return null;
			}
			return m;
		}

		private static bool _HostAlive(MatchRecord m)
		{
			if (m.hostPid == Environment.ProcessId) return true;
			try
			{
				using (System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(m.hostPid))
				{
					return !p.HasExited;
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

		/// <summary>Called when a host listens for a match: records the port its clients connect to.</summary>
		internal static void SetMatchPort(NetworkID networkId, int port)
		{
			MatchRecord m = _LoadLive((ulong)networkId);
			if (m == null || m.hostPid != Environment.ProcessId) return;
			m.port = port;
			_Save(m);
		}

		// ---------- requests ----------

		public Coroutine CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, ResponseDelegate<CreateMatchResponse> callback)
		{
			CreateMatchRequest req = new CreateMatchRequest();
			req.name = matchName;
			req.size = matchSize;
			req.advertise = matchAdvertise;
			req.password = matchPassword;
			return CreateMatch(req, callback);
		}

		public Coroutine CreateMatch(CreateMatchRequest req, ResponseDelegate<CreateMatchResponse> callback)
		{
			CreateMatchResponse response = new CreateMatchResponse();
			if (req == null || string.IsNullOrEmpty(req.name) || req.size < 2)
			{
				response.success = false;
				response.extendedInfo = "A match needs a name and room for two players at least.";
				return _Answer(response, callback);
			}

			ulong networkId;
			byte[] id = new byte[8];
			System.Security.Cryptography.RandomNumberGenerator.Fill(id);
			networkId = BitConverter.ToUInt64(id, 0) & 0x7FFFFFFFFFFFFFFFul;

			MatchRecord m = new MatchRecord();
			m.networkId = networkId;
			m.name = req.name;
			m.size = (int)req.size;
			m.advertise = req.advertise;
			m.password = req.password ?? string.Empty;
			m.eloScore = req.eloScore;
			m.appId = (int)(ulong)m_AppId;
			m.hostPid = Environment.ProcessId;
			m.port = 0;
			m.nodes.Add(1);
			if (req.matchAttributes != null)
			{
				foreach (KeyValuePair<string, long> kv in req.matchAttributes) m.attributes[kv.Key] = kv.Value;
			}
			_Save(m);

			byte[] token = new byte[64];
			System.Security.Cryptography.RandomNumberGenerator.Fill(token);
			response.success = true;
			response.address = "127.0.0.1";
			response.port = 0;
			response.networkId = (NetworkID)networkId;
			response.nodeId = (NodeID)1;
			response.accessTokenString = Convert.ToBase64String(token);
			response.usingRelay = false;
			return _Answer(response, callback);
		}

		public Coroutine JoinMatch(NetworkID netId, string matchPassword, ResponseDelegate<JoinMatchResponse> callback)
		{
			JoinMatchResponse response = new JoinMatchResponse();
			MatchRecord m = _LoadLive((ulong)netId);
			if (m == null)
			{
				response.success = false;
				response.extendedInfo = "The match does not exist.";
			}
			else if (!string.IsNullOrEmpty(m.password) && m.password != (matchPassword ?? string.Empty))
			{
				response.success = false;
				response.extendedInfo = "Wrong password.";
			}
			else if (m.nodes.Count >= m.size)
			{
				response.success = false;
				response.extendedInfo = "The match is full.";
			}
			else if (m.port == 0)
			{
				response.success = false;
				response.extendedInfo = "The match's host is not listening yet.";
			}
			else
			{
				ushort node = m.nextNode++;
				m.nodes.Add(node);
				_Save(m);
				byte[] token = new byte[64];
				System.Security.Cryptography.RandomNumberGenerator.Fill(token);
				response.success = true;
				response.address = "127.0.0.1";
				response.port = m.port;
				response.networkId = netId;
				response.nodeId = (NodeID)node;
				response.accessTokenString = Convert.ToBase64String(token);
				response.usingRelay = false;
			}
			return _Answer(response, callback);
		}

		public Coroutine DestroyMatch(NetworkID netId, ResponseDelegate<BasicResponse> callback)
		{
			BasicResponse response = new BasicResponse();
			MatchRecord m = _LoadLive((ulong)netId);
			if (m == null || m.hostPid != Environment.ProcessId)
			{
				response.success = false;
				response.extendedInfo = m == null ? "The match does not exist." : "Only the host may destroy the match.";
			}
			else
			{
				try { File.Delete(_File((ulong)netId)); } catch (IOException) { }
				response.success = true;
			}
			return _Answer(response, callback);
		}

		public Coroutine DropConnection(NetworkID netId, NodeID dropNodeId, ResponseDelegate<BasicResponse> callback)
		{
			BasicResponse response = new BasicResponse();
			MatchRecord m = _LoadLive((ulong)netId);
			if (m == null || !m.nodes.Remove((ushort)dropNodeId))
			{
				response.success = false;
				response.extendedInfo = "No such match or node.";
			}
			else
			{
				_Save(m);
				response.success = true;
			}
			return _Answer(response, callback);
		}

		/// <summary>Lists advertised live matches whose name contains the filter, a page at a time, oldest file name order.</summary>
		public Coroutine ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, ResponseDelegate<ListMatchResponse> callback)
		{
			ListMatchResponse response = new ListMatchResponse();
			List<MatchRecord> all = new List<MatchRecord>();
			if (Directory.Exists(folder))
			{
				string[] files = Directory.GetFiles(folder, "*.txt");
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					MatchRecord m = _Load(file);
					if (m == null) continue;
					if (!_HostAlive(m))
					{
						try { File.Delete(file); } catch (IOException) { }
						continue;
					}
					if (!m.advertise) continue;
					if (!string.IsNullOrEmpty(matchNameFilter) && (m.name == null || m.name.IndexOf(matchNameFilter, StringComparison.Ordinal) < 0)) continue;
					all.Add(m);
				}
			}
			int start = Math.Max(0, startPageNumber) * Math.Max(1, resultPageSize);
			for (int i = start; i < all.Count && i < start + Math.Max(1, resultPageSize); i++)
			{
				MatchRecord m = all[i];
				MatchDesc desc = new MatchDesc();
				desc.networkId = (NetworkID)m.networkId;
				desc.name = m.name;
				desc.averageEloScore = m.eloScore;
				desc.maxSize = m.size;
				desc.currentSize = m.nodes.Count;
				desc.isPrivate = !string.IsNullOrEmpty(m.password);
				desc.hostNodeId = (NodeID)1;
				desc.directConnectInfos = new List<MatchDirectConnectInfo>();
				response.matches.Add(desc);
			}
			response.success = true;
			return _Answer(response, callback);
		}
	}
}
