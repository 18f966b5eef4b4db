// Stand-in for UNET's per-frame update (NetworkIdentity.UNetStaticUpdate): pumps server, clients and discovery once a frame, clears UNET state on every Boot and makes the game's [Command]/[ClientRpc] calls travel.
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
			NetworkRemoteCalls.Install(Engine.GameAssembly);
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
