/*
 * Entry point for playing effects. Instant effects start at once and run side by side, while the
 * rest go through an EffectQueue that plays them in sequence. Both paths meet in
 * _HandleEffectPreStart, which gives pipe-aware effects the runner's single EffectPipe, records
 * them as running and subscribes to their events. Running effects get Update and FixedUpdate ticks
 * from whatever drives the runner, and each one is dropped and cleaned up when it reports finish.
 */
using System;
using System.Collections.Generic;

public class EffectRunner : ICleanup, IFixedUpdatable, IUpdatable
{
    private EffectQueue _effectQueue;
    private EffectPipe _effectPipe;

    /// <summary>
    /// Holds effects between pre-start and finish; busy is true while any remain.
    /// </summary>
    private List<AbstractEffect> _runningEffects = new List<AbstractEffect>();
    /// <summary>
    /// Instant effects stay in this list until Cleanup or Clear runs; finishing does not remove
    /// them.
    /// </summary>
    private List<AbstractEffect> _instantEffects = new List<AbstractEffect>();


    public EffectRunner()
    {
        _effectQueue = new EffectQueue();
        _effectQueue.preStart += _HandleEffectPreStart;
    }

    public event Action<AbstractEffect> preStart;
    public event Action<AbstractEffect> effectComplete;
    public event Action<AbstractEffect> effectFinish;

    public bool busy
    {
        get
        {
            return _runningEffects.Count > 0;
        }
    }


    public void Cleanup()
    {
        _effectQueue.preStart -= _HandleEffectPreStart;
        _effectQueue.Cleanup();

        _CleanupEffects();
    }

    private void _CleanupEffects()
    {
        // The copies guard against the lists changing while handlers run.
        List<AbstractEffect> list = new List<AbstractEffect>(_runningEffects);

        foreach (AbstractEffect e in list)
        {
            e.complete -= _HandleEffectCompleted;
            e.finish -= _HandleEffectFinished;
        }

        List<AbstractEffect> list2 = new List<AbstractEffect>(_instantEffects);

        foreach (AbstractEffect e in list2)
        {
            e.Cleanup();
        }
    }

    public void AddEffect(AbstractEffect effect)
    {
        if (effect.instant == true)
        {
            _instantEffects.Add(effect);
            // Called directly because instant effects bypass the queue and its preStart event.
            _HandleEffectPreStart(effect);

            effect.Start();
        }
        else
        {
            _effectQueue.AddEffect(effect);
        }
    }

    public void Update()
    {
        // Iterates a copy because an effect that finishes during its tick is removed from
        // _runningEffects by _HandleEffectFinished.
        List<AbstractEffect> list = new List<AbstractEffect>(_runningEffects);

        foreach (AbstractEffect e in list)
        {
            if (e is IUpdatable && e.finished == false)
            {
                (e as IUpdatable).Update();
            }
        }
    }

    public void FixedUpdate()
    {
        List<AbstractEffect> list = new List<AbstractEffect>(_runningEffects);

        foreach (AbstractEffect e in list)
        {
            if (e is IFixedUpdatable && e.finished == false)
            {
                (e as IFixedUpdatable).FixedUpdate();
            }
        }
    }

    public void Clear()
    {
        _effectQueue.Clear();
        _CleanupEffects();

        _runningEffects = new List<AbstractEffect>();
        _instantEffects = new List<AbstractEffect>();
    }

    private void _OnPreStart(AbstractEffect effect)
    {
        if (preStart != null)
        {
            preStart(effect);
        }
    }

    private void _OnEffectComlete(AbstractEffect effect)
    {
        if (effectComplete != null)
        {
            effectComplete(effect);
        }
    }

    private void _OnEffectFinish(AbstractEffect effect)
    {
        if (effectFinish != null)
        {
            effectFinish(effect);
        }
    }

    protected void _HandleEffectPreStart(AbstractEffect effect)
    {
        if (effect is IEffectPipeInjectable)
        {
            // Created on first need and shared by every pipe-aware effect afterwards. Clear leaves
            // it in place, so its entries persist unless an effect clears them.
            if (_effectPipe == null)
            {
                _effectPipe = new EffectPipe();
            }
            (effect as IEffectPipeInjectable).SetEffectPipe(_effectPipe);
        }

        _runningEffects.Add(effect);

        effect.complete += _HandleEffectCompleted;
        effect.finish += _HandleEffectFinished;

        _OnPreStart(effect);
    }

    protected void _HandleEffectCompleted(AbstractEffect effect)
    {
        effect.complete -= _HandleEffectCompleted;

        _OnEffectComlete(effect);
    }

    protected void _HandleEffectFinished(AbstractEffect effect)
    {
        effect.finish -= _HandleEffectFinished;

        if (_runningEffects.Contains(effect))
        {
            _runningEffects.Remove(effect);
        }

        _OnEffectFinish(effect);

        // Once an effect finishes, the runner owns its cleanup; listeners receive effectFinish
        // before that happens.
        effect.Cleanup();
    }
}
