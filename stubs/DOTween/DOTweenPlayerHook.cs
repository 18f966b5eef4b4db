// Stand-in for DOTween's updater component (DOTween by Demigiant): advances the tweens in the player's frame.
namespace DG.Tweening
{
	internal static class DOTweenPlayerHook
	{
		private static readonly System.Action s_Update = TweenManager.Update;

		internal static void Install()
		{
			TweenManager.Reset();
			UnityEngine.Player.tweenUpdate -= s_Update;
			UnityEngine.Player.tweenUpdate += s_Update;
		}
	}
}
