// Stand-in for Unity's physics update (Unity engine): hooks the 2D physics world into the player's frame.
namespace UnityEngine
{
	internal static class Physics2DPlayerHook
	{
		private static readonly System.Action<float> s_Step = Physics2DWorld.Step;

		internal static void Install()
		{
			Physics2DWorld.Reset();
			Physics2D.ResetSettings();
			Player.physicsStep -= s_Step;
			Player.physicsStep += s_Step;
		}
	}
}
