using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for anything stacked in the tower. It tracks position in game-world space, velocity from
/// its own or a parent rigid body, and at most one attached beam.
/// </summary>
public class TowerPart : WorldObject
{
    public event System.Action<TowerPart> towerPartSplash;
    public event Action<TowerPart, string> addBeam;
    public event Action<TowerPart> removeBeam;

    // Movement state.
    private const float _FALLING_SPEED = -3f;
    private const float _INSTABLE_SPEED = 0.5f;
    public bool ignoreInHeightCalculations;

    /// <summary>
    /// Registered with TowerPartColliderManager so that physics hits can be mapped back to this
    /// part.
    /// </summary>
    public Collider2D[] colliders
    {
        get;
        private set;
    }
    
    protected float _scale = 1;
    public float scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _SetScale(value);
        }
    }

    public float maxDistanceFromCenter
    {
        get;
        private set;
    }

    public float top
    {
        get
        {
            return _GetTop();
        }
    }

    public float bottom
    {
        get
        {
            return _GetBottom();
        }
    }

    public float width
    {
        get
        {
            return _GetWidth();
        }
    }

    public float height
    {
        get
        {
            return _GetHeight();
        }
    }
    
    /// <summary>
    /// Read from the cached position, so x and y only change when _UpdatePositionObjects runs.
    /// </summary>
    public float x
    {
        get
        {
            return _cachedLocalPosition.x;
        }
    }

    public float y
    {
        get
        {
            return _cachedLocalPosition.y;
        }
    }

    public Vector2 velocity
    {
        get
        {
            return _GetVelocity();
        }
        set
        {
            _SetVelocity(value);
        }
    }

    protected float _initialMass = 1;
    /// <summary>
    /// Reads 0 without a rigid body. Writes are then dropped.
    /// </summary>
    public float mass
    {
        get
        {
            return _hasRigidBody ? _rigidBody.mass : 0f;
        }
        set
        {
            if (_hasRigidBody) {
                _rigidBody.mass = value;
            }
        }
    }

    public Vector3 graphicLocalPosition
    {
        get
        {
            return _hasGraphic ? _graphic.transform.localPosition : Vector3.zero;
        }
        set
        {
            if (_hasGraphic) {
                _graphic.transform.localPosition = value;
            }
        }
    }

    public Quaternion graphicLocalRotation
    {
        get
        {
            return _hasGraphic ? _graphic.transform.localRotation : Quaternion.identity;
        }
        set
        {
            if (_hasGraphic) {
                _graphic.transform.localRotation = value;
            }
        }
    }

    private bool _outOfScreen;
    public bool outOfScreen
    {
        get
        {
            return _outOfScreen;
        }
        set
        {
            _SetOutOfScreen(value);
        }
    }

    public string tag
    {
        get
        {
            return hasGameObject ? _gameObject.tag : null;
        }
    }
    
    protected Transform _gameWorldTransform;
    protected bool _hasGameWorldTransform;
    protected bool _parentIsGameWorldTransform;
    public Transform gameWorldTransform
    {
        get
        {
            return _gameWorldTransform;
        }
        set
        {
            _SetGameWorldTransform(value);
        }
    }

    public bool isFalling
    {
        get
        {
            return _GetIsFalling();
        }
    }

    public bool isInstable
    {
        get
        {
            return _GetIsInstable();
        }
    }

    protected GameObject _graphic;
    protected bool _ignoreInHeightCalculations;

    protected bool _hasGraphic;
    protected Rigidbody2D _rigidBody, _parentRigidBody;
    protected bool _hasRigidBody, _hasParentRigidBody;

    private Vector2 _velocity;
    private GameObject _beamObject;
    

    public TowerPart(GameObject startParent = null) : base(startParent)
    {
    }

    protected override void _Init()
    {
        base._Init();

        _parentIsGameWorldTransform = _hasGameWorldTransform && _gameObject.transform.parent == gameWorldTransform;

        // Base value. _SetScale multiplies it by the scale.
        maxDistanceFromCenter = 2.237f;

        // The rigid body may sit on an ancestor rather than on this object.
        _rigidBody = WBTools.FindComponentInParent<Rigidbody2D>(_gameObject, true);
        _hasRigidBody = _rigidBody != null;
        if (_hasRigidBody) {
            // Scaling is based on this original mass. Example: mass 2 at scale 1.5 gives 3, and
            // scale 1 restores 2.
            _initialMass = mass;
        }

        // With no "Graphic" child the root object is used. Adopted graphics and outOfScreen then
        // act on the whole part.
        _graphic = WBTools.FindChildByName(gameObject, "Graphic");
        if (_graphic == null) {
            _graphic = _gameObject;
        }
        _hasGraphic = _graphic != null;

        // Throws if the object has no "Collider" child.
        _UpdateColliders();
    }

    public virtual void Remove(bool countAsBrickCount)
    {
        Cleanup();
    }

    public override void Cleanup()
    {
        // Flags are cleared first so that later property access skips the released objects. The
        // beam is removed without raising removeBeam.
        _hasGraphic = false;

        _rigidBody = null;
        _hasRigidBody = false;

        RemoveBeam(false);

        MaterialUtil.CleanupMaterials(this);
        
        base.Cleanup();
    }

    public override void Update()
    {
        base.Update();

        // Once the game object is gone, the flags are re-derived from the references. Destroyed
        // Unity objects compare equal to null.
        if (!hasGameObject)
        {
            _hasGraphic = _graphic != null;
            _hasRigidBody = _rigidBody != null;
            _hasParentRigidBody = _parentRigidBody != null;
        }
    }

    public void SetTag(string tag)
    {
        if (hasGameObject)
        {
            WBTools.SetTagRecursively(_gameObject, tag);
        }
    }

    public void AddGraphic(GameObject go, bool setMaterial = true, bool useSharedMaterial = true)
    {
        if (_hasGraphic && setMaterial)
        {
            Material mat = null;
            // The shared material is used as is. An instance material is recorded with
            // MaterialUtil so that Cleanup can release it.
            if (useSharedMaterial)
            {
                mat = _graphic.GetComponent<Renderer>().sharedMaterial;
            }
            else
            {
                mat = _graphic.GetComponent<Renderer>().material;
                MaterialUtil.AddMaterial(this, mat);
            }

            List<Renderer> renderers = WBTools.GetComponentsRecursively<Renderer>(go);
            foreach (Renderer r in renderers)
            {
                r.material = mat;
            }
        }

        // Parenting under the graphic makes the added object hide along with outOfScreen.
        if (_hasGraphic)
            go.transform.SetParent(_graphic.transform);
    }
    
    public GameObject AddBeam(string resourceName)
    {
        // Only one beam at a time. Replacing a beam raises removeBeam, then addBeam.
        if (_beamObject != null)
        {
            RemoveBeam();
        }

        _beamObject = Singleton<ResourceManager>.instance.InstantiateByName(resourceName);
        WBTools.SetLayerRecursively(_beamObject, layer, WBTools.LayerType.ANY);

        // The beam keeps following this part through FollowTowerpartBehaviour.
        FollowTowerpartBehaviour followTowerpartBehaviour = _beamObject.AddComponent<FollowTowerpartBehaviour>();
        followTowerpartBehaviour.target = this;

        _OnAddBeam(resourceName);

        return _beamObject;
    }

    public void RemoveBeam(bool dispatchEvent = true)
    {
        if (_beamObject != null) {
            GameObject.Destroy(_beamObject);
            _beamObject = null;

            if (dispatchEvent) {
                _OnRemoveBeam();
            }
        }
    }

    public void OnTowerPartSplash()
    {
        if (towerPartSplash != null)
        {
            towerPartSplash(this);
        }
    }

    public void AddParentRigidBody(Rigidbody2D parent)
    {
        _parentRigidBody = parent;
        // Used for velocity only when the part has no rigid body of its own.
        _hasParentRigidBody = true;
    }

    public void RemoveParentRigidbody()
    {
        _hasParentRigidBody = false;
        _parentRigidBody = null;
    }

    protected override void _UpdatePositionObjects()
    {
        if (hasGameObject) {
            // When the part sits deeper than a direct child of the game-world transform, its
            // position is converted into that transform's space.
            if (_hasGameWorldTransform && !_parentIsGameWorldTransform) {
                _cachedLocalPosition = gameWorldTransform.InverseTransformPoint(_gameObject.transform.position);
            } else {
                _cachedLocalPosition = _gameObject.transform.localPosition;
            }

            _cachedGlobalPosition = _gameObject.transform.position;
        }
    }

    protected void _ClearColliders()
    {
        if (colliders != null)
        {
            TowerPartColliderManager.ClearColliders(colliders);
            colliders = null;
        }
    }

    protected void _UpdateColliders()
    {
        GameObject colliderObject = WBTools.FindChildByName(gameObject, "Collider");

        if (colliderObject == null)
        {
            throw new Exception("brickObject does not contain child 'Collider'.");
        }

        // Includes colliders on nested children. All of them map back to this part.
        colliders = colliderObject.GetComponentsInChildren<Collider2D>();
        TowerPartColliderManager.RegisterTowerPart(colliders, this);
    }
    
    private void _OnAddBeam(string resourceName)
    {
        if (addBeam != null) {
            addBeam(this, resourceName);
        }
    }

    private void _OnRemoveBeam()
    {
        if (removeBeam != null) {
            removeBeam(this);
        }
    }
    
    protected override void _HandleObjectDestroyed()
    {
        base._HandleObjectDestroyed();

        _hasRigidBody = false;
        _hasGraphic = false;
        // The parent rigid body belongs to another object and may still exist.
        _hasParentRigidBody = _parentRigidBody != null; ;
    }

    protected virtual float _GetTop()
    {
        return y;
    }

    protected virtual float _GetBottom()
    {
        return y;
    }

    /// <summary>
    /// Base parts report zero size. Subclasses override these getters.
    /// </summary>
    protected virtual float _GetWidth()
    {
        return 0f;
    }

    protected virtual float _GetHeight()
    {
        return 0f;
    }

    protected void _SetScale(float value)
    {
        _scale = value;
        mass = scale * _initialMass;
        // Example: scale 2 gives 4.474.
        maxDistanceFromCenter = 2.237f * _scale;

        if (hasGameObject)
        {
            // z stays 1 so that only the 2D footprint scales.
            _gameObject.transform.localScale = new Vector3(value, value, 1.0f);
        }
    }

    protected virtual void _SetGameWorldTransform(Transform value)
    {
        _gameWorldTransform = value;
        _hasGameWorldTransform = _gameWorldTransform != null;
        _parentIsGameWorldTransform = _hasGameWorldTransform && _gameObject.transform.parent == gameWorldTransform;
    }

    private void _SetVelocity(Vector2 value)
    {
        // Priority: own rigid body, then parent rigid body, then the stored value.
        if (_hasRigidBody) {
            _rigidBody.velocity = value;
        } else if (_hasParentRigidBody) {
            _parentRigidBody.velocity = value;
        } else {
            _velocity = value;
        }
    }

    private Vector2 _GetVelocity()
    {
        if (_hasRigidBody) {
            return _rigidBody.velocity;
        }

        if (_hasParentRigidBody) {
            return _parentRigidBody.velocity;
        }

        return _velocity;
    }

    private bool _GetIsFalling()
    {
        return velocity.y < _FALLING_SPEED;
    }

    private bool _GetIsInstable()
    {
        return velocity.magnitude > _INSTABLE_SPEED;
    }

    private void _SetOutOfScreen(bool value)
    {
        // Only a change of state toggles the graphic.
        if (_outOfScreen != value) {
            _outOfScreen = value;

            if (_hasGraphic) {
                _graphic.SetActive(!_outOfScreen);
            }
        }
    }
}
