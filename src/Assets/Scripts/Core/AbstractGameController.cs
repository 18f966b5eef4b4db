/*
 * Runs one player's game: Init builds a world container with brick, spell-collector and camera
 * children, an orthographic tower camera with background and foreground mirror cameras, and hooks
 * up the collaborators handed in through the Set… methods. Inject then passes this controller's
 * parts into any object, based on the marker interfaces it implements. State moves go out through
 * _ChangeState, which records a timestamp relative to the latest GAME entry and raises
 * stateRequest. The inherited update hooks then drive the curse spawner, the two effect runners,
 * the cameras, the world objects and the brick effects. gameModel, towerCamera and the floor
 * factory must be set before Init, because Init uses them directly; _Cleanup removes every
 * subscription that Init and the setters add.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Subclasses extend the controller through _Init, _Inject and _FixedUpdate, and through the
/// spawning and control methods, which are empty virtual methods here.
/// </summary>
public abstract class AbstractGameController: StateMachineFlowController, IEffectable, ITrigger, IBackgroundsInjectable, IInjectable, IInjector, IInputActionLayerInjectable, INudgeSnapAllowedInjectable, ISpellPickerInjectable, ICleanup, IFixedUpdatable
{
    /// <summary>
    /// Bundles a world object with the resource name and position to spawn it at; the constructor
    /// always starts with waiting set to false.
    /// </summary>
    protected struct GameObjectRequestStruct
    {
        public WorldObject worldObject;
        public string resourceName;
        public Vector3 position;
        public bool waiting;

        public GameObjectRequestStruct(WorldObject worldObjectIn, string resourceNameIn, Vector3 positionIn)
        {
            worldObject = worldObjectIn;
            resourceName = resourceNameIn;
            position = positionIn;
            waiting = false;
        }
    }

    /// <summary>
    /// Signature of worldObjectRequest; the requesting controller comes first, so one subscriber
    /// can tell which player's world the new object belongs in.
    /// </summary>
    public delegate void WorldObjectRequestDelegate(
        AbstractGameController gameController,
        WorldObject            worldObject,
        string                 resourceName,
        Vector3                position,
        int                    layer,
        int                    colliderLayer,
        Vector3 scale);

    /// <summary>
    /// With the camera placed at local z −10 and a far clip of 20, the tower camera renders as far
    /// as local z +10.
    /// </summary>
    private const float _CAMERA_FAR_CLIP = 20f;
    private const float _CAMERA_Z_POSITION = -10f;
    private const float _VIEWPORT_X_OFFSET = 0.0f;

    /// <summary>
    /// Each event is raised only through its matching protected _On… helper, which skips the call
    /// when nothing is subscribed.
    /// </summary>
    public event Action<AbstractGameController> roofFinish;
    public event Action<Brick> brickSpawned;
    public event Action<Brick> brickPlaced;
    public event Action<Brick> brickLost;
    public event Action<Brick> currentBrickLost;
    public event Action<AbstractGameController, string> spellCast;
    public event WorldObjectRequestDelegate worldObjectRequest;
    /// <summary>
    /// _ChangeState records the timestamp and raises this event with the state name and optional
    /// data; nothing in this class sets stateMachine.state directly.
    /// </summary>
    public event Action<AbstractGameController, string, object> stateRequest;
    public event Action<AbstractGameController> gameFinished;
    public event Action<string> trigger;
    public event Action<int> cursesActivated;
    public event Action cursesDeactivated;
    public event Action statusChange;
    public event Action<string, string> stateChange;
    public int wizardId;
    /// <summary>
    /// Passed to IFinishMessageResourceIdInjectable objects at the moment they are injected, so it
    /// must be assigned before those objects go through Inject.
    /// </summary>
    public string finishMessageResourceId;

    /// <summary>
    /// The setter also caches the PLAYER model and hands _gameData to every IGameDataModel in the
    /// model's values; Init reads CAMERA_OFFSET, BRICK_COUNT and TOWER_HEIGHT from it, so it must
    /// be set first.
    /// </summary>
    public GameModel gameModel
    {
        get { return _gameModel; }
        set { _SetGameModel(value); }
    }

    public Dictionary<string, AbstractStateController> customStateControllers { get; set; }

    public GameData gameData
    {
        get { return _gameData; }
    }

    /// <summary>
    /// Returns the PLAYER model's value once a game model is set, and the constructor id before
    /// that; user is always looked up by the constructor id.
    /// </summary>
    public string id
    {
        get { return _playerModel == null ? _id : _playerModel.value; }
    }

    public AbstractWizard wizard
    {
        get { return _wizard; }
    }

    /// <summary>
    /// Becomes true in _HandleWorldObjectInit as soon as no registered world object is still
    /// waiting to initialise.
    /// </summary>
    public bool ready { get; protected set; }

    public ZoomableCamera zoomableCamera { get; protected set; }

    /// <summary>
    /// Init calls into it without a null check, so it must be assigned before Init.
    /// </summary>
    public AbstractTowerCamera towerCamera
    {
        protected get; set;
    }

    public BrickGuide brickGuide
    {
        protected get; set;
    }

    public AbstractGamePlayRule gamePlayRule
    {
        protected get; set;
    }

    /// <summary>
    /// Maps a state name to the effect types that _AddBrickEffects creates for each brick spawned
    /// in that state. Each type is built with Activator.CreateInstance and cast to
    /// AbstractBrickEffect, so it needs a parameterless constructor and must derive from that
    /// class.
    /// </summary>
    public Dictionary<string, Type[]> brickEffectTypesByState
    {
        protected get; set;
    }
    /// <summary>
    /// Set true when FINISH is entered and false when GAME is entered; while it is true, StartIntro
    /// and StartGame do nothing.
    /// </summary>
    public bool finished { get; private set; }
    /// <summary>
    /// Writing it calls EnableBrickSpawning or DisableBrickSpawning. While it is false,
    /// _HandleSpellCast ignores every cast.
    /// </summary>
    public bool brickSpawningActive
    {
        get { return _brickSpawningActive; }
        set { _SetBrickSpawningActive(value); }
    }
    public IBrickPicker brickPicker
    {
        get; private set;
    }

    /// <summary>
    /// Seconds since GAME was last entered. Before the first GAME, _startTime is −1, so at
    /// Time.time 5 this reports 6.
    /// </summary>
    public float currentTimestamp
    {
        get { return Time.time - _startTime; }
    }

    /// <summary>
    /// Resolved once in the constructor and possibly null; every write to gameStats in this class
    /// is skipped when it is null.
    /// </summary>
    public IUser user
    {
        get; private set;
    }
    
    protected GameObject _gameWorldContainer;
    protected GameObject _brickContainer;
    protected GameObject _spellCollecterContainer;
    protected Tower _tower;

    /// <summary>
    /// Handed to ISpellPickerInjectable objects by Inject.
    /// </summary>
    protected AbstractSpellPicker spellPicker;

    protected GameObject _cameraContainer;
    protected int _gameIndex;

    protected GameSetupModel _gameSetupModel;

    protected GameData _gameData;

    protected GameModel _gameModel;
    protected string _levelID;

    /// <summary>
    /// Two runners: AddEffect feeds the first one, and AddSpellEffect feeds the second.
    /// IEffectRunnerInjectable objects receive the spell runner, and only the spell runner is
    /// cleared when brick spawning is turned off. Both are cleared on FINISH, ROOF and BASK.
    /// </summary>
    protected EffectRunner _effectRunner;
    protected EffectRunner _spellEffectRunner;
    /// <summary>
    /// Stops _time from accumulating and gates the per-frame state, curse and effect-runner
    /// updates; fixed updates, cameras and world objects keep running.
    /// </summary>
    private bool _paused;
    
    protected DataModelString _playerModel;

    private string _id;
    private bool _brickSpawningActive = true;

    /// <summary>
    /// Objects updated every frame and fixed step; each one removes itself from this list by
    /// raising its remove event.
    /// </summary>
    protected List<WorldObject> _worldObjects = new List<WorldObject>();
    /// <summary>
    /// Objects that must raise init before the controller reports ready.
    /// </summary>
    protected List<WorldObject> _initableWorldObjects = new List<WorldObject>();
    protected BrickEffectContainer _brickEffectContainer;

    protected AbstractHUD _hud;
    protected AbstractWizard _wizard;
    protected MirrorCamera _foregroundCamera;
    protected MirrorCamera _backgroundCamera;
    protected WorldCurseSpawner _worldCurseSpawner;
    protected FloorFactory _floorFactory;
    protected string _roofResource;
    protected Scenery[] _scenery;
    protected SpellContainerSpawner _spellContainerSpawner;
    protected TowerPartRemoveChecker _towerPartRemoveChecker;
    protected float _brickRemoveOffset;

    /// <summary>
    /// Each entry holds an offset from _startTime. Nothing in this class clears the list, so
    /// entries from an earlier GAME entry keep their older offsets.
    /// </summary>
    private List<StateChange> _stateChanges = new List<StateChange>();
    /// <summary>
    /// Stays −1 until GAME is entered; until then _RegisterStateChange records nothing.
    /// </summary>
    private float _startTime = -1f;

    protected int _worldId;
    protected BrickDroppedChecker _brickDroppedChecker;

    protected bool _allowWizardMoveDownInBask = true;
    protected string _wizardHeightModelName;

    private bool _nudgeSnapAllowed;

    /// <summary>
    /// Reset by StartGame and advanced by Time.deltaTime in FixedUpdate, where Unity returns the
    /// fixed time step. GoToRoof stores it as the player's race time.
    /// </summary>
    protected float _time;
    protected DataModelInt _brickCount;
    protected TowerHeightModel _towerHeightModel;

    /// <summary>
    /// The user is resolved from the id given here, not from the PLAYER model that later drives the
    /// id property.
    /// </summary>
    public AbstractGameController(string idIn)
    {
        _id = idIn;
        user = MonoBehaviourSingleton<UserManager>.instance.GetUserByControllerId(_id);
        _gameData = new GameData();
    }

    /// <summary>
    /// Builds the scene graph and cameras, then creates the runners and scenery, creates the tower,
    /// runs the subclass _Init, checks readiness, injects the checkers, rule and spawner, resets
    /// player stats, and subscribes to BRICK_COUNT and TOWER_HEIGHT.
    /// </summary>
    public virtual void Init(GameSetupModel gameSetupModel, Vector3 gameWorldPos, Rect viewPort, int layer, int gameIndex, int wizardIdIn, string levelID, int numPlayers)
    {
        _gameSetupModel = gameSetupModel;
        _gameIndex = gameIndex;
        wizardId = wizardIdIn;

        _gameWorldContainer = new GameObject();
        _gameWorldContainer.transform.localPosition = gameWorldPos;
        _gameWorldContainer.SetLayerRecursively(layer);

        _brickContainer = new GameObject();
        _brickContainer.name = "BrickContainer";
        _brickContainer.transform.parent = _gameWorldContainer.transform;
        _brickContainer.transform.localPosition = Vector3.zero;
        _brickContainer.SetLayerRecursively(_gameWorldContainer.layer);

        _spellCollecterContainer = new GameObject();
        _spellCollecterContainer.name = "SpellCollecterContainer";
        _spellCollecterContainer.transform.parent = _gameWorldContainer.transform;
        _spellCollecterContainer.transform.localPosition = Vector3.zero;

        // Uses the same per-player layer name that is given to the background mirror camera and to
        // the scenery; gameIndex 0 gives "TowerBackground1".
        _spellCollecterContainer.SetLayerRecursively( LayerMask.NameToLayer("TowerBackground" + (_gameIndex+1)) );

        _cameraContainer = new GameObject();
        _cameraContainer.name = "TowerCameraContainer";
        _cameraContainer.transform.parent = _gameWorldContainer.transform;
        _cameraContainer.transform.localPosition = Vector3.zero;
        _cameraContainer.SetLayerRecursively(layer);

        GameObject cameraGo = new GameObject();
        cameraGo.name = "TowerCamera";
        cameraGo.transform.parent = _cameraContainer.transform;
        cameraGo.transform.localPosition = Vector3.zero;
        cameraGo.SetLayerRecursively(layer);

        Camera camera = cameraGo.AddComponent<Camera>();
        camera.orthographic = true;

        camera.farClipPlane = _CAMERA_FAR_CLIP;
        camera.transform.localPosition = new Vector3(0, 0, _CAMERA_Z_POSITION);

        viewPort.x = viewPort.x;
        camera.rect = viewPort;
        // The main camera only sees the player's own layer, and it clears only depth so it draws
        // over cameras that render earlier.
        camera.cullingMask = 1 << layer;
        camera.clearFlags = CameraClearFlags.Depth;
        // Draw order by player: gameIndex 0 gives depth 10 and gameIndex 1 gives 20. The
        // foreground mirror adds 40 (50 and 60), while the background mirror is fixed at 6, below
        // every main camera.
        camera.depth = 10 + (gameIndex * 10);

        zoomableCamera = new ZoomableCamera(camera);

        _backgroundCamera = new MirrorCamera(camera, "TowerBackground" + (gameIndex+1), "TowerBackgroundCamera", true, false);
        _backgroundCamera.depth = 6;
        _backgroundCamera.SetParent(_gameWorldContainer);
        _backgroundCamera.localPosition = Vector3.zero;

        _foregroundCamera = new MirrorCamera(camera, "TowerForeground" + (gameIndex+1), "TowerForeGroundCamera", true, false);
        _foregroundCamera.depth = camera.depth + 40;
        _foregroundCamera.SetParent(_gameWorldContainer);
        _foregroundCamera.localPosition = Vector3.zero;

        Rect backgroundCameraRect = camera.rect;
        // Finds the widest viewport that keeps the main viewport's center and stays inside the
        // screen. The center is set again afterwards because setting Rect.width keeps x fixed.
        // Example: x 0.5 and width 0.5 give center 0.75, then width min(0.75, 0.25)·2 = 0.5, so
        // the rect is unchanged. Example: x 0.1 and width 0.3 give center 0.25 and a widened width
        // of 0.5 at x 0.
        backgroundCameraRect.width = Mathf.Min(backgroundCameraRect.center.x, 1f - backgroundCameraRect.center.x) * 2f;
        backgroundCameraRect.center = camera.rect.center;

        _foregroundCamera.camera.rect = backgroundCameraRect;
        _backgroundCamera.camera.rect = backgroundCameraRect;

        DataModelFloat cameraOffsetModel = gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET");

        towerCamera.SetZoomableCamera(zoomableCamera);
        towerCamera.SetGameModel(_gameModel);
        // Lets the camera go down by the floor height below the origin; _floorFactory is
        // dereferenced here, so SetFloorFactory must come first.
        towerCamera.SetMinBottom(-_floorFactory.height);
        towerCamera.SetCameraOffset(cameraOffsetModel);

        // A runner that already exists is kept, so one created earlier by a subclass survives. The
        // preStart hook injects each effect just before it starts.
        if(_effectRunner == null)
        {
            _effectRunner = new EffectRunner();
            _effectRunner.preStart += _HandleEffectPreStart;
        }

        if (_spellEffectRunner == null)
        {
            _spellEffectRunner = new EffectRunner();
            _spellEffectRunner.preStart += _HandleEffectPreStart;
        }

        if(_scenery != null)
        {
            foreach(Scenery scene in _scenery)
            {
                scene.Init(_gameWorldContainer, "TowerBackground" + (gameIndex+1));
            }
        }

        // The tower exists before _Init so that subclasses can use it and inject it.
        _tower = new Tower();
        _Init();

        // Passing null only runs the count check. If _Init registered no initable world objects,
        // ready becomes true here.
        _HandleWorldObjectInit(null); // Do a check if something is missing

        if(_brickDroppedChecker != null)
        {
            Inject(_brickDroppedChecker);
        }

        if(_towerPartRemoveChecker != null)
        {
            InjectionUtil.Inject(this, _towerPartRemoveChecker);
        }

        if(gamePlayRule != null)
        {
            Inject(gamePlayRule);
            gamePlayRule.Init();
        }

        if(_spellContainerSpawner != null)
        {
            InjectionUtil.Inject(this, _spellContainerSpawner);
        }

        // _levelID is still unset while _Init runs and while the checkers and rule are injected.
        _levelID = levelID;

        _InitPlayerStats(numPlayers);

        // Both subscriptions copy the model values into the user's game stats; _Cleanup removes
        // them.
        _brickCount = _gameModel.GetDataModel<DataModelInt>("BRICK_COUNT");
        _brickCount.valueChanged += _HandleBrickCountChanged;

        _towerHeightModel = _gameModel.GetDataModel<TowerHeightModel>("TOWER_HEIGHT");
        _towerHeightModel.valueChanged += _HandleTowerHeightChanged;
    }

    /// <summary>
    /// Runs after the containers, cameras, runners, scenery and tower exist. It runs before the
    /// checkers, game play rule and spell container spawner are injected, and before player stats
    /// are reset.
    /// </summary>
    protected virtual void _Init()
    {
    }

    /// <summary>
    /// Unhooks the runners, the curse spawner, pending init listeners and the model listeners, and
    /// stops the spawner. It then cleans up the tower and world objects before the base cleanup.
    /// </summary>
    protected override void _Cleanup()
    {
        if(_wizard != null)
            _wizard.Cleanup();

        if(_effectRunner != null)
        {
            _effectRunner.preStart -= _HandleEffectPreStart;
            _effectRunner.Cleanup();
        }

        if (_spellEffectRunner != null)
        {
            _spellEffectRunner.preStart -= _HandleEffectPreStart;
            _spellEffectRunner.Cleanup();
        }

        if(gamePlayRule != null)
            gamePlayRule.Cleanup();

        if(_brickDroppedChecker != null)
            _brickDroppedChecker.Cleanup();

        foreach(WorldObject worldObject in _initableWorldObjects)
        {
            worldObject.init -= _HandleWorldObjectInit;
        }

        if(_brickCount != null)
        {
            _brickCount.valueChanged -= _HandleBrickCountChanged;
        }

        if(_worldCurseSpawner != null)
        {
            _worldCurseSpawner.curseActivated -= _HandleCurseActivated;
            _worldCurseSpawner.curseDeactivated -= _HandleCurseDeactivated;

            StopWorldCurseSpawner();
        }

        if(_towerHeightModel != null)
        {
            _towerHeightModel.valueChanged -= _HandleTowerHeightChanged;
        }
        if(_tower != null)
        {
            _tower.Cleanup();
        }

        // World objects may raise remove during Cleanup, which edits _worldObjects;
        // _CleanupWorldObjects therefore walks a copy.
        _CleanupWorldObjects();

        base._Cleanup();
    }

    public void StartIntro()
    {
        if(!finished)
        {
            _ChangeState("INTRO");
        }
    }

    /// <summary>
    /// _time is reset even when finished is true, although the GAME state is then not requested.
    /// </summary>
    public void StartGame()
    {
        _time = 0;

        if(!finished)
        {
            _ChangeState("GAME");
        }
    }

    /// <summary>
    /// The effect runners and world objects advance here whether or not the game is paused. The
    /// world-object list is copied first because an object can remove itself while updating.
    /// </summary>
    public void FixedUpdate()
    {
        if(_effectRunner != null)
            _effectRunner.FixedUpdate();

        if(_spellEffectRunner != null)
            _spellEffectRunner.FixedUpdate();

        WorldObject[] worldObjects = _worldObjects.ToArray();
        foreach (WorldObject worldObject in worldObjects)
        {
            worldObject.FixedUpdate();
        }

        if(!_paused)
            _time += Time.deltaTime;

        _FixedUpdate();
    }

    public void GoToFinishRequested()
    {
        Debug.Log("GoToFinishRequested " + id);
        _ChangeState("FINISH_REQUESTED");
    }

    public void GoToWinRequested()
    {
        _ChangeState("WIN_REQUESTED");
    }

    /// <summary>
    /// Does nothing once ROOF has been entered; otherwise it requests FINISH and records the level
    /// as not won.
    /// </summary>
    public void FinishGame()
    {
        if(stateMachine.state != "ROOF")
        {
            _ChangeState("FINISH");
            if(user != null)
            {
                user.gameStats.levelWon.value = false;
            }
        }
    }

    /// <summary>
    /// Stats are written only for a real win, meaning winner is true and defaultWin is false.
    /// levelWon is true only for a sole winner, so nrOfWinners 2 records false. For RACE_NORMAL, a
    /// stored fastest time below 0 counts as unset: stored −1 with _time 42.5 becomes 42.5, while a
    /// stored 40 stays. The ROOF request carries 1 for a winner and 0 otherwise.
    /// </summary>
    public void GoToRoof(bool defaultWin, int nrOfWinners, bool winner = true)
    {
        if(user != null && winner && defaultWin == false)
        {
            user.gameStats.levelWon.value = nrOfWinners == 1;
            user.gameStats.time.value = _time;

            if(user.gameStats.levelId.value == "RACE_NORMAL")
            {
                DataModelFloat fastestTimeModel = user.gameStats.fastestNormalRaceTime;
                if(fastestTimeModel.value < 0f || _time < fastestTimeModel.value)
                {
                    fastestTimeModel.value = _time;
                }
            }
        }

        StopWorldCurseSpawner();
        _ChangeState("ROOF", winner ? 1 : 0);
    }

    /// <summary>
    /// Stops curse spawning and requests BASK with the tower values and winners wrapped in
    /// BaskStateData.
    /// </summary>
    public void GoToBask(float[] towerValues, string[] winningPlayerIds)
    {
        StopWorldCurseSpawner();
        _ChangeState("BASK", new BaskStateData(towerValues, winningPlayerIds));
    }

    public void SetHud(AbstractHUD hud)
    {
        _hud = hud;
    }

    public void SetSpellPicker(AbstractSpellPicker spellPickerIn)
    {
        spellPicker = spellPickerIn;
    }

    public void SetBrickDroppedChecker(BrickDroppedChecker brickDroppedCheckerIn)
    {
        _brickDroppedChecker = brickDroppedCheckerIn;
    }

    public void SetBrickPicker(IBrickPicker brickPickerIn)
    {
        brickPicker = brickPickerIn;
    }

    public void SetFloorFactory(FloorFactory floorFactory)
    {
        _floorFactory = floorFactory;        
    }

    public void SetRoofResource(string roofResource)
    {
        _roofResource = roofResource;
    }

    public void SetScenery(Scenery[] scenery)
    {
        _scenery = scenery;
    }

    public void SetSpellContainerSpawner(SpellContainerSpawner spellContainerSpawner)
    {
        _spellContainerSpawner = spellContainerSpawner;
    }
      
    public void SetTowerPartRemoveChecker(TowerPartRemoveChecker towerPartRemoveChecker)
    {
        _towerPartRemoveChecker = towerPartRemoveChecker;
    }

    public void SetBrickRemoveOffset(float brickRemoveOffsetIn)
    {
        _brickRemoveOffset = brickRemoveOffsetIn;
    }

    /// <summary>
    /// Only the state controller active right now receives the layer.
    /// </summary>
    public void SetInputActionLayer(InputActionLayer inputActionLayer)
    {
        if(_currentStateController is IInputActionLayerInjectable)
        {
            ((IInputActionLayerInjectable)_currentStateController).SetInputActionLayer(inputActionLayer);
        }
    }

    public void SetWorldId(int worldId)
    {
        _worldId = worldId;
    }

    /// <summary>
    /// Subscribes to curse activation and deactivation; _Cleanup removes both handlers from the
    /// spawner held at that time.
    /// </summary>
    public virtual void SetWorldCurseSpawner(WorldCurseSpawner worldCurseSpawner)
    {
        _worldCurseSpawner = worldCurseSpawner;
        _worldCurseSpawner.curseActivated += _HandleCurseActivated;
        _worldCurseSpawner.curseDeactivated += _HandleCurseDeactivated;
    }

    public void SetWizardHeightModelName(string wizardHeightModelName)
    {
        _wizardHeightModelName = wizardHeightModelName;
    }

    public void SetAllowWizardMoveDownInBask(bool allowWizardMoveDownInBask)
    {
        _allowWizardMoveDownInBask = allowWizardMoveDownInBask;
    }

    /// <summary>
    /// Every registered state controller that accepts backgrounds receives them, not only the
    /// current one.
    /// </summary>
    public void SetBackgrounds(AbstractBackground[] backgrounds)
    {
        foreach(AbstractStateController stateController in _stateControllers.Values)
        {
            if(stateController is IBackgroundsInjectable)
            {
                ((IBackgroundsInjectable)stateController).SetBackgrounds(backgrounds);
            }
        }
    }

    public void SetNudgeSnapAllowed(bool nudgeSnapAllowed)
    {
        _nudgeSnapAllowed = nudgeSnapAllowed;
    }

    /// <summary>
    /// Both runners are created in Init, so effects can only be added after Init.
    /// </summary>
    public void AddEffect(AbstractEffect effect)
    {
        _effectRunner.AddEffect(effect);
    }

    public void AddSpellEffect(AbstractEffect effect)
    {
        _spellEffectRunner.AddEffect(effect);
    }

    /// <summary>
    /// Allows every effect set by default; subclasses override this to veto a set.
    /// </summary>
    public virtual bool IsSpellEffectsAllowed(AbstractEffect[] effects)
    {
        return true;
    }

    public void StopWorldCurseSpawner()
    {
        if(_worldCurseSpawner != null)
        {
            _worldCurseSpawner.Stop();
        }
    }

    /// <summary>
    /// Each interface check is independent, so an object that implements several receives every
    /// matching value. Values are passed as they stand at the moment of the call, so a collaborator
    /// set later reaches the object only if Inject is called again. The subclass hook _Inject runs
    /// last.
    /// </summary>
    public void Inject(IInjectable injectable)
    {
        if(injectable is IGameControllerInjectable)
        {
            ((IGameControllerInjectable)injectable).SetGameController(this);
        }

        if(injectable is ITowerInjectable)
        {
            ((ITowerInjectable)injectable).SetTower(_tower);
        }

        if(injectable is ICameraInjectable)
        {
            ((ICameraInjectable)injectable).SetCamera(zoomableCamera.camera);
        }

        if(injectable is ICameraContainerInjectable)
        {
            ((ICameraContainerInjectable)injectable).SetCameraContainer(_cameraContainer);
        }

        if(injectable is ITowerCameraInjectable)
        {
            ((ITowerCameraInjectable)injectable).SetTowerCamera(towerCamera);
        }

        if(injectable is IZoomableCameraInjectable)
        {
            ((IZoomableCameraInjectable)injectable).SetZoomableCamera(zoomableCamera);
        }

        if(injectable is IGameWorldInjectable)
        {
            ((IGameWorldInjectable)injectable).SetGameWorld(_gameWorldContainer);
        }

        if(injectable is IHUDInjectable)
        {
            ((IHUDInjectable)injectable).SetHud(_hud);
        }

        if(injectable is IWizardInjectable)
        {
            ((IWizardInjectable)injectable).SetWizard(_wizard);
        }

        if(injectable is IWizardAnimationControllerInjectable && _wizard != null)
        {
            ((IWizardAnimationControllerInjectable)injectable).SetWizardAnimationController(_wizard.animationController);
        }

        // Layer names are numbered from 1, so gameIndex 0 maps to TowerForeground1 and
        // TowerBackground1.
        if(injectable is IForegroundLayerInjectable)
        {
            ((IForegroundLayerInjectable)injectable).SetForegroundLayer(LayerMask.NameToLayer("TowerForeground" + (_gameIndex+1)));
        }

        if(injectable is IBackgroundLayerInjectable)
        {
            ((IBackgroundLayerInjectable)injectable).SetBackgroundLayer(LayerMask.NameToLayer("TowerBackground" + (_gameIndex+1)));
        }

        if(injectable is IDropSpeedModelInjectable)
        {
            ((IDropSpeedModelInjectable)injectable).SetDropSpeedModel(_gameModel.GetDataModel<DataModelFloat>("DROP_SPEED"));
        }

        if(injectable is IHealthModelInjectable)
        {
            ((IHealthModelInjectable)injectable).SetHealthModel(_gameModel.GetDataModel<DataModelInt>("HEALTH"));
        }

        if(injectable is IWorldIdInjectable)
        {
            ((IWorldIdInjectable)injectable).SetWorldId(_worldId);
        }

        // IEffectRunnerInjectable objects get the spell runner, not the main one.
        if(injectable is IEffectRunnerInjectable)
        {
            ((IEffectRunnerInjectable)injectable).SetEffectRunner(_spellEffectRunner);
        }

        if(injectable is IGameDataModel)
        {
            ((IGameDataModel)injectable).SetGameData(_gameData);
        }

        if(injectable is ITowerBackgroundCameraInjectable)
        {
            ((ITowerBackgroundCameraInjectable)injectable).SetTowerBackgroundCamera(_backgroundCamera);
        }

        if(injectable is IGamePlayRuleInjectable)
        {
            ((IGamePlayRuleInjectable)injectable).SetGamePlayRule(gamePlayRule);
        }

        if(injectable is ISceneryInjectable)
        {
            ((ISceneryInjectable)injectable).SetScenery(_scenery);
        }

        if(injectable is IWorldCurseSpawnerInjectable)
        {
            ((IWorldCurseSpawnerInjectable)injectable).SetWorldCurseSpawner(_worldCurseSpawner);
        }

        if(injectable is ICameraContainerInjectable)
        {
            ((ICameraContainerInjectable)injectable).SetCameraContainer(_cameraContainer);
        }

        if(injectable is IFloorFactoryInjectable)
        {
            ((IFloorFactoryInjectable)injectable).SetFloorFactory(_floorFactory);
        }

        if (injectable is IBrickContainerInjectable)
        {
            ((IBrickContainerInjectable)injectable).SetBrickContainer(_brickContainer);
        }

        if(injectable is ISpellCollecterContainerInjectable)
        {
            ((ISpellCollecterContainerInjectable)injectable).SetSpellCollecterContainer(_spellCollecterContainer);
        }

        if(injectable is IGameDataInjectable)
        {
            ((IGameDataInjectable)injectable).SetGameData(_gameData);
        }

        if(injectable is IGameSetupInjectable)
        {
            ((IGameSetupInjectable)injectable).SetGameSetup(_gameSetupModel);
        }

        if(injectable is IUserInjectable)
        {
            ((IUserInjectable)injectable).SetUser(user);
        }

        if(injectable is IGameModelInjectable)
        {
            ((IGameModelInjectable)injectable).SetGameModel(_gameModel);
        }

        if(injectable is IBrickGuideInjectable)
        {
            ((IBrickGuideInjectable)injectable).SetBrickGuide(brickGuide);
        }

        if(injectable is ISpellContainerSpawnerInjectable)
        {
            ((ISpellContainerSpawnerInjectable)injectable).SetSpellContainerSpawner(_spellContainerSpawner);
        }

        if(injectable is ITowerPartRemoveCheckerInjectable)
        {
            ((ITowerPartRemoveCheckerInjectable)injectable).SetTowerPartRemoveChecker(_towerPartRemoveChecker);
        }

        if(injectable is IBrickPickerInjectable)
        {
            ((IBrickPickerInjectable)injectable).SetBrickPicker(brickPicker);
        }

        if(injectable is IBrickRemoveOffsetInjectable)
        {
            ((IBrickRemoveOffsetInjectable)injectable).SetBrickRemoveOffset(_brickRemoveOffset);
        }

        if(injectable is ISpellPickerInjectable)
        {
            ((ISpellPickerInjectable)injectable).SetSpellPicker(spellPicker);
        }

        if(injectable is IFinishMessageResourceIdInjectable)
        {
            ((IFinishMessageResourceIdInjectable)injectable).SetFinishMessageResourceId(finishMessageResourceId);
        }

        if(injectable is IBrickEffectContainerInjectable)
        {
            ((IBrickEffectContainerInjectable)injectable).SetBrickEffectContainer(_brickEffectContainer);
        }

        if(injectable is IGameStatsInjectable && user != null)
        {
            ((IGameStatsInjectable)injectable).SetGameStats(user.gameStats);
        }

        if(injectable is INudgeSnapAllowedInjectable)
        {
            ((INudgeSnapAllowedInjectable)injectable).SetNudgeSnapAllowed(_nudgeSnapAllowed);
        }

        _Inject(injectable);
    }

    /// <summary>
    /// Only sets the flag; see _paused for what stops and what keeps running.
    /// </summary>
    public virtual void Pause()
    {
        _paused = true;
    }

    public virtual void Resume()
    {
        _paused = false;
    }

    public virtual void DisableControl()
    {
    }

    public virtual void ResumeControl()
    {
    }

    public virtual void SetSpawnedWorldObject(GameObject go, string resourceName)
    {
    }

    /// <summary>
    /// −2 marks an omitted collider layer and is replaced by layer: layer 8 with no colliderLayer
    /// gives 8, while an explicit −1 is passed through as −1. The request only raises
    /// worldObjectRequest, so without a subscriber nothing is spawned.
    /// </summary>
    public void RequestWorldObject(WorldObject worldObject, string resourceName, Vector3 position, int layer, Vector3 scale, int colliderLayer = -2)
    {
        if(colliderLayer == -2)
            colliderLayer = layer;

        _OnWorldObjectRequest(worldObject, resourceName, position, layer, colliderLayer, scale);
    }

    public void RequestWorldObject(WorldObject worldObject, string resourceName, Vector3 position, int layer, int colliderLayer = -2)
    {
        RequestWorldObject(worldObject, resourceName, position, layer, Vector3.one, colliderLayer);
    }

    /// <summary>
    /// The object is dropped from the list and unhooked when it raises remove.
    /// </summary>
    public void AddWorldObject(WorldObject worldObject)
    {
        _worldObjects.Add(worldObject);
        worldObject.remove += _HandleWorldObjectRemoved;
    }

    /// <summary>
    /// Returns a new list each call with the objects of type T, in the order they were added.
    /// </summary>
    public List<T> GetWorldObjects<T>() where T:WorldObject
    {
        List<T> result = new List<T>();
        foreach(WorldObject worldObject in _worldObjects)
        {
            if(worldObject is T)
            {
                result.Add((T)worldObject);
            }
        }

        return result;
    }

    /// <summary>
    /// Finds the latest recorded change at or before timestamp, starting from a GAME entry at −1.
    /// Example: with changes (0, GAME) and (12, FINISH), timestamp 5 gives GAME and 12 gives
    /// FINISH. Equal timestamps keep the first recorded entry, and an empty history gives GAME.
    /// </summary>
    public string GetStateAtTime(float timestamp)
    {
        string result = "GAME";
        if(_stateChanges.Count > 0)
        {
            StateChange stateChange = new StateChange(-1, "GAME");

            foreach(StateChange currentStateChange in _stateChanges)
            {
                if(currentStateChange.timestamp <= timestamp && currentStateChange.timestamp > stateChange.timestamp)
                {
                    stateChange = currentStateChange;
                }
            }

            result = stateChange.stateName;
        }
        return result;
    }

    /// <summary>
    /// Returns the largest recorded timestamp, or −1 when nothing is recorded; on ties the earliest
    /// entry wins.
    /// </summary>
    public float GetCurrentStateTimestamp()
    {
        float result = -1;
        if(_stateChanges.Count > 0)
        {
            StateChange latest = _stateChanges[0];
            foreach(StateChange currentStateChange in _stateChanges)
            {
                if(currentStateChange.timestamp > latest.timestamp)
                {
                    latest = currentStateChange;
                }
            }

            result = latest.timestamp;
        }
        return result;
    }

    public virtual void SpawnBrick()
    {
    }

    public virtual void RespawnCurrentWorldObjects()
    {
    }

    public virtual void DisableBrickSpawning()
    {
    }

    public virtual void EnableBrickSpawning()
    {
    }

    /// <summary>
    /// Looks up a public instance field of gameStats by exact name and sets it. The field must hold
    /// a DataModelBool; an unknown name changes nothing.
    /// </summary>
    public void SetUserGameStatsBool(string propertyName, bool data)
    {
        if(user != null)
        {
            FieldInfo[] fieldInfo = user.gameStats.GetType().GetFields( BindingFlags.Instance|BindingFlags.Public );

            foreach (FieldInfo item in fieldInfo)
            {
                if(item.Name == propertyName)
                {
                    (item.GetValue(user.gameStats) as DataModelBool).value = data;
                }
            }
        }
    }

    /// <summary>
    /// Entering GAME moves _startTime to now, so offsets are measured from the latest GAME entry,
    /// and changes before the first GAME (such as INTRO) are not recorded. Example: GAME at
    /// Time.time 3 records (0, GAME), and FINISH at 63 records (60, FINISH).
    /// </summary>
    protected void _RegisterStateChange(string stateName)
    {
        float timestamp = Time.time;
        if(stateName == "GAME")
        {
            _startTime = timestamp;
        }
        if(_startTime >= 0)
        {
            timestamp = timestamp - _startTime;
            _stateChanges.Add(new StateChange(timestamp, stateName));
        }
    }

    protected void _CleanupWorldObjects()
    {
        WorldObject[] worldObjects = _worldObjects.ToArray();
        foreach (WorldObject worldObject in worldObjects)
        {
            worldObject.Cleanup();
        }
    }

    /// <summary>
    /// Objects registered during _Init keep ready false until each one raises init.
    /// </summary>
    protected void _RegisterInitableWorldObject(WorldObject worldObject)
    {
        _initableWorldObjects.Add(worldObject);
        worldObject.init += _HandleWorldObjectInit;
    }

    /// <summary>
    /// Records the change before raising the request, so listeners that query GetStateAtTime
    /// already see it.
    /// </summary>
    protected void _ChangeState(string state, object data = null)
    {
        _RegisterStateChange(state);
        _OnStateRequest(state, data);
    }

    /// <summary>
    /// Resets all stats before storing the player count, so values from an earlier game do not
    /// carry over.
    /// </summary>
    protected virtual void _InitPlayerStats(int numPlayers)
    {
        if(user != null)
        {
            user.gameStats.Reset();
            user.gameStats.numPlayers.value = numPlayers;
        }
    }

    /// <summary>
    /// The curse spawner keeps updating through FINISH and FINISH_REQUESTED so that its waves can
    /// end, but curse effects are allowed only during GAME.
    /// </summary>
    protected override void _PreUpdateController()
    {
        if(!_paused)
        {
            if(_worldCurseSpawner != null)
            {
                if(stateMachine.state == "GAME" || stateMachine.state == "FINISH" || stateMachine.state == "FINISH_REQUESTED")
                {
                    _worldCurseSpawner.allowCurseEffects = stateMachine.state == "GAME";
                    _worldCurseSpawner.Update();
                }
            }

            if(_effectRunner != null)
                _effectRunner.Update();

            if(_spellEffectRunner != null)
                _spellEffectRunner.Update();
        }
    }

    /// <summary>
    /// Pausing skips only the base state update; the mirror cameras, dropped-brick checker, world
    /// objects and brick effects keep updating. The checker runs only in GAME and ROOF.
    /// </summary>
    protected override void _UpdateController()
    {
        if(!_paused)
            base._UpdateController();

        if(_backgroundCamera != null)
            _backgroundCamera.Update();

        if(_foregroundCamera != null)
            _foregroundCamera.Update();

        if(_brickDroppedChecker != null)
        {
            if(stateMachine.state == "GAME" || stateMachine.state == "ROOF")
            {
                _brickDroppedChecker.Update();
            }
        }

        WorldObject[] worldObjects = _worldObjects.ToArray();
        foreach (WorldObject worldObject in worldObjects)
        {
            worldObject.Update();
        }

        if(_brickEffectContainer != null)
        {
            _brickEffectContainer.Update();
        }
    }

    /// <summary>
    /// Subclasses overriding this should keep the brick effect container's fixed step.
    /// </summary>
    protected virtual void _FixedUpdate()
    {
        if(_brickEffectContainer != null)
        {
            _brickEffectContainer.FixedUpdate();
        }
    }

    /// <summary>
    /// Called by Inject after all built-in interfaces, for subclass-specific values.
    /// </summary>
    protected virtual void _Inject(IInjectable injectable)
    {
    }

    /// <summary>
    /// The effect set is chosen by the state active at spawn time. Each effect is bound to the
    /// brick and added to the container before it is injected.
    /// </summary>
    protected void _AddBrickEffects(Brick brick)
    {
        string stateName = stateMachine.state;

        if(_brickEffectContainer != null && brickEffectTypesByState != null
            && brickEffectTypesByState.ContainsKey(stateName))
        {
            Type[] types = brickEffectTypesByState[stateName];

            foreach(Type t in types)
            {
                AbstractBrickEffect effect = (AbstractBrickEffect)Activator.CreateInstance(t);
                effect.SetBrick(brick);
                _brickEffectContainer.AddEffect(effect);
                Inject(effect);
            }
        }
    }

    protected void _OnGameFinished()
    {
        if(user != null)
        {
            user.gameStats.levelComplete.value = true;
            user.gameStats.numberOfRotates.value = user.gameStats.numberOfRotates.value;
            user.gameStats.timesMagicUsed.value = user.gameStats.timesMagicUsed.value;
            user.gameStats.bricksDropped.value = user.gameStats.bricksDropped.value;

            // The medal count is stored only when this user is the primary user.
            if(user.id == user.gameStats.primaryUser.value)
            {
                user.gameStats.medalCount.value = Singleton<GameTypeAndModeManager>.instance.GetMedalCountCurrentUser();
            }

            user.gameStats.Trace();
        }

        if(gameFinished != null)
        {
            gameFinished(this);
        }
    }

    protected void _OnBrickSpawned(Brick brick)
    {
        if(brickSpawned != null)
        {
            brickSpawned(brick);
        }
    }

    /// <summary>
    /// Both the dropped-brick count and the brickLost event depend on a user being present; with no
    /// user, listeners are not told.
    /// </summary>
    protected void _OnBrickLost(Brick brick)
    {
        if(user != null)
        {
            user.gameStats.bricksDropped.value++;

            if(brickLost != null)
            {
                brickLost(brick);
            }
        }
    }

    protected void _OnCurrentBrickLost(Brick brick)
    {
        if(currentBrickLost != null)
        {
            currentBrickLost(brick);
        }
    }

    protected void _OnBrickPlaced(Brick brick)
    {
        if(brickPlaced != null)
        {
            brickPlaced(brick);
        }
    }

    /// <summary>
    /// The tower values are not passed on; listeners receive only the controller.
    /// </summary>
    protected void _OnRoofFinish(float[] towerValues)
    {
        if(roofFinish != null)
        {
            roofFinish(this);
        }
    }

    protected void _OnSpellCast(string spellName)
    {
        if(spellCast != null)
        {
            spellCast(this, spellName);
        }
    }

    private void _OnWorldObjectRequest(WorldObject worldObject, string resourceName, Vector3 position, int layer, int colliderLayer, Vector3 scale)
    {
        if(worldObjectRequest != null)
        {
            worldObjectRequest(this, worldObject, resourceName, position, layer, colliderLayer, scale);
        }
    }

    protected void _OnTrigger(string triggerName)
    {
        if(trigger != null)
        {
            trigger(triggerName);
        }
    }

    /// <summary>
    /// The parameter carries the requested state name.
    /// </summary>
    protected void _OnStateRequest(string stateMachine, object data = null)
    {
        if(stateRequest != null)
        {
            stateRequest(this, stateMachine, data);
        }
    }

    protected void _OnCurseActivated(int waveNumber)
    {
        if(cursesActivated != null)
        {
            cursesActivated(waveNumber);
        }
    }

    protected void _OnCurseDeactivated()
    {
        if(cursesDeactivated != null)
        {
            cursesDeactivated();
        }
    }

    protected void _OnStatusChange()
    {
        if(statusChange != null)
        {
            statusChange();
        }
    }

    protected void _OnStateChange(string state, string prevState)
    {
        if(stateChange != null)
        {
            stateChange(state, prevState);
        }
    }

    /// <summary>
    /// Each time no initable objects remain, ready is set and statusChange is raised, so repeated
    /// calls after that point raise it again.
    /// </summary>
    protected void _HandleWorldObjectInit(WorldObject worldObject)
    {
        if(worldObject != null)
        {
            worldObject.init -= _HandleWorldObjectInit;
            if(_initableWorldObjects.Contains(worldObject))
            {
                _initableWorldObjects.Remove(worldObject);
            }
        }

        if(_initableWorldObjects.Count == 0)
        {
            ready = true;
            _OnStatusChange();
        }
    }

    protected void _HandleEffectPreStart(AbstractEffect effect)
    {
        InjectionUtil.InjectEffect(this, effect);
    }

    /// <summary>
    /// The effect runners are cleared before the base handler so that no effects run into FINISH,
    /// ROOF or BASK. finished is updated after it. The wizard's movement follows only states it has
    /// a controller for, and stateChange is raised last with the new and previous state.
    /// </summary>
    protected override void _HandleStateChange(string stateName, string prevStateName, object data)
    {
        if(stateName == "FINISH" || stateName == "ROOF" || stateName == "BASK")
        {
            if(_effectRunner != null)
            {
                _effectRunner.Clear();
            }

            if(_spellEffectRunner != null)
            {
                _spellEffectRunner.Clear();
            }
        }
        base._HandleStateChange(stateName, prevStateName, data);

        if(stateName == "FINISH")
        {
            if(user != null)
            {
                user.gameStats.finished.value = true;
            }
            finished = true;
        }
        else if(stateName == "GAME")
        {
            finished = false;
        }

        if(_wizard != null && _wizard.movementController != null)
        {
            if(_wizard.movementController.HasStateController(stateName))
            {
                _wizard.movementController.ChangeState(stateName);
            }
        }

        _OnStateChange(stateName, prevStateName);
    }

    /// <summary>
    /// While brick spawning is off, a cast updates no stats and raises no spellCast.
    /// </summary>
    protected void _HandleSpellCast(string spellName)
    {
        if(!_brickSpawningActive)
        {
            return;
        }

        if(user != null)
        {
            user.gameStats.timesMagicUsed.value++;
            user.gameStats.AddSpellsUsed(spellName);
        }

        _OnSpellCast(spellName);
    }

    protected void _HandleGameFinished()
    {
        _OnGameFinished();
    }

    protected void _HandleRoofFinished(float[] towerValues)
    {
        _OnRoofFinish(towerValues);
    }

    /// <summary>
    /// Forwards with the default scale of one.
    /// </summary>
    protected void _HandleWorldObjectRequest(WorldObject worldObject, string resourceName, Vector3 position, int layer, int colliderLayer)
    {
        RequestWorldObject(worldObject, resourceName, position, layer, colliderLayer);
    }

    private void _HandleWorldObjectRemoved(WorldObject worldObject)
    {
        worldObject.remove -= _HandleWorldObjectRemoved;
        _worldObjects.Remove(worldObject);
    }

    /// <summary>
    /// Keeps the larger wave number: with a highest of 3, wave 2 leaves it at 3, and wave 4 raises
    /// it to 4.
    /// </summary>
    private void _HandleCurseDeactivated(int waveNumber)
    {
        if(user != null)
        {
            user.gameStats.waveNumber.value = waveNumber;
            user.gameStats.highestWaveNumber.value = Mathf.Max(waveNumber, user.gameStats.highestWaveNumber.value);
        }
        _OnCurseDeactivated();
    }

    /// <summary>
    /// Queues a TimedControllerRumbleEffect on the main runner before announcing the wave.
    /// </summary>
    private void _HandleCurseActivated(int waveNumber)
    {
        _effectRunner.AddEffect(new TimedControllerRumbleEffect(128, 0, 1.5f, true));
        _OnCurseActivated(waveNumber);
    }

    private void _HandleBrickCountChanged(int newValue, int oldValue)
    {
        if(user != null)
        {
            user.gameStats.brickCount.value = newValue;
        }
    }

    private void _HandleTowerHeightChanged(float newValue, float oldValue)
    {
        if(user != null)
        {
            user.gameStats.towerHeight.value = newValue;
        }
    }

    /// <summary>
    /// Effects are attached before brickSpawned listeners run, so listeners already see them.
    /// </summary>
    protected virtual void _HandleBrickSpawned(Brick brick)
    {
        _AddBrickEffects(brick);
        _OnBrickSpawned(brick);
    }

    protected virtual void _HandleBrickPlaced(Brick brick)
    {
        _OnBrickPlaced(brick);
    }

    protected void _HandleBrickLost(Brick brick)
    {
        _OnBrickLost(brick);
    }

    protected void _HandleCurrentBrickLost(Brick brick)
    {
        _OnCurrentBrickLost(brick);
    }

    /// <summary>
    /// A roof is treated as a spawned brick, so it also receives the brick effects for the current
    /// state.
    /// </summary>
    protected void _HandleRoofSpawned(Brick brick)
    {
        _HandleBrickSpawned(brick);
    }

    /// <summary>
    /// value must be non-null because its PLAYER model is read at once. Every IGameDataModel in the
    /// model shares this controller's _gameData.
    /// </summary>
    private void _SetGameModel(GameModel value)
    {
        _gameModel = value;

        _playerModel = _gameModel.GetDataModel<DataModelString>("PLAYER");

        foreach(IDataModel dm in _gameModel.values)
        {
            if(dm is IGameDataModel)
            {
                ((IGameDataModel)dm).SetGameData(_gameData);
            }
        }
    }

    /// <summary>
    /// Disabling uses the spell runner, which exists only after Init.
    /// </summary>
    private void _SetBrickSpawningActive(bool value)
    {
        _brickSpawningActive = value;
        if(_brickSpawningActive)
        {
            EnableBrickSpawning();
        }
        else
        {
            _spellEffectRunner.Clear();
            DisableBrickSpawning();
        }
    }

    /// <summary>
    /// timestamp is an offset in seconds from the latest GAME entry.
    /// </summary>
    protected struct StateChange
    {
        public float timestamp;
        public string stateName;
        public StateChange(float timestampIn, string stateNameIn)
        {
            timestamp = timestampIn;
            stateName = stateNameIn;
        }
    }
}
