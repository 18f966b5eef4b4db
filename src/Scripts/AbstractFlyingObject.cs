/*
 * Base for world objects that report physics contacts as events. _Init attaches a CollisionHandler
 * component to the object's GameObject. Any collision raises collide, while a trigger contact
 * raises trigger only when the other collider maps to a TowerPart whose tag is in _triggerTags.
 * Derived classes raise complete themselves through _OnComplete, and Cleanup detaches both
 * handlers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class AbstractFlyingObject : WorldObject {
    /// <summary>
    /// Tags a trigger contact must carry to count. The constructor seeds the current brick and
    /// tower part tags, and since the list is protected, derived classes can change it.
    /// </summary>
    protected List<string> _triggerTags;

    private CollisionHandler _collisionHandler;

    public AbstractFlyingObject(GameObject startParent = null) : base(startParent) {
        _triggerTags = new List<string>();
        _triggerTags.Add(TowerPartTags.CURRENT_BRICK);
        _triggerTags.Add(TowerPartTags.TOWER_PART);
    }

    public event Action<AbstractFlyingObject> complete;
    public event Action<AbstractFlyingObject> collide;
    public event Action<AbstractFlyingObject> trigger;

    protected override void _Init() {
        base._Init();
        // On a repeated init the old handler is unsubscribed and destroyed first, so one
        // CollisionHandler stays attached and each contact fires the event once.
        if (_initialized && _collisionHandler != null) {
            _collisionHandler.collisionEnter -= _HandleCollisionEnter;
            _collisionHandler.triggerEnter -= _HandleTriggerEnter;
            UnityEngine.Object.Destroy(_collisionHandler);
            _collisionHandler = null;
        }
        _collisionHandler = _gameObject.AddComponent<CollisionHandler>();
        _collisionHandler.collisionEnter += _HandleCollisionEnter;
        _collisionHandler.triggerEnter += _HandleTriggerEnter;
    }

    public override void Cleanup() {
        base.Cleanup();
        if (_collisionHandler != null) {
            _collisionHandler.collisionEnter -= _HandleCollisionEnter;
            _collisionHandler.triggerEnter -= _HandleTriggerEnter;
        }
    }

    protected void _OnComplete() {
        if (complete != null) {
            complete(this);
        }
    }

    protected void _OnCollide() {
        if (collide != null) {
            collide(this);
        }
    }

    protected void _OnTrigger() {
        if (trigger != null) {
            trigger(this);
        }
    }

    private void _HandleCollisionEnter(Collision2D collision) {
        _OnCollide();
    }

    private void _HandleTriggerEnter(Collider2D collider) {
        TowerPart towerPart = TowerPartColliderManager.GetTowerPart(collider);
        if(towerPart != null && _triggerTags.Contains(towerPart.tag)) {
            _OnTrigger();
        }
    }
}
