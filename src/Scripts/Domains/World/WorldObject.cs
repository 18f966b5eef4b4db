/*
 * Wraps a Unity GameObject that can be attached, swapped or lost later, and exposes its transform
 * through properties that stay usable while no object is attached. When hasGameObject is false,
 * scale and rotation getters return zero or identity. Position getters return values cached by
 * _UpdatePositionObjects, which runs in SetGameObject and in each Update. SetGameObject destroys
 * any previous object and carries its position, scale, local rotation and tag onto the new one. It
 * also hooks an ObjectDestroyedChecker so that outside destruction clears hasGameObject, and
 * raises init only on the first call; Cleanup destroys the object and raises remove.
 */
using System;
using UnityEngine;

public class WorldObject : ICleanup, IFixedUpdatable, IUpdatable {
  public event Action<WorldObject> remove;
  public event Action<WorldObject> init;

  public event Action<WorldObject, string> showEffect;

  protected Vector3 _cachedLocalPosition = Vector3.zero;
  protected Vector3 _cachedGlobalPosition = Vector3.zero;

  protected GameObject _gameObject;
  public GameObject gameObject {
    get {
      return _gameObject;
    }
  }

  public bool hasGameObject { get; protected set; }

  /// <summary>
  /// The parent that _Init applies each time a game object is set.
  /// </summary>
  private GameObject _startParent;

  private ObjectDestroyedChecker _objectDestroyedChecker;

  /// <summary>
  /// Set after the first SetGameObject and never cleared, so the init event fires once per
  /// instance. This is distinct from the initialized property, which reports hasGameObject.
  /// </summary>
  protected bool _initialized;

  public int layer {
    get {
      return hasGameObject ? _gameObject.layer : -1;
    }

    set {
      _SetLayer(value);
    }
  }

  public Vector3 localPosition {
    get {
      return _cachedLocalPosition;
    }

    set {
      _SetLocalPosition(value);
    }
  }

  public Vector3 globalPosition {
    get {
      return _cachedGlobalPosition;
    }

    set {
      _SetGlobalPosition(value);
    }
  }

  public Vector3 localScale {
    get {
      return hasGameObject ? _gameObject.transform.localScale : Vector3.zero;
    }

    set {
      if(hasGameObject) {
        _gameObject.transform.localScale = value;
      }
    }
  }

  public Quaternion rotation {
    get {
      return hasGameObject ? _gameObject.transform.rotation : Quaternion.identity;
    }

    set {
      if(hasGameObject) {
        _gameObject.transform.rotation = value;
      }
    }
  }

  public Quaternion localRotation {
    get {
      return hasGameObject ? _gameObject.transform.localRotation : Quaternion.identity;
    }

    set {
      if(hasGameObject) {
        _gameObject.transform.localRotation = value;
      }
    }
  }

  public Transform parent {
    get {
      return hasGameObject ? _gameObject.transform.parent : null;
    }
  }

  public bool initialized {
    get {
      return hasGameObject;
    }
  }

  public WorldObject(GameObject startParent = null) {
    _startParent = startParent;
  }

  protected virtual void _Init() {
    if(_startParent != null) {
      _gameObject.transform.SetParent(_startParent.transform);
    }
  }

  /// <summary>
  /// Raises remove whether or not a game object was attached. The checker is unhooked first, so
  /// _HandleObjectDestroyed is no longer subscribed when the object is destroyed.
  /// </summary>
  public virtual void Cleanup() {
    if(_gameObject != null) {
      if(_objectDestroyedChecker != null) {
        _objectDestroyedChecker.objectDestroyed -= _HandleObjectDestroyed;
      }

      _gameObject.SetActive(false);
      GameObject.Destroy(_gameObject);
      _gameObject = null;

      hasGameObject = false;
    }

    _OnRemove();
  }

