// Stand-in for Steamworks.NET SteamApps (DLC list and ownership). Nothing is owned unless a test says so.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>
	/// DLC ownership answers NOT OWNED. The DLC list of the app holds the ids named in the environment setting
	/// STEAM_STANDIN_DLC ("appid[:name],appid[:name]…"; listing a DLC does not make it owned) and any id a test passes to
	/// <see cref="TestSetSubscribed"/>. Only <see cref="TestSetSubscribed"/> (for tests; never called by game code,
	/// settings or defaults) makes a DLC owned. All of it is cleared on every Boot of the player.
	/// </summary>
	public static class SteamApps
	{
		private struct Dlc { public uint appId; public string name; }

		private static readonly List<Dlc> _dlcs = new List<Dlc>();
		private static readonly HashSet<uint> _subscribed = new HashSet<uint>();
		private static bool _catalogueLoaded;

		internal static void ResetState()
		{
			_dlcs.Clear();
			_subscribed.Clear();
			_catalogueLoaded = false;
		}

		/// <summary>For tests only: marks the DLC (or app) with this id as owned or not owned by the local user.</summary>
		public static void TestSetSubscribed(uint appId, bool subscribed)
		{
			_LoadCatalogue();
			if (subscribed)
			{
				_subscribed.Add(appId);
				if (_dlcs.FindIndex(d => d.appId == appId) < 0) _dlcs.Add(new Dlc { appId = appId, name = "DLC " + appId });
			}
			else
			{
				_subscribed.Remove(appId);
			}
		}

		public static int GetDLCCount()
		{
			_LoadCatalogue();
			return _dlcs.Count;
		}

		public static bool BGetDLCDataByIndex(int iDLC, out AppId_t pAppID, out bool pbAvailable, out string pchName, int cchNameBufferSize)
		{
			_LoadCatalogue();
			if (iDLC < 0 || iDLC >= _dlcs.Count)
			{
				pAppID = AppId_t.Invalid;
				pbAvailable = false;
				pchName = string.Empty;
				return false;
			}
			Dlc dlc = _dlcs[iDLC];
			pAppID = new AppId_t(dlc.appId);
			pbAvailable = true; // available in the store, which says nothing about ownership
			pchName = dlc.name;
			if (cchNameBufferSize > 0 && pchName.Length > cchNameBufferSize - 1) pchName = pchName.Substring(0, Math.Max(0, cchNameBufferSize - 1));
			return true;
		}

		public static bool BIsSubscribedApp(AppId_t appID)
		{
			return _subscribed.Contains(appID.m_AppId);
		}

		private static void _LoadCatalogue()
		{
			if (_catalogueLoaded) return;
			_catalogueLoaded = true;
			string setting = Environment.GetEnvironmentVariable("STEAM_STANDIN_DLC");
			if (string.IsNullOrEmpty(setting)) return;
			foreach (string part in setting.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] idName = part.Split(new[] { ':' }, 2);
				uint id;
				if (!uint.TryParse(idName[0].Trim(), out id)) continue;
				if (_dlcs.FindIndex(d => d.appId == id) >= 0) continue;
				_dlcs.Add(new Dlc { appId = id, name = idName.Length > 1 ? idName[1].Trim() : "DLC " + id });
			}
		}
	}
}
