// Stand-in for DG.Tweening.Core.TweenerCore (DOTween by Demigiant): a tweener of a value of type T1, kept as T2, with options.
using System;

namespace DG.Tweening.Core
{
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		public T2 startValue;
		public T2 endValue;
		public TPlugOptions plugOptions;
		public DOGetter<T1> getter;
		public DOSetter<T1> setter;

		// Reads startValue from the getter (and may adjust endValue).
		private readonly Action<TweenerCore<T1, T2, TPlugOptions>> _startup;
		// Value at an eased time (0 = startValue, 1 = endValue).
		private readonly Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> _evaluate;

		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
			Action<TweenerCore<T1, T2, TPlugOptions>> startup, Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration > 0f ? duration : 0f;
			_startup = startup;
			_evaluate = evaluate;
			TweenManager.Add(this);
		}

		internal override void Startup()
		{
			_startup(this);
		}

		internal override void ApplyEased(float easedTime)
		{
			setter(_evaluate(this, easedTime));
		}
	}
}
