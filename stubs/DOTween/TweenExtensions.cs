// Stand-in for DG.Tweening.TweenExtensions (DOTween by Demigiant): controlling a created tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		// False for null and for killed (or completed, so auto-killed) tweens.
		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		// Kills the tween; with complete = true it first jumps to its end (firing OnComplete).
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active || t.isSequenced) return;
			if (complete) t.DoComplete();
			if (t.active) t.DoKill();
		}
	}
}
