// Stand-in for DG.Tweening.Plugins.Options (DOTween by Demigiant): per-kind options of a TweenerCore.
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions
	{
		public bool snapping;
	}

	public struct VectorOptions
	{
		// Round the values to whole numbers.
		public bool snapping;
	}

	public struct ColorOptions
	{
		// Only the alpha moves (DOFade); red, green and blue stay what the target has.
		public bool alphaOnly;
	}

	public struct QuaternionOptions
	{
		public RotateMode rotateMode;
	}

	public struct PathOptions
	{
		public PathMode mode;
		// Points computed per segment to move along the curve at an even speed.
		public int resolution;
		// The waypoints with the start position in front, filled in when the tween starts.
		internal Vector3[] points;
		internal float[] lengths;
	}
}
