/*
 * Wraps one brick GameObject for the brick editor and tower, on top of TowerPart. Its collision
 * handler's events and the movement controller's rotation event are forwarded as the brick's own
 * events. While physical, Update tracks stability from rigidbody velocity and ticks a list of
 * modifiers each frame. Children, material and animation state are cached in fields so that _Init
 * can reapply them when the game object is rebuilt. Top, bottom, width and height come from
 * collider bounds, recomputed at most once per frame. BrickChildStruct describes one child
 * resource attached under the brick's graphic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using DG.Tweening;

public class Brick : TowerPart {

    public const string CURRENT_BRICK_TAG = "currentBrick";
    public const string ROTATE_TRIGGERS_TAG = "rotateTriggers";
    public const string UNDEFINED_TAG = "undefined";
    public const string TOWER_TAG = "tower";

    /// <summary>
    /// Handed to the movement controller in _Init and added back twice to the cached width and
    /// height, one amount for each side.
    /// </summary>
    private const float _COLLISION_SHAPE_SHRINK_AMOUNT = 0.15f;
    private const float _DEFAULT_FRICTION = 0.4f;
    /// <summary>
    /// A brick counts as stable once both velocity components stay below _STABLE_VELOCITY for
    /// _STABLE_TIME seconds in a row.
    /// </summary>
    private const float _STABLE_VELOCITY = .5f;
    private const float _STABLE_TIME = 1f;
    /// <summary>
    /// Change limits since the last bounds recompute: position distance, degrees of z rotation, and
    /// scale. IsTopBrick also uses _SCALE_THRESHOLD as its ray step.
    /// </summary>
    private const float _MOVEMENT_THRESHOLD = 0.05f;
    private const float _ROTATTION_THRESHOLD = 3f;
    private const float _SCALE_THRESHOLD = 0.1f;

    public event Action<Brick, Collision2D> collisionEnter;
    public event Action<Brick> collisionExit;
    public event Action brickAddedToTower;

    public event Action<Brick> makePhysical;
    public event Action<Brick, bool> solidChanged;
    public event Action<AbstractBrickModifier> modifierApply;
    public event Action<AbstractBrickModifier, int> modifierRemove;
    public event Action<Brick, string> animate;
    public event Action<Brick> brickStabilised;
    public event Action<TowerPart, BrickChildStruct, int> addChild;
    public event Action<TowerPart, string> removeChild;

    public event Action brickRotated;

    public BrickMovementController brickMovementController{ get; private set;}

    public string resourceId{ get; private set;}

    public bool physical{ get; private set;}

    public bool stable{ get; private set;}

    public bool hasBeenStable{ get; private set;}

    /// <summary>
    /// Reads 1 when there is no rigidbody, and writes are dropped in that case.
    /// </summary>
    public float gravityScale {
        get{
            return _hasRigidBody ? _rigidBody.gravityScale : 1;
        }
        set{
            if(_hasRigidBody){
                _rigidBody.gravityScale = value;
            }
        }
    }
    public bool solid{
        get {
            return _solid;
        }
        set {
            _SetSolid(value);
        }
    }
    public bool allowCollision{
        get{
            return _allowCollision;
        }
        set{
            _SetAllowCollision(value);
        }
    }

    public float zRotation{
        get{
            return hasGameObject ? _gameObject.transform.rotation.eulerAngles.z : 0;
        }
    }

    public bool dead{ get; private set; }

    public bool paused{
        get{
            return _paused;
        }
        set{
            _SetPaused(value);
        }
    }

    public GameObject graphic{
        get {
            return _graphic;
        }
    }

    public PhysicsMaterial2D physicsMaterial{
        set{
            _SetPhysicsMaterial(value);
        }
    }

    /// <summary>
    /// True only when a game object exists and its name contains "[TEMP]".
    /// </summary>
    public bool hasTempGameObject{
        get{
            return hasGameObject && _gameObject.name.IndexOf("[TEMP]") != -1;
        }
    }

    private CollisionHandler _brickCollisionHandler;
    /// <summary>
    /// Cleared in Update and set by _UpdateBounds, so bounds are computed at most once per frame.
    /// </summary>
    private bool _updatedBoundsThisFrame;
    /// <summary>
    /// Sentinels that hold until the first recompute.
    /// </summary>
    private float _cachedTop = float.MinValue;
    private float _cachedBottom = float.MaxValue;
    private float _cachedWidth, _cachedHeight;
    private Vector3 _prevPos = Vector3.zero;
    private float _prevZRotation, _prevScale;
    /// <summary>
    /// Maps a resource name to its instantiated child. _cachedBrickChildStructs keeps the
    /// descriptions so _Init can raise addChild again.
    /// </summary>
    private Dictionary<string, GameObject> _children = new Dictionary<string, GameObject>();
    private List<BrickChildStruct> _cachedBrickChildStructs = new List<BrickChildStruct>();
    private float _colliderSizeShrinkAmount;
    private bool _allowStabilize = true;
    private List<AbstractBrickModifier> _modifiers;
    private bool _solid;
    private bool _paused;
    private bool _allowCollision;
    private float _stableTimer;
    private string _animationStateName;
    private Material _material;
    private Tweener _moveUpTweener;

    public Brick(string resourceIdIn, GameObject startParent = null) :base(startParent){
        resourceId = resourceIdIn;
        _modifiers = new List<AbstractBrickModifier>();
    }
    /// <summary>
    /// Rebuilds all wiring for the current _gameObject: collider layers, collision subscriptions,
    /// movement controller, physics, modifiers, children, material, animation and bounds.
    /// </summary>
    protected override void _Init(){
        base._Init();

        foreach(Collider2D collider in colliders){
            WBTools.SetLayerRecursively(collider.gameObject, this.gameObject.layer, WBTools.LayerType.ANY);
        }

        _brickCollisionHandler = _gameObject.GetComponent<CollisionHandler>();
        _brickCollisionHandler.collisionEnter += _HandleCollisionEnter;
        _brickCollisionHandler.collisionExit += _HandleCollisionExit;

        // Unsubscribes from the previous controller before replacing it, so that controller's
        // rotations stop reaching this brick.
        if(brickMovementController != null){
            brickMovementController.brickRotated -= _HandleBrickRotated;
            brickMovementController = null;
        }

        brickMovementController = _gameObject.GetComponent<BrickMovementController>();

        if(brickMovementController != null){
            brickMovementController.colliders = colliders;
            brickMovementController.brick = this;
            // Triggers are separated only for a non-physical brick that already has a game world
            // transform. _SetGameWorldTransform covers the case where the transform is set later.
            if(gameWorldTransform != null && !physical){
                brickMovementController.SeperateTriggers();
            }
            brickMovementController.brickRotated += _HandleBrickRotated;
            brickMovementController.brickCollisionHandler = _brickCollisionHandler;
            _SetColliderSizeShrinkAmount(_COLLISION_SHAPE_SHRINK_AMOUNT);
        }

        // MakePhysical removes the controller just wired up above and resets gravity to 1.
        if(physical){
            MakePhysical();
        }

        // Iterates over a copy because RemoveModifier and ApplyModifier change _modifiers. Graphic
        // modifiers are replaced by clones appended at the end, so [A, G, B] becomes [A, B, G'].
        if(_modifiers != null){
            var copy = new List<AbstractBrickModifier>(_modifiers.ToArray());
            foreach(AbstractBrickModifier originalModifier in copy){
                if(originalModifier is IBrickGraphicModifier){
                    RemoveModifier(originalModifier);
                    ApplyModifier(originalModifier.Clone());;
                }
            }
        }

        // Setting transform.parent keeps the world scale, so the local scale is cached and
        // restored to keep the child's size relative to the new graphic.
        foreach(GameObject child in _children.Values){
            Vector3 cachedScale = child.transform.localScale;
            child.transform.parent = _graphic.transform;
            child.transform.localScale = cachedScale;
        }

        // Raises addChild again for every cached child, using the current layer.
        foreach(BrickChildStruct brickChildStruct in _cachedBrickChildStructs){
            _OnAddChild(brickChildStruct, layer);
        }

        if(_material != null){
            SetMaterial(_material, true);
        }

        if(!string.IsNullOrEmpty(_animationStateName)){
            ShowAnimation(_animationStateName);
        }

        // Forced, so the cache is refilled even if nothing moved since the last recompute.
        _UpdateBounds(true);
    }

    /// <summary>
    /// Removes the brick's own object first, then runs the base removal.
    /// </summary>
    public override void Remove (bool countAsBrickCount){
        _RemoveBrick (countAsBrickCount);
        base.Remove (countAsBrickCount);
    }

    public override void Cleanup (){
        // Kill(false) stops the tween without completing it, so the onMoveUpComplete callback from
        // MoveUp does not run.
        if (_moveUpTweener != null && _moveUpTweener.IsActive ()) {
            _moveUpTweener.Kill (false);
        }
        _moveUpTweener = null;
        
        if(_modifiers != null){
            // Every modifier is cleaned up through an array copy. The modifiers themselves stay in
            // _modifiers.
            AbstractBrickModifier[] modifiers = _modifiers.ToArray();
            foreach(AbstractBrickModifier modifier in modifiers) {
                modifier.Cleanup();
            }
        }
        if(_brickCollisionHandler != null){
            _brickCollisionHandler.collisionEnter -= _HandleCollisionEnter;
            _brickCollisionHandler.collisionExit -= _HandleCollisionExit;
        }
        if(brickMovementController != null){
            brickMovementController.brickRotated -= _HandleBrickRotated;
            GameObject.Destroy(brickMovementController);
            brickMovementController = null;
        }

        base.Cleanup();
    }

    /// <summary>
    /// Clears _gameObject after the helper call, so later calls do nothing.
    /// </summary>
    void _RemoveBrick(bool countAsBrickCount){
        if(_gameObject != null){
            BrickHelper.RemoveBrick (_gameObject, countAsBrickCount);
            _gameObject = null;
            hasGameObject = false;
        }
    }

    public override void Update(){
        base.Update();

        _updatedBoundsThisFrame = false;

        // Works on a snapshot so a modifier's Update can add or remove modifiers without breaking
        // the loop.
        var modifiers = new AbstractBrickModifier[_modifiers.Count];
        _modifiers.CopyTo(modifiers);
        for (int i = 0; i < modifiers.Length; i++) {
            modifiers[i].Update();
        }

        // At 60 fps each calm frame adds about 0.0167, so about 60 calm frames in a row set
        // stable. A single fast frame resets the timer, but hasBeenStable stays true.
        if(_allowStabilize && physical && _hasRigidBody){
            if(Mathf.Abs(_rigidBody.velocity.x) < _STABLE_VELOCITY && Mathf.Abs(_rigidBody.velocity.y) < _STABLE_VELOCITY){
                _stableTimer += Time.deltaTime;

                if(_stableTimer >= _STABLE_TIME){
                    stable = true;
                    hasBeenStable = true;
                }
            }else{
                stable = false;
                _stableTimer = 0;
            }
        }
    }

    /// <summary>
    /// Uses the same snapshot approach as Update, for physics steps.
    /// </summary>
    public override void FixedUpdate(){
        var modifiers = new AbstractBrickModifier[_modifiers.Count];
        _modifiers.CopyTo(modifiers);
        for (int i = 0; i < modifiers.Length; i++) {
            modifiers[i].FixedUpdate();
        }
    }

    /// <summary>
    /// Falls back to the parent rigidbody. Returns false only when neither rigidbody exists.
    /// </summary>
    public bool AddForce (Vector2 force, ForceMode2D mode){
        if(_hasRigidBody){
            _rigidBody.AddForce (force, mode);
            return true;
        }else if (_hasParentRigidBody){
            _parentRigidBody.AddForce (force, mode);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike AddForce, there is no parent fallback here.
    /// </summary>
    public bool AddForceAtPosition (Vector2 force, Vector2 position, ForceMode2D mode){
        if(_hasRigidBody){
            _rigidBody.AddForceAtPosition (force, position, mode);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The `is` test also matches subclasses and interfaces. GetModifier returns the first match in
    /// list order.
    /// </summary>
    public bool HasModifier<T>(){
        foreach(AbstractBrickModifier modifier in _modifiers){
            if(modifier is T){
                return true;
            }
        }
        return false;
    }

    public T GetModifier<T>() where T : AbstractBrickModifier{
        foreach(AbstractBrickModifier modifier in _modifiers){
            if(modifier is T){
                return (T)modifier;
            }
        }
        return null;
    }
    
    public List<T> GetModifiers<T>() where T : AbstractBrickModifier{
        List<T> retList = new List<T>();
        foreach(AbstractBrickModifier modifier in _modifiers){
            if(modifier is T){
                retList.Add((T)modifier);
            }
        }
        return retList;
    }

    public void RemoveModifier(AbstractBrickModifier modifier){
        // The index is taken before removal so modifierRemove listeners get the modifier's former
        // position. Cleanup runs before the modifier leaves the list.
        if(_modifiers.Contains(modifier)){
            int positionInList = _modifiers.IndexOf(modifier);
            modifier.Cleanup();
            _modifiers.Remove(modifier);
            _OnModifierRemove(modifier, positionInList);
        }
    }

    public void RemoveModifierAt(int index){
        // Out-of-range indices are ignored silently.
        if(index >= 0 && index < _modifiers.Count){
            var modifier = _modifiers[index];
            modifier.Cleanup();
            _modifiers.Remove(modifier);
            _OnModifierRemove(modifier, index);
        }
    }

    /// <summary>
    /// Removes the modifiers.
    /// </summary>
    public void RemoveModifiers<T>() where T : AbstractBrickModifier{
        // GetModifiers returns a new list, so removing while iterating it is fine.
        var modifers = GetModifiers<T>();
        foreach (AbstractBrickModifier modifier in modifers) {
            RemoveModifier(modifier);
        }
    }
    public void ApplyModifier(AbstractBrickModifier modifier){
        // Calls RemoveModifiers<T> by reflection for each type the new modifier displaces. This
        // happens before SetBrick and Apply, so the new modifier never sees those modifiers.
        if (modifier.modifiersToRemove != null) {
            MethodInfo method = typeof(Brick).GetMethod ("RemoveModifiers");
            foreach (Type type in modifier.modifiersToRemove) {
                MethodInfo genericMethod = method.MakeGenericMethod(type);
                genericMethod.Invoke(this, null);
            }
        }
        modifier.SetBrick(this);

        modifier.Apply();
        // Added only after Apply, so its index in a later modifierRemove is its place at the end
        // of the list at this moment.
        _modifiers.Add(modifier);
        _OnModifierApply(modifier);
    }

    public virtual void MakePhysical(){
        // Drops the movement controller first. physical is set before _UpdateRigidBody because the
        // kinematic flag depends on it.
        _RemoveMovementController();

        physical = true;
        if(_hasRigidBody){
            _UpdateRigidBody();
            if(_hasRigidBody) _rigidBody.gravityScale = 1;
        }

        _OnMakePhysical();
    }

    public bool ShowAnimation(string stateName){
        // Stored so _Init can replay the state on a rebuilt object. Only "Base Layer" is checked,
        // and the animate event fires even when no animator has the state.
        _animationStateName = stateName;
        bool foundAtLeastOneState = false;
        List<Animator> animators = WBTools.GetComponentsRecursively<Animator>(_gameObject);
        foreach(var animator in animators){
            if(animator.HasState(animator.GetLayerIndex("Base Layer"), Animator.StringToHash(stateName))){
                animator.Play(stateName);
                foundAtLeastOneState = true;
            }
        }
        _OnAnimation(stateName);
        return foundAtLeastOneState;
    }

    public void EnableAnimations(bool enable){
        if(hasGameObject){
            Animator[] animators = _gameObject.GetComponentsInChildren<Animator>();
            for(int i = 0; i < animators.Length; i++){
                // Speed 0 freezes animators in place, and 1 resumes them.
                animators[i].speed = enable ? 1 : 0;
            }
        }
    }

    public List<Material> SetMaterial(Material material, bool instantiateMaterials = true){
        _material = material;
        List<Material> instantiatedMaterials = new List<Material>();
        List<Renderer> renderers = WBTools.GetComponentsRecursively<Renderer>(_graphic);
        foreach(Renderer renderer in renderers){
            // Reading renderer.material after the assignment gives that renderer its own material
            // instance. Each instance is registered with MaterialUtil and returned. When
            // instantiateMaterials is false, the list comes back empty.
            renderer.material = material;
            if(instantiateMaterials){
                var newMaterial = renderer.material;
                MaterialUtil.AddMaterial(this, newMaterial);
                instantiatedMaterials.Add(newMaterial);
            }
        }

        return instantiatedMaterials;
    }

    public void RemoveRigidBodies(){
        GameObject.Destroy(_rigidBody);
        _rigidBody = null;
        _hasRigidBody = false;
    }

    /// <summary>
    /// Mass scales with size: _initialMass 2 at scale 1.5 gives mass 3.
    /// </summary>
    public void RestoreRigidBody(){
        if(hasGameObject){
            _rigidBody = _gameObject.AddComponent<Rigidbody2D>();
            _rigidBody.mass = _initialMass * scale;
            _hasRigidBody = true;
        }
    }

    public GameObject GetChildObject(string name){
        return WBTools.FindChildByName (_gameObject, name);
    }

    public void BrickAddedToTower(){
        if (brickAddedToTower != null) {
            brickAddedToTower ();
        }
    }

    public void HideGraphic(){
        if(_graphic != null){
            _graphic.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the brick into a non-simulating view. It drops the rigidbody reference, hides the
    /// graphic, removes the controller and collision handler, and makes every collider a trigger.
    /// Shrink is set to 0 so the bounds are not enlarged.
    /// </summary>
    public void PrepareForView(){
        _rigidBody = null;
        _hasRigidBody = false;
        _graphic.SetActive(false);
        _SetColliderSizeShrinkAmount(0);
        if(brickMovementController != null){
            brickMovementController.brickRotated -= _HandleBrickRotated;
            GameObject.Destroy(brickMovementController);
            brickMovementController = null;
        }
        if(_brickCollisionHandler != null){
            _brickCollisionHandler.collisionEnter -= _HandleCollisionEnter;
            _brickCollisionHandler.collisionExit -= _HandleCollisionExit;
            GameObject.Destroy(_brickCollisionHandler);
            _brickCollisionHandler = null;
        }
        this.layer = _gameObject.layer;
        foreach (Collider2D collider in colliders) {
            collider.isTrigger = true;
        }
    }

    /// <summary>
    /// Shows the graphic and makes colliders solid again. The controllers removed in PrepareForView
    /// are not restored.
    /// </summary>
    public void SetAsView(){
        _graphic.SetActive(true);
        foreach (Collider2D collider in colliders) {
            collider.isTrigger = false;
        }
    }

    /// <summary>
    /// Walks the top edge of each collider from min x to max x in 0.1 steps, casting 0.5 units up
    /// on this brick's layer. A collider 1 unit wide gets about 11 rays. Any hit on a collider not
    /// belonging to this brick means something is on top.
    /// </summary>
    public bool IsTopBrick(){
        List<Collider2D> colliders = new List<Collider2D>(_gameObject.GetComponentsInChildren<Collider2D>());
        foreach(Collider2D collider in colliders){
            Vector2 pos = collider.bounds.min;
            pos.y = collider.bounds.max.y;
            float maxX = collider.bounds.max.x;
            while(pos.x <= maxX){
                RaycastHit2D[] hitInfos = Physics2D.RaycastAll(pos, Vector3.up, 0.5f, (1 << _gameObject.layer));
                if(hitInfos.Length > 0){
                    bool foundAnotherBrick = false;
                    foreach(var hitInfo in hitInfos){
                        if(!colliders.Contains(hitInfo.collider)){
                            foundAnotherBrick = true;
                        }
                    }
                    if(foundAnotherBrick){
                        return false;
                    }
                }
                pos.x += _SCALE_THRESHOLD;
            }
        }
        return true;
    }

    public void SendMessage(string message, SendMessageOptions sendMessageOptions){
        if(hasGameObject){
            _gameObject.SendMessage(message, sendMessageOptions);
        }
    }

    public void ColorizeGraphic(Color color){
        SpriteRenderer[] spriteRenderers = _graphic.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer spriteRenderer in spriteRenderers){
            spriteRenderer.color = color;
        }
    }

    public void DampenRotation(float amount){
        if(_hasRigidBody){
            _rigidBody.angularVelocity *= amount;
        }
    }

    public void ChangeColour(Color newColor) {
        _graphic.GetComponent<SpriteRenderer>().color = newColor;
    }

    /// <summary>
    /// Adds children missing by resource name and removes ones absent from the list. Children
    /// already present are kept even if their flags differ.
    /// </summary>
    public void SyncChildren(List<BrickChildStruct> children){
        var childrenToAdd = new List<BrickChildStruct>();
        var childrenToRemove = new List<string>();

        foreach(var childStruct in children){
            if(!ContainsChild(childStruct.resourceName)){
                childrenToAdd.Add(childStruct);
            }
        }

        foreach(var childStruct in childrenToAdd){
            AddChild(childStruct);
        }

        // Names are collected first because RemoveChild changes _children, which cannot change
        // during this enumeration.
        foreach(string childName in _children.Keys){
            bool found = false;
            foreach(var childStruct in children){
                if(childStruct.resourceName == childName){
                    found = true;
                    break;
                }
            }
            if(!found){
                childrenToRemove.Add(childName);
            }
        }

        foreach(string childName in childrenToRemove){
            RemoveChild(childName);
        }
    }

    public GameObject AddChild(BrickChildStruct brickChildStruct){
        // The child goes under _graphic at its origin. A repeated resource name overwrites both
        // the dictionary entry and the cached struct.
        var childGameObject = Singleton<ResourceManager>.instance.InstantiateByName(brickChildStruct.resourceName, Vector3.zero, _graphic);
        childGameObject.transform.localPosition = Vector3.zero;
        if(brickChildStruct.matchRotation){
            childGameObject.transform.rotation = this.rotation;
        }
        WBTools.SetLayerRecursively(childGameObject, layer);

        _children[brickChildStruct.resourceName] = childGameObject;
        _cachedBrickChildStructs.RemoveAll(s => s.resourceName == brickChildStruct.resourceName);
        _cachedBrickChildStructs.Add(brickChildStruct);
        // Copies the graphic's own renderer material onto renderers on the child's root object
        // only, not its descendants.
        if(brickChildStruct.setMaterial){
            var material  = _graphic.GetComponent<Renderer>().material;
            MaterialUtil.AddMaterial(this, material);
            var renderers = childGameObject.GetComponents<Renderer>();
            foreach(var renderer in renderers){
                renderer.material = material;
            }
        }
        _OnAddChild(brickChildStruct, this.layer);
        return childGameObject;
    }

    public void RemoveChild(string resourceName){
        if(ContainsChild(resourceName)){
            var childGameObject = _children[resourceName];
            GameObject.Destroy(childGameObject);
            _children.Remove(resourceName);
            _cachedBrickChildStructs.RemoveAll(s => s.resourceName == resourceName);
        }
        // Raised even when no such child exists.
        _OnRemoveChild(resourceName);
    }

    public bool ContainsChild(string resourceName){
        return _children.ContainsKey(resourceName);
    }

    /// <summary>
    /// Death also stops stability tracking, so stable stays false from now on.
    /// </summary>
    public void Die(){
        dead = true;
        BlockStabilize();
    }

    public void MoveUp(float yPosition, TweenCallback onMoveUpComplete, float time = -1){
        Vector3 globalPosition = this.globalPosition;
        float delta = Mathf.Abs(yPosition - globalPosition.y);
        globalPosition.y = yPosition;
        // With the default -1, duration is sqrt(distance)/5. A distance of 4 takes 0.4 s and 25
        // takes 1 s. Only y changes, with an InQuad ease.
        if(time == -1) {
            time = Mathf.Sqrt(delta)/5f;
        }
        _moveUpTweener = DOTween.To(() => {
            return this.globalPosition;
        }, x => {
            this.globalPosition = x;
        }, globalPosition, time)
            .SetEase(Ease.InQuad)
            .OnComplete(onMoveUpComplete);
    }

    public void AllowStabilize(){
        _allowStabilize = true;
    }

    /// <summary>
    /// Clears stable and the timer too, so AllowStabilize starts counting from zero.
    /// </summary>
    public void BlockStabilize(){
        _allowStabilize = false;
        this.stable = false;
        _stableTimer = 0;
    }

    public override string ToString()
    {
        return "Brick (" + this.resourceId + ")";
    }

    #region private methods

    void _UpdateBounds(bool forced = false){

        // This skip also applies to forced calls in the same frame.
        if(!hasGameObject || _updatedBoundsThisFrame) return;

        // Recomputes only when forced or when position, rotation or scale changed beyond the
        // thresholds since the last recompute. Otherwise the cached values stay.
        if(forced || ((globalPosition - _prevPos).magnitude > _MOVEMENT_THRESHOLD || Mathf.Abs(_prevZRotation - this.zRotation) > _ROTATTION_THRESHOLD || Mathf.Abs(_prevScale - this.scale) > _SCALE_THRESHOLD)){

            _prevPos = globalPosition;
            _prevZRotation = zRotation;
            _prevScale = scale;

            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;

            for(int i = 0, count = colliders.Length; i < count; i++){
                var collider = colliders[i];
                if(collider != null){
                    Vector3 min = collider.bounds.min;
                    Vector3 max = collider.bounds.max;
                    minX = Mathf.Min(minX, min.x);
                    minY = Mathf.Min(minY, min.y);
                    maxX = Mathf.Max(maxX, max.x);
                    maxY = Mathf.Max(maxY, max.y);
                }
            }

            _cachedTop = maxY;
            _cachedBottom = minY;
            // Shrink is added back on both sides: colliders spanning 1.7 with a 0.15 shrink give a
            // width of 2.0. Top and bottom are left unadjusted.
            _cachedWidth = maxX - minX + _colliderSizeShrinkAmount * 2;
            _cachedHeight = maxY - minY + _colliderSizeShrinkAmount * 2;
        }

        // Set even when nothing was recomputed, so the check runs once per frame.
        _updatedBoundsThisFrame = true;
    }

    /// <summary>
    /// Kept in sync with the controller, which receives the same amount.
    /// </summary>
    void _SetColliderSizeShrinkAmount(float amount){
        _colliderSizeShrinkAmount = amount;
        if(brickMovementController != null){
            brickMovementController.SetColliderSizeShrinkAmount(amount);
        }
        
    }

    void _UpdateRigidBody(){
        if(!hasGameObject){
            return;
        }
        // The rigidbody may sit on a parent object. It is kinematic unless the brick is physical
        // and neither solid nor paused.
        _rigidBody = WBTools.FindComponentInParent<Rigidbody2D>(_gameObject, true);
        _hasRigidBody = _rigidBody != null;
        if(_hasRigidBody){
            _rigidBody.isKinematic = !physical || _solid || _paused;
        }
    }

    void _RemoveMovementController(){
        if(brickMovementController != null){
            // A small shrink replaces the default before the controller is destroyed, adding 0.01
            // to the cached width and height.
            _SetColliderSizeShrinkAmount(0.005f);
            brickMovementController.brickRotated -= _HandleBrickRotated;
            brickMovementController.PreCleanup();
            GameObject.Destroy(brickMovementController);
            brickMovementController = null;
        }
    }

    void _OnCollisionEnter(Collision2D obj){
        if(collisionEnter != null){
            collisionEnter(this, obj);
        }
    }

    void _OnCollisionExit(){
        if(collisionExit != null){
            collisionExit(this);
        }
    }

    void _OnModifierApply(AbstractBrickModifier modifier){
        if(modifierApply != null){
            modifierApply(modifier);
        }
    }

    void _OnModifierRemove(AbstractBrickModifier modifier, int positionInList){
        if(modifierRemove != null){
            modifierRemove(modifier, positionInList);
        }
    }

    void _OnAnimation(string animationName){
        if(animate != null){
            animate(this, animationName);
        }
    }

    void _OnMakePhysical(){
        if(makePhysical != null){
            makePhysical(this);
        }
    }

    void _OnSolidChanged(){
        if(solidChanged != null){
            solidChanged(this, solid);
        }
    }

    void _OnAddChild(BrickChildStruct brickChildStruct, int layer){
        if(addChild != null){
            addChild(this, brickChildStruct, layer);
        }
    }

    void _OnRemoveChild(string resourceName){
        if(removeChild != null){
            removeChild(this, resourceName);
        }
    }

    void _OnBrickRotated(){
        if(brickRotated != null){
            brickRotated();
        }
    }

    /// <summary>
    /// Collision enter is suppressed while paused, but exit always forwards.
    /// </summary>
    void _HandleCollisionEnter(Collision2D obj){
        if(!paused){
            _OnCollisionEnter(obj);
        }
    }

    void _HandleCollisionExit(Collision2D obj){
        _OnCollisionExit();
    }

    void _HandleBrickRotated(){
        _OnBrickRotated();
    }

    #endregion

    #region overridden methods
    protected override float _GetTop(){
        _UpdateBounds();
        return _cachedTop;
    }

    protected override float _GetBottom(){
        _UpdateBounds();
        return _cachedBottom;
    }

    protected override float _GetWidth(){
        _UpdateBounds();
        return _cachedWidth;
    }

    protected override float _GetHeight(){
        _UpdateBounds();
        return _cachedHeight;
    }

    private void _SetSolid(bool value){
        _solid = value;
        _UpdateRigidBody();
        _OnSolidChanged();
    }

    /// <summary>
    /// Only stores the flag. The rigidbody picks it up the next time _UpdateRigidBody runs through
    /// solid or MakePhysical, while collision forwarding uses it at once.
    /// </summary>
    private void _SetPaused(bool value){
        _paused = value;
    }

    /// <summary>
    /// Disallowing collision turns every non-null collider into a trigger.
    /// </summary>
    private void _SetAllowCollision(bool value){
        _allowCollision = value;
        foreach(Collider2D collider in colliders){
            if(collider != null){
                collider.isTrigger = !_allowCollision;
            }
        }
    }

    /// <summary>
    /// Triggers are separated once a game world transform exists, if a controller is still
    /// attached.
    /// </summary>
    protected override void _SetGameWorldTransform(Transform value){
        base._SetGameWorldTransform(value);
        if(_hasGameWorldTransform && brickMovementController != null){
            brickMovementController.SeperateTriggers();
        }
    }

    private void _SetPhysicsMaterial(PhysicsMaterial2D value){
        foreach(Collider2D collider in colliders){
            collider.sharedMaterial = value;
        }
    }

    #endregion
}

/// <summary>
/// The constructor defaults setMaterial to true, but default(BrickChildStruct) has it false.
/// </summary>
public struct BrickChildStruct{
    public string resourceName;
    public bool matchRotation;
    public bool setMaterial;
    
    public BrickChildStruct(string resourceNameIn, bool matchRotationIn = false, bool setMaterialIn = true){
        resourceName = resourceNameIn;
        matchRotation = matchRotationIn;
        setMaterial = setMaterialIn;
    }
}
