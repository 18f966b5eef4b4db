// Stand-in for DOTween's shortcut extension methods (DOTween by Demigiant, ShortcutExtensions/43/46): tweens of Unity objects' properties.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// ---- Transform: scale ----------------------------------------------------------------------

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return _Target(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static TweenerCore<float, float, FloatOptions> DOScaleX(this Transform target, float endValue, float duration)
		{
			return _Target(DOTween.To(() => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration), target);
		}

		public static TweenerCore<float, float, FloatOptions> DOScaleY(this Transform target, float endValue, float duration)
		{
			return _Target(DOTween.To(() => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration), target);
		}

		// ---- Transform: position -------------------------------------------------------------------

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.position, x => target.position = x, endValue, duration);
			t.plugOptions.snapping = snapping;
			return _Target(t, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration);
			t.plugOptions.snapping = snapping;
			return _Target(t, target);
		}

		public static TweenerCore<float, float, FloatOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			TweenerCore<float, float, FloatOptions> t = DOTween.To(() => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
			t.plugOptions.snapping = snapping;
			return _Target(t, target);
		}

		public static TweenerCore<float, float, FloatOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			TweenerCore<float, float, FloatOptions> t = DOTween.To(() => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
			t.plugOptions.snapping = snapping;
			return _Target(t, target);
		}

		// Moves through the waypoints (after the current position) along a Catmull-Rom curve at an even speed.
		public static TweenerCore<Vector3, Vector3[], PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution = 10)
		{
			TweenerCore<Vector3, Vector3[], PathOptions> t = new TweenerCore<Vector3, Vector3[], PathOptions>(
				() => target.localPosition, x => target.localPosition = x, path ?? new Vector3[0], duration, _PathStartup, _PathEvaluate);
			t.plugOptions.mode = pathMode;
			t.plugOptions.resolution = Math.Max(1, resolution);
			return _Target(t, target);
		}

		// ---- Transform: rotation -------------------------------------------------------------------

		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return _Target(DOTween.Rotation(() => target.rotation, x => target.rotation = x, endValue, duration, mode), target);
		}

		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return _Target(DOTween.Rotation(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode), target);
		}

		// ---- UI and renderers ------------------------------------------------------------------------

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			TweenerCore<Vector2, Vector2, VectorOptions> t = DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
			t.plugOptions.snapping = snapping;
			return _Target(t, target);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return _Target(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
		{
			return _Target(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
		{
			return _Target(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
		}

		public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return _Target(DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration), target);
		}

		// ---- killing -------------------------------------------------------------------------------

		// Kills the tweens started by shortcuts on this component.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		// ---- helpers -------------------------------------------------------------------------------

		private static T _Target<T>(T tween, object target) where T : Tween
		{
			tween.target = target;
			return tween;
		}

		private static void _PathStartup(TweenerCore<Vector3, Vector3[], PathOptions> t)
		{
			Vector3[] waypoints = new Vector3[t.endValue.Length + 1];
			waypoints[0] = t.getter();
			Array.Copy(t.endValue, 0, waypoints, 1, t.endValue.Length);
			t.startValue = waypoints;

			int resolution = t.plugOptions.resolution;
			int segments = waypoints.Length - 1;
			Vector3[] points = new Vector3[segments * resolution + 1];
			for (int i = 0; i < segments; i++)
			{
				Vector3 p1 = waypoints[i];
				Vector3 p2 = waypoints[i + 1];
				Vector3 p0 = i > 0 ? waypoints[i - 1] : p1 + (p1 - p2);
				Vector3 p3 = i + 2 < waypoints.Length ? waypoints[i + 2] : p2 + (p2 - p1);
				for (int k = 0; k < resolution; k++)
				{
					points[i * resolution + k] = _CatmullRom(p0, p1, p2, p3, k / (float)resolution);
				}
			}
			points[points.Length - 1] = waypoints[waypoints.Length - 1];

			float[] lengths = new float[points.Length];
			for (int i = 1; i < points.Length; i++)
			{
				lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
			}
			t.plugOptions.points = points;
			t.plugOptions.lengths = lengths;
		}

		private static Vector3 _PathEvaluate(TweenerCore<Vector3, Vector3[], PathOptions> t, float e)
		{
			Vector3[] points = t.plugOptions.points;
			float[] lengths = t.plugOptions.lengths;
			if (points.Length == 1) return points[0];
			float total = lengths[lengths.Length - 1];
			float distance = Mathf.Clamp01(e) * total;
			int i = 1;
			while (i < points.Length - 1 && lengths[i] < distance) i++;
			float span = lengths[i] - lengths[i - 1];
			float f = span > 0f ? (distance - lengths[i - 1]) / span : 1f;
			return points[i - 1] + (points[i] - points[i - 1]) * f;
		}

		private static Vector3 _CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
		{
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}
	}
}
