// Stand-in for DOTween's enums Ease, PathMode, PathType, RotateMode, UpdateType (DOTween by Demigiant).
namespace DG.Tweening
{
	// The curves src uses, numbered as in DOTween.
	public enum Ease
	{
		Linear = 1,
		InSine = 2,
		OutSine = 3,
		InQuad = 5,
		OutQuad = 6,
		InOutQuad = 7,
		InQuart = 11,
		InExpo = 17,
		OutElastic = 24,
		InOutElastic = 25,
		InBack = 26,
		OutBack = 27
	}

	// How a path tween orients its target; the stand-in moves along the path and leaves orientation alone.
	public enum PathMode
	{
		Full3D = 1
	}

	public enum PathType
	{
		CatmullRom = 1
	}

	public enum RotateMode
	{
		// Shortest way to the end angles.
		Fast = 0,
		// The end value is added to the start rotation, around the local axes.
		LocalAxisAdd = 3
	}

	public enum UpdateType
	{
		Normal = 0,
		// Advanced by the fixed time step.
		Fixed = 2
	}
}
