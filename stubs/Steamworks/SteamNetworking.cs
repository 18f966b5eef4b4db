// Stand-in for Steamworks.NET SteamNetworking (P2P packets between game processes on this machine, over loopback UDP).
using System;
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>
	/// P2P sessions as Steam has them: sending to a user opens a session with them; a packet from a user without a
	/// session raises P2PSessionRequest_t and is held until AcceptP2PSessionWithUser; CloseP2PSessionWithUser drops the
	/// session and its held packets. A user who does not run (or whose process ends during a session) raises
	/// P2PSessionConnectFail_t. Packets travel as UDP
	/// datagrams on 127.0.0.1 (see SteamLoopback), at most 65000 bytes each (1200 for unreliable sends).
	/// </summary>
	public static class SteamNetworking
	{
		private class Session
		{
			public bool accepted;
			public bool requested;
		}

		private struct Packet
		{
			public ulong sender;
			public byte[] data;
		}

		private static readonly Dictionary<ulong, Session> _sessions = new Dictionary<ulong, Session>();
		private static readonly Dictionary<int, List<Packet>> _channels = new Dictionary<int, List<Packet>>();

		private const int SESSION_CHECK_INTERVAL_CALLS = 30;
		private static int _sessionCheckCountdown;

		internal static void ResetState()
		{
			_sessions.Clear();
			_channels.Clear();
			_sessionCheckCountdown = 0;
		}

		/// <summary>
		/// From SteamAPI.RunCallbacks, every 30 calls: a session whose user's process is gone fails with
		/// P2PSessionConnectFail_t (k_EP2PSessionErrorTimeout), as Steam reports a peer that went away.
		/// </summary>
		internal static void CheckSessions()
		{
			if (_sessions.Count == 0 || --_sessionCheckCountdown > 0) return;
			_sessionCheckCountdown = SESSION_CHECK_INTERVAL_CALLS;
			foreach (ulong user in new List<ulong>(_sessions.Keys))
			{
				CSteamID remote = new CSteamID(user);
				SteamLoopback.ForgetPort(remote);
				if (SteamLoopback.LookupPort(remote) != 0) continue;
				_sessions.Remove(user);
				CallbackDispatcher.Post(new P2PSessionConnectFail_t { m_steamIDRemote = remote, m_eP2PSessionError = (byte)EP2PSessionError.k_EP2PSessionErrorTimeout });
			}
		}

		private static Session _GetSession(ulong user)
		{
			Session session;
			if (!_sessions.TryGetValue(user, out session))
			{
				session = new Session();
				_sessions[user] = session;
			}
			return session;
		}

		internal static void Receive(CSteamID sender, int channel, byte[] payload)
		{
			Session session = _GetSession(sender.m_SteamID);
			if (!session.accepted && !session.requested)
			{
				session.requested = true;
				CallbackDispatcher.Post(new P2PSessionRequest_t { m_steamIDRemote = sender });
			}
			List<Packet> queue;
			if (!_channels.TryGetValue(channel, out queue))
			{
				queue = new List<Packet>();
				_channels[channel] = queue;
			}
			queue.Add(new Packet { sender = sender.m_SteamID, data = payload });
		}

		public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType, int nChannel = 0)
		{
			if (!SteamClientState.initialized || !steamIDRemote.IsValid() || pubData == null || cubData > pubData.Length) return false;
			bool unreliable = eP2PSendType == EP2PSend.k_EP2PSendUnreliable || eP2PSendType == EP2PSend.k_EP2PSendUnreliableNoDelay;
			if ((unreliable && cubData > 1200) || cubData > 65000)
			{
				UnityEngine.Debug.LogWarning("[Steam] P2P packet of " + cubData + " bytes is too big for " + eP2PSendType);
				return false;
			}

			Session session = _GetSession(steamIDRemote.m_SteamID);
			session.accepted = true;
			if (!SteamLoopback.Send(steamIDRemote, SteamLoopback.KIND_P2P, nChannel, pubData, 0, (int)cubData))
			{
				CallbackDispatcher.Post(new P2PSessionConnectFail_t { m_steamIDRemote = steamIDRemote, m_eP2PSessionError = (byte)EP2PSessionError.k_EP2PSessionErrorNotRunningApp });
				_sessions.Remove(steamIDRemote.m_SteamID);
			}
			return true;
		}

		private static int _FindReadable(int nChannel)
		{
			List<Packet> queue;
			if (!_channels.TryGetValue(nChannel, out queue)) return -1;
			for (int i = 0; i < queue.Count; i++)
			{
				Session session;
				if (_sessions.TryGetValue(queue[i].sender, out session) && session.accepted) return i;
			}
			return -1;
		}

		public static bool IsP2PPacketAvailable(out uint pcubMsgSize, int nChannel = 0)
		{
			SteamLoopback.Poll();
			int index = _FindReadable(nChannel);
			pcubMsgSize = index < 0 ? 0 : (uint)_channels[nChannel][index].data.Length;
			return index >= 0;
		}

		public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote, int nChannel = 0)
		{
			int index = _FindReadable(nChannel);
			if (index < 0 || pubDest == null)
			{
				pcubMsgSize = 0;
				psteamIDRemote = CSteamID.Nil;
				return false;
			}
			Packet packet = _channels[nChannel][index];
			_channels[nChannel].RemoveAt(index);
			int n = (int)Math.Min(Math.Min(cubDest, (uint)pubDest.Length), (uint)packet.data.Length);
			Buffer.BlockCopy(packet.data, 0, pubDest, 0, n);
			pcubMsgSize = (uint)n;
			psteamIDRemote = new CSteamID(packet.sender);
			return true;
		}

		public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote)
		{
			if (!steamIDRemote.IsValid()) return false;
			_GetSession(steamIDRemote.m_SteamID).accepted = true;
			return true;
		}

		public static bool CloseP2PSessionWithUser(CSteamID steamIDRemote)
		{
			_sessions.Remove(steamIDRemote.m_SteamID);
			foreach (List<Packet> queue in _channels.Values)
			{
				queue.RemoveAll(p => p.sender == steamIDRemote.m_SteamID);
			}
			return true;
		}
	}
}
