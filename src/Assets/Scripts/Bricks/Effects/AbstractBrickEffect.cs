/*
 * Base for visual effects attached to a brick, driven by the _active flag: switching it on calls
 * _AddEffect, switching it off calls _RemoveEffect, which by default destroys the skin. SetBrick
 * subscribes to the brick's remove event so the effect cleans itself up when the brick goes, and
 * Cleanup unsubscribes, removes the effect and raises removed.
 */
using System;
using UnityEngine;

public class AbstractBrickEffect : IInjectable, ICleanup, IUpdatable {

    public event Action<AbstractBrickEffect> removed;
    public GameObject container { protected get; set; }

    protected Brick _brick;
    protected GameObject _skin;
    protected bool _hasBrick;
    
    /// <summary>
    /// Setting the same value again does nothing; only a change runs the add or remove hook.
    /// </summary>
    protected bool _active {
        get { return __active; }
        set { _SetActive(value); }
    }
    private bool __active;
    
    public AbstractBrickEffect() {

    }

    public virtual void Cleanup() {
        if (_brick != null) {
            _brick.remove -= _HandleBrickRemoved;
        }
        
        // Runs whether or not the effect is active, destroying any remaining skin.
        _RemoveEffect();
        _OnRemoved();
    }

    /// <summary>
    /// Subscribes before _hasBrick is computed, so brick must not be null.
    /// </summary>
    public virtual void SetBrick(Brick brick) {
        _brick = brick;
        _brick.remove += _HandleBrickRemoved;

        _hasBrick = _brick != null;
    }

    public virtual void Update() {
    }

    public virtual void FixedUpdate() {
    }
    
    protected virtual void _AddEffect() {
    }

    protected virtual void _RemoveEffect() {
        if (_skin != null) {
            UnityEngine.Object.Destroy(_skin);
        }
    }

    private void _OnRemoved() {
        if (removed != null) {
            removed(this);
        }
    }
    
    private void _HandleBrickRemoved(WorldObject worldObject) {
        Cleanup();
    }

    private void _SetActive(bool value) {
        bool old = __active;

        __active = value;
        
        if (_active && !old) {
            _AddEffect();
        }
        else if (!_active && old) {
            _RemoveEffect();
        }
    }
}
