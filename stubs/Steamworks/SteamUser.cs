// Stand-in for Steamworks.NET SteamUser (the local, always logged-on user).
namespace Steamworks
{
	public static class SteamUser
	{
		/// <summary>True while the stand-in's Steam client runs: the local user is always logged on.</summary>
		public static bool BLoggedOn()
		{
			return SteamClientState.initialized;
		}

		public static CSteamID GetSteamID()
		{
			return SteamClientState.initialized ? SteamClientState.localUser : CSteamID.Nil;
		}
	}
}
