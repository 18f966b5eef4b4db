/*
 * Keeps a set of template effects. Whenever a subclass calls _Trigger, it clones each template,
 * runs InjectionUtil.InjectEffect with this listener as the injector, and adds the copy to the
 * effectable given by SetEffectable. Inject forwards to the virtual _InjectEffect so subclasses
 * can pass their own context to new effects, and subclasses must override Clone.
 */
using System;

public abstract class AbstractEffectTriggerListener : IInjectable, IInjector, ICleanup
{
	private IEffectable _effectable;

	public AbstractEffectTriggerListener(AbstractEffect[] effectsIn)
	{
		this.effects = effectsIn;
	}

	public AbstractEffect[] effects
	{
		get;
		private set;
	}

	public virtual void Cleanup()
	{
	}

	public void SetEffectable(IEffectable effectable)
	{
		this._effectable = effectable;
	}

	public void Inject(IInjectable injectable)
	{
		this._InjectEffect(injectable);
	}

	public virtual AbstractEffectTriggerListener Clone()
	{
		throw new Exception("Clone should be implemented in sub class");
	}

	protected void _Trigger()
	{
		if (this._effectable == null)
		{
			throw new Exception("_effectable can not be null. Call SetEffectable before calling _Trigger");
		}
		AbstractEffect[] array = this.effects;
		for (int i = 0; i < array.Length; i++)
		{
			AbstractEffect abstractEffect = array[i];
			// Cloning leaves the templates untouched, so the listener can fire any number of
			// times.
			AbstractEffect effect = abstractEffect.Clone();
			InjectionUtil.InjectEffect(this, effect);
			this._effectable.AddEffect(effect);
		}
	}

	protected AbstractEffect[] _GetClonedEffects()
	{
		AbstractEffect[] array = new AbstractEffect[this.effects.Length];
		for (int i = 0; i < this.effects.Length; i++)
		{
			array[i] = this.effects[i].Clone();
		}
		return array;
	}

	protected virtual void _InjectEffect(IInjectable effect)
	{
	}
}
