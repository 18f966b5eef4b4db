/*
 * Starts one wrapped base effect only after every registered dependee effect has raised complete.
 * Each dependee completion removes that dependee from the list and retries the start. Once the
 * list is empty and this effect has been started, the base effect's complete and finish events are
 * hooked and it starts. Cleanup unhooks whatever handlers remain.
 */
using System.Collections.Generic;

public class DependentEffect : CompoundAndEffect, IDependentEffect
{
    private AbstractEffect _baseEffect;
    public List<AbstractEffect> dependeeEffects { get; private set; }

    public DependentEffect(AbstractEffect baseEffect, AbstractEffect dependeeEffect, bool instantIn = false, string targetIn = null)
        : base(new AbstractEffect[] { baseEffect }, instantIn, targetIn)
    {
        _baseEffect = baseEffect;

        dependeeEffects = new List<AbstractEffect>();
        AddDependeeEffect(dependeeEffect);
    }

    public DependentEffect(AbstractEffect baseEffect, bool instantIn = false, string targetIn = null)
        : base(new AbstractEffect[] { baseEffect }, instantIn, targetIn)
    {
        _baseEffect = baseEffect;

        dependeeEffects = new List<AbstractEffect>();
    }

    protected override void _Cleanup()
    {
        foreach (AbstractEffect effect in dependeeEffects)
        {
            effect.complete -= _HandleComplete;
        }

        if (_baseEffect != null)
        {
            _baseEffect.complete -= _HandleEffectComplete;
        }

        base._Cleanup();
    }

    public void AddDependeeEffect(AbstractEffect effect)
    {
        dependeeEffects.Add(effect);
        effect.complete += _HandleComplete;
    }

    public override AbstractEffect Clone()
    {
        // The clone copies only the base effect; dependees are not carried over, so it starts as
        // soon as it is started.
        return new DependentEffect(_baseEffect.Clone(), instant, target);
    }

    public override string ToString()
    {
        if (_baseEffect != null && dependeeEffects != null && dependeeEffects.Count > 0)
        {
            // Only the first dependee is shown.
            return $"DependentEffect[base={_baseEffect}, dependeeEffect={dependeeEffects[0]}]";
        }

        return $"DependentEffect";
    }

    protected override void _Start()
    {
        // Both checks matter. With two dependees, the first completion leaves a count of 1 and
        // nothing starts, and the second completion leaves 0. If both finish before this effect
        // starts, _started is false and the base effect waits.
        if (dependeeEffects.Count == 0 && _started)
        {
            _baseEffect.complete += _HandleEffectComplete;
            _baseEffect.finish += _HandleEffectFinish;
            _baseEffect.Start();
        }
    }

    private void _HandleComplete(AbstractEffect effect)
    {
        // Unsubscribing first means a dependee that completes again does not run this handler a
        // second time.
        effect.complete -= _HandleComplete;
        dependeeEffects.Remove(effect);
        _Start();
    }
}
