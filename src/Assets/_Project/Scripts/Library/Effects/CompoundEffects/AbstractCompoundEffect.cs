/*
 * Base for effects made of child effects run by an EffectRunner created on Start. Each child
 * passes through _PreAddEffect before it is queued. Just before the runner starts a child, every
 * registered injector is applied to it and this effect subscribes to its complete and finish
 * events, which subclasses handle through the virtual hooks. Update and FixedUpdate forward to the
 * runner and then to the subclass hooks, and Cleanup cleans the runner and unsubscribes from every
 * child.
 */
using System.Collections.Generic;

public abstract class AbstractCompoundEffect : AbstractEffect, IFixedUpdatable, IUpdatable
{
	public AbstractEffect[] effects { get; protected set; }
	public bool handleInjection { get; protected set; }

	protected EffectRunner _effectRunner;
	private List<IInjector> _injectors = new List<IInjector>();

	public AbstractCompoundEffect(AbstractEffect[] effectsIn, bool instantIn = false, string targetIn = null, bool handleInjectionIn = false) : base(instantIn, targetIn)
	{
		effects = effectsIn;
		handleInjection = handleInjectionIn;
	}

	protected override void _Cleanup()
	{
		if (_effectRunner != null)
		{
			_effectRunner.preStart -= _HandleEffectPreStart;
			_effectRunner.Cleanup();
		}

		foreach (AbstractEffect effect in effects)
		{
			effect.complete -= _HandleEffectComplete;
			effect.finish -= _HandleEffectFinish;
		}
	}

	public void Update()
	{
		if (_effectRunner != null)
		{
			_effectRunner.Update();
		}
		_Update();
	}

	public void FixedUpdate()
	{
		if (_effectRunner != null)
		{
			_effectRunner.FixedUpdate();
		}
		_FixedUpdate();
	}

	public void AddInjector(IInjector injector)
	{
		_injectors.Add(injector);
	}

	protected override void _Start()
	{
		// Each Start creates a new runner; before Start the runner is null, so Update and
		// FixedUpdate only call the subclass hooks.
		_effectRunner = new EffectRunner();
		_effectRunner.preStart += _HandleEffectPreStart;

		_FillEffectsRunner();
	}

	protected virtual void _FillEffectsRunner()
	{
		foreach (AbstractEffect effect in effects)
		{
			_AddEffect(effect);
		}
	}

	protected void _AddEffect(AbstractEffect effect)
	{
		_PreAddEffect(effect);
		_effectRunner.AddEffect(effect);
	}

	protected virtual void _PreAddEffect(AbstractEffect effect)
	{}

	protected AbstractEffect[] _GetClonedEffects()
	{
		// Each child is cloned through its own Clone, so a child type that does not override Clone
		// throws here.
		AbstractEffect[] newEffects = new AbstractEffect[effects.Length];
		for (int i = 0; i < effects.Length; i++)
		{
			newEffects[i] = effects[i].Clone();
		}
		return newEffects;
	}

	protected virtual void _Update()
	{}

	protected virtual void _FixedUpdate()
	{}

	void _HandleEffectPreStart(AbstractEffect effect)
	{
		if (_injectors.Count > 0)
		{
			// Injectors are applied in the order they were added, and the count is read once.
			for (int i = 0, count = _injectors.Count; i < count; i++)
			{
				IInjector injector = _injectors[i];
				InjectionUtil.InjectEffect(injector, effect);
			}
		}

		// Children are listened to only once the runner reaches them; _Cleanup unsubscribes from
		// all children, and removing a handler that was never added is a no-op in C#.
		effect.complete += _HandleEffectComplete;
		effect.finish += _HandleEffectFinish;
	}

	protected virtual void _HandleEffectComplete(AbstractEffect effect)
	{}

	protected virtual void _HandleEffectFinish(AbstractEffect effect)
	{}
}
