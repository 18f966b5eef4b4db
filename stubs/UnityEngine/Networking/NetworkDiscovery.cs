// Stand-in for UnityEngine.Networking.NetworkDiscovery (UNET LAN discovery), over loopback: a server's "broadcast" is a file in the temp folder that clients on this machine read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
	public struct NetworkBroadcastResult
	{
		public string serverAddress;
		public byte[] broadcastData;
	}

	/// <summary>
	/// LAN discovery for game processes on this machine. StartAsServer writes
	/// &lt;temp&gt;/unet-standin-discovery-&lt;broadcast port&gt;/&lt;process&gt;-&lt;host&gt;.txt (key, version, sub-version, data);
	/// a client started with StartAsClient reads that folder every broadcastInterval milliseconds (frame time) and gets
	/// OnReceivedBroadcast("::ffff:127.0.0.1", data) for every live server with the same key, version and sub-version.
	/// </summary>
	public class NetworkDiscovery : MonoBehaviour
	{
		private const int k_MaxBroadcastMsgSize = 1024;

		[SerializeField] private int m_BroadcastPort = 47777;
		[SerializeField] private int m_BroadcastKey = 2222;
		[SerializeField] private int m_BroadcastVersion = 1;
		[SerializeField] private int m_BroadcastSubVersion = 1;
		[SerializeField] private int m_BroadcastInterval = 1000;
		[SerializeField] private bool m_UseNetworkManager = false;
		[SerializeField] private string m_BroadcastData = "HELLO";
		[SerializeField] private bool m_ShowGUI = true;

		private int m_HostId = -1;
		private bool m_Running;
		private bool m_IsServer;
		private bool m_IsClient;
		private byte[] m_MsgOutBuffer;
		private readonly byte[] m_MsgInBuffer = new byte[k_MaxBroadcastMsgSize];
		private HostTopology m_DefaultTopology;
		private Dictionary<string, NetworkBroadcastResult> m_BroadcastsReceived;

		public int broadcastPort { get { return m_BroadcastPort; } set { m_BroadcastPort = value; } }
		public int broadcastKey { get { return m_BroadcastKey; } set { m_BroadcastKey = value; } }
		public int broadcastVersion { get { return m_BroadcastVersion; } set { m_BroadcastVersion = value; } }
		public int broadcastInterval { get { return m_BroadcastInterval; } set { m_BroadcastInterval = value; } }
		public bool useNetworkManager { get { return m_UseNetworkManager; } set { m_UseNetworkManager = value; } }
		public string broadcastData { get { return m_BroadcastData; } set { m_BroadcastData = value; } }
		public bool showGUI { get { return m_ShowGUI; } set { m_ShowGUI = value; } }
		public int hostId { get { return m_HostId; } set { m_HostId = value; } }
		public bool running { get { return m_Running; } set { m_Running = value; } }
		public bool isServer { get { return m_IsServer; } set { m_IsServer = value; } }
		public bool isClient { get { return m_IsClient; } set { m_IsClient = value; } }
		public Dictionary<string, NetworkBroadcastResult> broadcastsReceived { get { return m_BroadcastsReceived; } }

		// ---------- the loopback "broadcast" shared by all NetworkDiscovery objects of this process ----------

		private class Listener
		{
			public int key, version, subversion;
			public float nextScan;
			public string lastAddress;
			public byte[] lastMessage;
		}

		private static string s_BroadcastFile;
		private static int s_BroadcastHostId = -1;
		private static int s_BroadcastInterval = 1000;
		private static readonly Dictionary<int, Listener> s_Listeners = new Dictionary<int, Listener>();
		private static readonly List<NetworkDiscovery> s_Running = new List<NetworkDiscovery>();

		internal static bool broadcasting { get { return s_BroadcastFile != null; } }

		internal static void ResetState()
		{
			StopBroadcasting();
			s_Listeners.Clear();
			s_Running.Clear();
		}

		private static string _Folder(int broadcastPort)
		{
			return Path.Combine(Path.GetTempPath(), "unet-standin-discovery-" + broadcastPort);
		}

		internal static bool StartBroadcasting(int hostId, int broadcastPort, int key, int version, int subversion, byte[] buffer, int size, int timeout)
		{
			StopBroadcasting();
			string folder = _Folder(broadcastPort);
			Directory.CreateDirectory(folder);
			s_BroadcastFile = Path.Combine(folder, Environment.ProcessId + "-" + hostId + ".txt");
			s_BroadcastHostId = hostId;
			s_BroadcastInterval = timeout;
			byte[] data = new byte[Math.Max(0, size)];
			if (size > 0) Buffer.BlockCopy(buffer, 0, data, 0, size);
			StringBuilder sb = new StringBuilder();
			sb.Append("pid=").Append(Environment.ProcessId).Append('\n');
			sb.Append("key=").Append(key).Append('\n');
			sb.Append("version=").Append(version).Append('\n');
			sb.Append("subversion=").Append(subversion).Append('\n');
			sb.Append("data=").Append(Convert.ToBase64String(data)).Append('\n');
			string tmp = s_BroadcastFile + ".tmp";
			File.WriteAllText(tmp, sb.ToString());
			File.Move(tmp, s_BroadcastFile, true);
			return true;
		}

		internal static void StopBroadcasting()
		{
			if (s_BroadcastFile != null)
			{
				try { File.Delete(s_BroadcastFile); } catch (IOException) { }
			}
			s_BroadcastFile = null;
			s_BroadcastHostId = -1;
		}

		internal static void HostRemoved(int hostId)
		{
			if (hostId == s_BroadcastHostId) StopBroadcasting();
			s_Listeners.Remove(hostId);
		}

		internal static void SetListening(int hostId, int key, int version, int subversion)
		{
			s_Listeners[hostId] = new Listener { key = key, version = version, subversion = subversion, nextScan = Time.realtimeSinceStartup };
		}

		/// <summary>Once a frame: clients due for a scan read the broadcast folder and get their broadcast events.</summary>
		internal static void PollAll()
		{
			foreach (NetworkDiscovery discovery in s_Running.ToArray())
			{
				if (discovery == null)
				{
					s_Running.Remove(discovery);
					continue;
				}
				if (discovery.m_IsClient) discovery._Scan();
			}
		}

		private void _Scan()
		{
			Listener listener;
			if (!s_Listeners.TryGetValue(m_HostId, out listener)) return;
			float now = Time.realtimeSinceStartup;
			if (now < listener.nextScan) return;
			listener.nextScan = now + m_BroadcastInterval / 1000f;

			string folder = _Folder(m_BroadcastPort);
			if (!Directory.Exists(folder)) return;
			string[] files = Directory.GetFiles(folder, "*.txt");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				Dictionary<string, string> values = new Dictionary<string, string>();
				try
				{
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				}
				catch (IOException)
				{
					continue;
				}
				int pid, key, version, subversion;
				if (!values.ContainsKey("pid") || !int.TryParse(values["pid"], out pid)) continue;
				if (!_ProcessAlive(pid))
				{
					try { File.Delete(file); } catch (IOException) { }
					continue;
				}
				if (!int.TryParse(values["key"], out key) || !int.TryParse(values["version"], out version) || !int.TryParse(values["subversion"], out subversion)) continue;
				if (key != listener.key || version != listener.version || subversion != listener.subversion) continue;
				listener.lastAddress = "::ffff:127.0.0.1";
				listener.lastMessage = Convert.FromBase64String(values.ContainsKey("data") ? values["data"] : string.Empty);
				_OnBroadcast(listener.lastAddress, listener.lastMessage);
			}
		}

		private static bool _ProcessAlive(int pid)
		{
			if (pid == Environment.ProcessId) return true;
			try
			{
				using (System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(pid))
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

		private void _OnBroadcast(string fromAddress, byte[] data)
		{
			NetworkBroadcastResult result = new NetworkBroadcastResult();
			result.serverAddress = fromAddress;
			result.broadcastData = data;
			if (m_BroadcastsReceived == null) m_BroadcastsReceived = new Dictionary<string, NetworkBroadcastResult>();
			m_BroadcastsReceived[fromAddress] = result;
			OnReceivedBroadcast(fromAddress, BytesToString(data));
		}

		// ---------- UNET's API ----------

		private static byte[] StringToBytes(string str)
		{
			byte[] bytes = new byte[str.Length * sizeof(char)];
			Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
			return bytes;
		}

		private static string BytesToString(byte[] bytes)
		{
			char[] chars = new char[bytes.Length / sizeof(char)];
			Buffer.BlockCopy(bytes, 0, chars, 0, chars.Length * sizeof(char));
			return new string(chars);
		}

		public bool Initialize()
		{
			if (m_BroadcastData.Length >= k_MaxBroadcastMsgSize)
			{
				if (LogFilter.logError) Debug.LogError("NetworkDiscovery Initialize - data too large. max is " + k_MaxBroadcastMsgSize);
				return false;
			}
			if (!NetworkTransport.IsStarted)
			{
				NetworkTransport.Init();
			}
			m_MsgOutBuffer = StringToBytes(m_BroadcastData);
			m_BroadcastsReceived = new Dictionary<string, NetworkBroadcastResult>();
			ConnectionConfig cc = new ConnectionConfig();
			cc.AddChannel(QosType.Unreliable);
			m_DefaultTopology = new HostTopology(cc, 1);
			if (m_IsServer) StartAsServer();
			if (m_IsClient) StartAsClient();
			return true;
		}

		public bool StartAsClient()
		{
			if (m_HostId != -1 || m_Running)
			{
				if (LogFilter.logWarn) Debug.LogWarning("NetworkDiscovery StartAsClient already started");
				return false;
			}
			if (m_MsgInBuffer == null || m_DefaultTopology == null)
			{
				if (LogFilter.logError) Debug.LogError("NetworkDiscovery StartAsClient, NetworkDiscovery is not initialized");
				return false;
			}
			m_HostId = NetworkTransport.AddHost(m_DefaultTopology, 0);
			if (m_HostId == -1)
			{
				if (LogFilter.logError) Debug.LogError("NetworkDiscovery StartAsClient - addHost failed");
				return false;
			}
			byte error;
			NetworkTransport.SetBroadcastCredentials(m_HostId, m_BroadcastKey, m_BroadcastVersion, m_BroadcastSubVersion, out error);
			m_Running = true;
			m_IsClient = true;
			if (!s_Running.Contains(this)) s_Running.Add(this);
			if (LogFilter.logDebug) Debug.Log("StartAsClient Discovery listening");
			return true;
		}

		public bool StartAsServer()
		{
			if (m_HostId != -1 || m_Running)
			{
				if (LogFilter.logWarn) Debug.LogWarning("NetworkDiscovery StartAsServer already started");
				return false;
			}
			if (m_MsgOutBuffer == null || m_DefaultTopology == null)
			{
				if (LogFilter.logError) Debug.LogError("NetworkDiscovery StartAsServer, NetworkDiscovery is not initialized");
				return false;
			}
			m_HostId = NetworkTransport.AddHost(m_DefaultTopology, 0);
			if (m_HostId == -1)
			{
				if (LogFilter.logError) Debug.LogError("NetworkDiscovery StartAsServer - addHost failed");
				return false;
			}
			byte err;
			if (!NetworkTransport.StartBroadcastDiscovery(m_HostId, m_BroadcastPort, m_BroadcastKey, m_BroadcastVersion, m_BroadcastSubVersion, m_MsgOutBuffer, m_MsgOutBuffer.Length, m_BroadcastInterval, out err))
			{
				if (LogFilter.logError) Debug.LogError("NetworkDiscovery StartBroadcast failed err: " + err);
				return false;
			}
			m_Running = true;
			m_IsServer = true;
			if (!s_Running.Contains(this)) s_Running.Add(this);
			if (LogFilter.logDebug) Debug.Log("StartAsServer Discovery broadcasting");
			return true;
		}

		public void StopBroadcast()
		{
			if (m_HostId == -1)
			{
				if (LogFilter.logError) Debug.LogError("NetworkDiscovery StopBroadcast not initialized");
				return;
			}
			if (!m_Running)
			{
				if (LogFilter.logWarn) Debug.LogWarning("NetworkDiscovery StopBroadcast not started");
				return;
			}
			if (m_IsServer)
			{
				NetworkTransport.StopBroadcastDiscovery();
			}
			NetworkTransport.RemoveHost(m_HostId);
			m_HostId = -1;
			m_Running = false;
			m_IsServer = false;
			m_IsClient = false;
			m_MsgInBuffer.Initialize();
			if (m_BroadcastsReceived != null) m_BroadcastsReceived.Clear();
			s_Running.Remove(this);
			if (LogFilter.logDebug) Debug.Log("Stopped Discovery broadcasting");
		}

		private void OnDestroy()
		{
			if (m_IsServer && m_Running && m_HostId != -1)
			{
				NetworkTransport.StopBroadcastDiscovery();
				NetworkTransport.RemoveHost(m_HostId);
			}
			if (m_IsClient && m_Running && m_HostId != -1)
			{
				NetworkTransport.RemoveHost(m_HostId);
			}
			s_Running.Remove(this);
		}

		public virtual void OnReceivedBroadcast(string fromAddress, string data)
		{
		}
	}
}
