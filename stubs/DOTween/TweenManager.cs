// Stand-in for DOTween's TweenManager (DOTween by Demigiant): the running tweens, advanced once a frame.
using System.Collections.Generic;

namespace DG.Tweening
{
	internal static class TweenManager
	{
		private static readonly List<Tween> s_Tweens = new List<Tween>();

		internal static void Reset()
		{
			s_Tweens.Clear();
		}

		internal static void Add(Tween tween)
		{
			s_Tweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			s_Tweens.Remove(tween);
		}

		// Root tweens still alive (not killed, not inside a sequence).
		internal static List<Tween> ActiveTweens()
		{
			return new List<Tween>(s_Tweens);
		}

		// Once a frame: scaled frame time, or unscaled for independent tweens; Fixed tweens take the fixed step.
		internal static void Update()
		{
			float scaled = UnityEngine.Time.deltaTime;
			float unscaled = UnityEngine.Time.unscaledDeltaTime;
			float fixedScaled = UnityEngine.Time.fixedDeltaTime * UnityEngine.Time.timeScale;
			float fixedUnscaled = UnityEngine.Time.fixedUnscaledDeltaTime;
			Tween[] tweens = s_Tweens.ToArray();
			for (int i = 0; i < tweens.Length; i++)
			{
				Tween tween = tweens[i];
				if (!tween.active) continue;
				UnityEngine.Object unityTarget = tween.target as UnityEngine.Object;
				if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
				{
					tween.DoKill();
					continue;
				}
				float dt = tween.updateType == UpdateType.Fixed
					? (tween.isIndependentUpdate ? fixedUnscaled : fixedScaled)
					: (tween.isIndependentUpdate ? unscaled : scaled);
				try
				{
					tween.Advance(dt);
				}
				catch (System.Exception e)
				{
					// As DOTween's safe mode: report it and drop the tween, the others go on.
					UnityEngine.Debug.LogException(e);
					if (tween.active) tween.DoKill();
				}
			}
		}
	}
}
