/*
 * Runs queued effects one at a time in the order they were added: each effect's complete event
 * starts the next one. preStart fires just before each start, so the owner can inject the effect
 * and track it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EffectQueue : ICleanup
{
    private List<AbstractEffect> _effects = new List<AbstractEffect>();
    /// <summary>
    /// Index of the running or last run effect; only Clear moves it back.
    /// </summary>
    private int _currentEffectIndex = 0;
    private bool _running = false;


    public EffectQueue()
    {

    }

    public event Action<AbstractEffect> preStart;

    public bool busy
    {
        get
        {
            return _running;
        }
    }    


    public void Cleanup()
    {
        _CleanupEffects();
    }

    private void _CleanupEffects()
    {
        foreach (AbstractEffect e in _effects)
        {
            if (e != null)
            {
                e.complete -= _HandleEffectComplete;
                e.Cleanup();
            }
        }
    }

    public void AddEffect(AbstractEffect effect)
    {
        _effects.Add(effect);

        // When idle, the index still points at the last run effect, so it steps to the new one:
        // after effect 0 completes, adding a second gives Count 2 and index 1. On an empty list it
        // stays 0.
        if (_running == false)
        {
            if (_currentEffectIndex < _effects.Count - 1)
            {
                _currentEffectIndex++;
            }

            _StartCurrentEffect();
        }
    }

    public void Clear()
    {
        _CleanupEffects();

        _running = false;
        _effects = new List<AbstractEffect>();
        _currentEffectIndex = 0;
    }

    private void _StartCurrentEffect()
    {
        _running = true;

        AbstractEffect effect = _effects[_currentEffectIndex];

        _OnPreStart(effect);
        
        effect.complete += _HandleEffectComplete;
        effect.Start();
    }
        
    private void _OnPreStart(AbstractEffect effect)
    {
        if (preStart != null)
        {
            preStart(effect);   
        }
    }

    private void _HandleEffectComplete(AbstractEffect effect)
    {
        effect.complete -= _HandleEffectComplete;

        _running = false;

        // With nothing left, the queue goes idle until AddEffect is called again.
        if (_currentEffectIndex < _effects.Count - 1)
        {
            _currentEffectIndex++;

            _StartCurrentEffect();
        }
    }
}
