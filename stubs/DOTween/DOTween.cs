// Stand-in for DG.Tweening.DOTween (DOTween by Demigiant): creates tweens and sequences, kills and lists them.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration,
				t => t.startValue = t.getter(),
				(t, e) =>
				{
					float v = t.startValue + (t.endValue - t.startValue) * e;
					return t.plugOptions.snapping ? Mathf.Round(v) : v;
				});
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration,
				t => t.startValue = t.getter(),
				(t, e) =>
				{
					Vector2 v = new Vector2(
						t.startValue.x + (t.endValue.x - t.startValue.x) * e,
						t.startValue.y + (t.endValue.y - t.startValue.y) * e);
					return t.plugOptions.snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
				});
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration,
				t => t.startValue = t.getter(),
				(t, e) =>
				{
					Vector3 v = new Vector3(
						t.startValue.x + (t.endValue.x - t.startValue.x) * e,
						t.startValue.y + (t.endValue.y - t.startValue.y) * e,
						t.startValue.z + (t.endValue.z - t.startValue.z) * e);
					return t.plugOptions.snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
				});
		}

		public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration,
				t => t.startValue = t.getter(),
				(t, e) =>
				{
					Color s = t.startValue, d = t.endValue;
					float a = s.a + (d.a - s.a) * e;
					if (t.plugOptions.alphaOnly)
					{
						Color current = t.getter();
						current.a = a;
						return current;
					}
					return new Color(s.r + (d.r - s.r) * e, s.g + (d.g - s.g) * e, s.b + (d.b - s.b) * e, a);
				});
		}

		// Rotation given as Euler angles, the short way round.
		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
		{
			return Rotation(getter, setter, endValue, duration, RotateMode.Fast);
		}

		// A "virtual" tween: no getter, the setter receives the value from startValue to endValue.
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			float value = startValue;
			return To(() => value, x => { value = x; setter(value); }, endValue, duration);
		}

		// Tweens only the alpha of a colour.
		public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			TweenerCore<Color, Color, ColorOptions> tweener = To(getter, setter, new Color(0f, 0f, 0f, endValue), duration);
			tweener.plugOptions.alphaOnly = true;
			return tweener;
		}

		internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotation(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
		{
			TweenerCore<Quaternion, Vector3, QuaternionOptions> t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(getter, setter, endValue, duration,
				tw =>
				{
					tw.startValue = tw.getter().eulerAngles;
					if (tw.plugOptions.rotateMode == RotateMode.Fast)
					{
						// Go the short way round on each axis.
						Vector3 d = tw.endValue - tw.startValue;
						tw.endValue = tw.startValue + new Vector3(_Wrap180(d.x), _Wrap180(d.y), _Wrap180(d.z));
					}
				},
				(tw, e) =>
				{
					if (tw.plugOptions.rotateMode == RotateMode.LocalAxisAdd)
						return Quaternion.Euler(tw.startValue) * Quaternion.Euler(tw.endValue * e);
					return Quaternion.Euler(tw.startValue + (tw.endValue - tw.startValue) * e);
				});
			t.plugOptions.rotateMode = mode;
			return t;
		}

		private static float _Wrap180(float angle)
		{
			angle %= 360f;
			if (angle > 180f) angle -= 360f;
			else if (angle < -180f) angle += 360f;
			return angle;
		}

		public static Sequence Sequence()
		{
			Sequence sequence = new Sequence();
			TweenManager.Add(sequence);
			return sequence;
		}

		// Kills every running tween whose target is the given object; returns how many.
		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null) return 0;
			int count = 0;
			foreach (Tween tween in TweenManager.ActiveTweens())
			{
				if (!tween.active || !Equals(tween.target, targetOrId)) continue;
				if (complete) tween.DoComplete();
				if (tween.active) tween.DoKill();
				count++;
			}
			return count;
		}

		// The running (not paused) tweens, or null if there are none.
		public static List<Tween> PlayingTweens()
		{
			List<Tween> playing = new List<Tween>();
			foreach (Tween tween in TweenManager.ActiveTweens())
			{
				if (tween.active && tween.isPlaying) playing.Add(tween);
			}
			return playing.Count > 0 ? playing : null;
		}
	}
}
