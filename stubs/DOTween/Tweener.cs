// Stand-in for DG.Tweening.Tweener (DOTween by Demigiant): a tween of one value from its start to an end value.
namespace DG.Tweening
{
	public abstract class Tweener : Tween
	{
		internal abstract void ApplyEased(float easedTime);

		internal override void ApplyAt(float time)
		{
			float t = duration > 0f ? time / duration : 1f;
			ApplyEased(EaseCurves.Evaluate(ease, t));
		}
	}
}
