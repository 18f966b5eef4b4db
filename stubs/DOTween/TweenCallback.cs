// Stand-in for DG.Tweening.TweenCallback (DOTween by Demigiant): a tween's callback.
namespace DG.Tweening
{
	public delegate void TweenCallback();
}