  public void SetGameObject(GameObject gameObject) {
    if(_gameObject != null) {
      if(_objectDestroyedChecker != null) {
        _objectDestroyedChecker.objectDestroyed -= _HandleObjectDestroyed;
      }

      // Captures the old object's world position, scale, local rotation and tag before it is
      // destroyed. They are then written onto the incoming object, here the parameter that shadows
      // the gameObject property.
      Vector3 pos = _gameObject.transform.position;
      Vector3 scale = _gameObject.transform.localScale;
      Quaternion localRotation = _gameObject.transform.localRotation;
      string tag = _gameObject.tag;

      _gameObject.SetActive(false);

      // An object carrying a NetworkObject is removed through that component's Destroy instead of
      // GameObject.Destroy.
      if(_gameObject.GetComponent<NetworkObject>() != null) {
        _gameObject.GetComponent<NetworkObject>().Destroy();
      }else {
        GameObject.Destroy(_gameObject);
      }

      gameObject.transform.position = pos;
      gameObject.transform.localScale = scale;
      gameObject.transform.localRotation = localRotation;
      WBTools.SetTagRecursively(gameObject, tag);
    }

    _gameObject = gameObject;
    hasGameObject = _gameObject != null;

    if(hasGameObject) {
      // Reuses an existing checker or adds one, so every attached object reports its destruction
      // back here.
      _objectDestroyedChecker = _gameObject.GetComponent<ObjectDestroyedChecker>();
      if(_objectDestroyedChecker == null) {
        _objectDestroyedChecker = _gameObject.AddComponent<ObjectDestroyedChecker>();
      }

      _objectDestroyedChecker.objectDestroyed += _HandleObjectDestroyed;
    }

    // _Init reparents under the start parent using Transform.SetParent's default of keeping the
    // world position. Only after that are the cached positions read, so the local cache reflects
    // the new parent.
    _Init();
    _UpdatePositionObjects();

    if(!_initialized) {
      _OnInit();
    }

    _initialized = true;
  }

  /// <summary>
  /// The effect is created at this object's local position under the same parent, so it appears at
  /// the same spot, and it takes this object's layer. privateEffect skips the showEffect event.
  /// </summary>
  public void ShowEffect(string resourceName, bool privateEffect = false) {
    GameObject parentObject = null;
    if(_gameObject.transform.parent != null) {
      parentObject = _gameObject.transform.parent.gameObject;
    }

    GameObject effect = Singleton<ResourceManager>.instance.InstantiateByName(
      resourceName, _gameObject.transform.localPosition, parentObject
    );
    WBTools.SetLayerRecursively(effect, layer, WBTools.LayerType.ANY);

    if(!privateEffect) {
      _OnShowEffect(resourceName);
    }
  }

  public void SetParent(Transform transform, bool worldPositionStays = false) {
    if(hasGameObject) {
      _gameObject.transform.SetParent(transform, worldPositionStays);
    }
  }

  public virtual void Update() {
    _UpdatePositionObjects();
  }

  public virtual void FixedUpdate() {

  }

  protected virtual void _UpdatePositionObjects() {
    if(hasGameObject) {
      _cachedLocalPosition = _gameObject.transform.localPosition;
      _cachedGlobalPosition = _gameObject.transform.position;
    }
  }

  private void _OnRemove() {
    if(remove != null) {
      remove(this);
    }
  }

  private void _OnInit() {
    if(init != null) {
      init(this);
    }
  }

  private void _OnShowEffect(string resourceName) {
    if(showEffect != null) {
      showEffect(this, resourceName);
    }
  }

  /// <summary>
  /// Keeps the _gameObject reference but clears hasGameObject, so the guarded getters and setters
  /// stop touching the destroyed object.
  /// </summary>
  protected virtual void _HandleObjectDestroyed() {
    _objectDestroyedChecker.objectDestroyed -= _HandleObjectDestroyed;
    hasGameObject = false;
  }

  private void _SetLayer(int value) {
    if(hasGameObject) {
      WBTools.SetLayerRecursively(_gameObject, value, WBTools.LayerType.ANY);
    }
  }

  /// <summary>
  /// The cache is written even without a game object, so the getter returns the last value set
  /// until a transform refreshes it.
  /// </summary>
  private void _SetLocalPosition(Vector3 value) {
    if(hasGameObject) {
      _gameObject.transform.localPosition = value;
    }
    _cachedLocalPosition = value;
  }

  private void _SetGlobalPosition(Vector3 value) {
    if(hasGameObject) {
      _gameObject.transform.position = value;
    }
    _cachedGlobalPosition = value;
  }
}
