// Stand-in for DOTween's EaseManager (DOTween by Demigiant): Robert Penner's easing curves, as DOTween computes them.
using System;

namespace DG.Tweening
{
	internal static class EaseCurves
	{
		private const float PiOver2 = (float)(Math.PI / 2);
		private const float TwoPi = (float)(Math.PI * 2);
		private const float Overshoot = 1.70158f;

		// t = elapsed / duration in 0..1; the result may leave 0..1 (back, elastic).
		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - (float)Math.Cos(t * PiOver2);
				case Ease.OutSine:
					return (float)Math.Sin(t * PiOver2);
				case Ease.InQuad:
					return t * t;
				case Ease.OutQuad:
					return -t * (t - 2f);
				case Ease.InOutQuad:
					t *= 2f;
					if (t < 1f) return 0.5f * t * t;
					t -= 1f;
					return -0.5f * (t * (t - 2f) - 1f);
				case Ease.InQuart:
					return t * t * t * t;
				case Ease.InExpo:
					return (float)Math.Pow(2, 10 * (t - 1f));
				case Ease.OutElastic:
				{
					const float period = 0.3f;
					const float s = period / 4f;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / period)) + 1f;
				}
				case Ease.InOutElastic:
				{
					const float period = 0.3f * 1.5f;
					const float s = period / 4f;
					t *= 2f;
					if (t < 1f)
					{
						t -= 1f;
						return -0.5f * (float)(Math.Pow(2, 10 * t) * Math.Sin((t - s) * TwoPi / period));
					}
					t -= 1f;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / period)) * 0.5f + 1f;
				}
				case Ease.InBack:
					return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack:
					t -= 1f;
					return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
				default:
					return t;
			}
		}
	}
}
