// Stand-in for UNET's per-frame update (NetworkIdentity.UNetStaticUpdate): pumps server, clients and discovery once a frame, and clears UNET state on every Boot.
namespace UnityEngine.Networking
{
	internal static class UnetPlayerHook
	{
		internal static void Install()
		{
			NetworkServer.ResetState();
			NetworkClient.ResetState();
			ClientScene.ResetState();
			NetworkDiscovery.ResetState();
			NetworkTransport.ResetState();
			NetworkIdentity.ResetState();
			Utility.ResetState();
			Player.frameStart -= _Update;
			Player.frameStart += _Update;
		}

		private static void _Update()
		{
			NetworkServer.Update();
			NetworkClient.UpdateClients();
			NetworkDiscovery.PollAll();
		}
	}
}
