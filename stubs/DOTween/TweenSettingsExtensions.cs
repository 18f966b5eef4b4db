// Stand-in for DG.Tweening.TweenSettingsExtensions (DOTween by Demigiant): the chained setters of a tween, and Sequence.Append.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active) t.ease = ease;
			return t;
		}

		// Waits this long (in the tween's time) before starting; inside a sequence it becomes a gap before the tween.
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && !t.startupDone)
			{
				t.delay = delay;
				t.delayComplete = delay <= 0f;
			}
			return t;
		}

		// true = advance by unscaled time (runs while Time.timeScale is 0).
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			return SetUpdate(t, UpdateType.Normal, isIndependentUpdate);
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
		{
			if (t != null && t.active)
			{
				t.updateType = updateType;
				t.isIndependentUpdate = isIndependentUpdate;
			}
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onKill = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && s.active && !s.startupDone) s.AppendTween(t);
			return s;
		}
	}
}
