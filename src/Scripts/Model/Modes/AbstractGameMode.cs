/*
 * Builds and coordinates one tower-building match made of several per-player game controllers,
 * driven by an inherited state machine whose states include EXPLANATION, INTRO, PLAY and END.
 * Factories and resources are set first through the Set* methods. Then Init creates the shared
 * models and calls the subclass hooks, AddGameController wires each player's GameModel and
 * collaborators, Setup creates the backgrounds from the first controller, and Start enters the
 * first state. End conditions only queue requests from their success callbacks. _UpdateController
 * turns those queued requests into finish or win transitions and events on the next tick, while
 * GameEnd and GameModeEnd rank the players and raise the final events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

public abstract class AbstractGameMode : StateMachineFlowController, IBackgroundModelInjectable, ICleanup, IUpdatable
{
	public bool skipIntroduction;
	public bool skipExplanation;
	protected AbstractCondition _gameModeEndCondition;
	protected ISpellPickerFactory _spellPickerFactory;
	protected ICurseSpawnerFactory _curseSpawnerFactory;
	protected IBrickPickerFactory _brickPickerFactory;
	protected SpellContainerSpawnerFactory _spellContainerSpawnerFactory;
	protected DropSpeedControllerFactory _dropSpeedControllerFactory;
	protected BrickDroppedCheckerFactory _brickDroppedCheckerFactory;
	protected BackgroundsFactory _backgroundFactory;
	protected DataModelFloat _highestTowerModel;
	protected DataModelFloat _lowestTowerModel;
	protected NextBrickController _nextBrickController;
	protected string _levelId;
	protected DataModelFloat _dropSpeedModel;
	protected DropSpeedController _dropSpeedController;
	protected DataModelFloat _windStrengthMaxModel;
	protected DataModelFloat _windStrengthMinModel;
	protected AbstractBackground[] _backgrounds;
	protected FloorFactory _floorFactory;
	protected string _roofResource;
	protected int _worldId;
	protected WorldCurseSpawnerFactory _worldCurseSpawnerFactory;
	protected AbstractSpellCaster _spellCaster;

	/// <summary>
	/// Set when the mode-wide end condition succeeds; it is not read by any code shown here.
	/// </summary>
	protected bool _gameModeEnded;

	protected Dictionary<String, AbstractCondition> _gameEndConditions = new Dictionary<string, AbstractCondition>();

	//GameModels injectable into gamecontrollers
	protected Dictionary<String, GameModel> _gameModels = new Dictionary<string, GameModel>();

	//GameControllers injectable into all kind of states
	protected List<AbstractGameController> _gameControllers = new List<AbstractGameController>();

	/// <summary>
	/// One controller per added game, created in _FillGameModel and kept here only so _Cleanup can
	/// release each one.
	/// </summary>
	private List<BrickCountController> _brickCountControllers = new List<BrickCountController>();

	/// <summary>
	/// Maps a state name to the brick effect types used in that state. The same dictionary instance
	/// is handed to every game controller, so changes made after AddGameController affect all of
	/// them.
	/// </summary>
	protected Dictionary<string, Type[]> _brickEffectTypesByState;

	protected string _explanationId;
	protected MusicStruct[] _musicResources;

	protected bool _allowWizardMoveDownInBask = true;
	public event Action<string, float> gameEnd;
	public event Action<string[], float[], List<MatchRankData>, bool> gameModeEnd;
	public event Action<string, float> gameEndRequest;
	public event Action<string[], float[]> gameModeEndRequest;

	/// <summary>
	/// Ids of games whose own end condition succeeded, queued in _OnGameEndRequest and drained once
	/// per tick in _UpdateController. Duplicate ids are not filtered.
	/// </summary>
	protected List<string> _gameControllersToEndRequest = new List<string>();
	/// <summary>
	/// Ids waiting for the win transition, set in _OnGameModeEndRequest; null means nothing is
	/// pending, and _UpdateController resets it to null after handling it.
	/// </summary>
	private string[] _gameControllersToModeEndRequest;
	protected bool _showControls;

	/// <summary>
	/// Starts at 1 and gains one per AddGameController, so with three players it is 4. It is the
	/// baseline that natural finishes count down from in _UpdateMatchRankOnEnd.
	/// </summary>
	private int _highestRank = 1;

	/// <summary>
	/// Reads and writes the shared wind model that every GameModel holds as WIND_STRENGTH_MAX.
	/// Before Init runs, the getter returns 0 and the setter does nothing.
	/// </summary>
	public float windStrengthMax
	{
		get { return _GetWindStrengthMax(); }
		set { _SetWindStrengthMax (value); }
	}

	public float windStrengthMin
	{
		get { return _GetWindStrengthMin(); }
		set { _SetWindStrengthMin (value); }
	}

	public string levelId
	{
		get { return _levelId; }
		set { _SetLevelId (value); }
	}

	/// <summary>
	/// Needs the drop speed controller factory to be set beforehand, because that factory is used
	/// without a null check. The base brick effect map is built before _Init, so a subclass's _Init
	/// can replace it, and state controllers are created last so they can depend on anything _Init
	/// made.
	/// </summary>
	public void Init()
	{
		_dropSpeedModel = new DataModelFloat ();
		_dropSpeedModel.value = Settings.game.brickDropSpeedDefault;

		_highestTowerModel = new DataModelFloat ();
		_lowestTowerModel = new DataModelFloat();

		// The drop speed controller reads the highest tower model, which is created just above and
		// which this class never writes to.
		_dropSpeedController = _dropSpeedControllerFactory.CreateDropSpeedController (_dropSpeedModel, _highestTowerModel);

		_windStrengthMaxModel = new DataModelFloat ();
		_windStrengthMaxModel.value = 1f;

		_windStrengthMinModel = new DataModelFloat ();
		_windStrengthMinModel.value = -1f;

		// In both GAME and ROOF states, bricks get only the BrickClipper effect by default.
		_brickEffectTypesByState = new Dictionary<String, Type[]>();
		_brickEffectTypesByState.Add ("GAME", new Type[1]{typeof(BrickClipper)});
		_brickEffectTypesByState.Add ("ROOF", new Type[1]{typeof(BrickClipper)});

		if (_brickPickerFactory != null)
		{
			_brickPickerFactory.Init ();
		}

		_Init ();

		_InitStateControllers ();
	}

	protected virtual void _Init()
	{

	}

	protected virtual void _InitStateControllers()
	{

	}

	/// <summary>
	/// Uses _gameControllers[0], so it must run after at least one AddGameController call.
	/// </summary>
	public virtual void Setup()
	{
		_CreateBackgrounds ();
	}

	/// <summary>
	/// Sets the state machine's state directly, so a caller can skip into any named state, for
	/// example PLAY.
	/// </summary>
	public virtual void Start(string stateName = "EXPLANATION")
	{
		stateMachine.state = stateName;
	}

	/// <summary>
	/// Releases the shared models, the backgrounds, the conditions and the per-game helpers. The
	/// success handlers are removed before each condition is cleaned up, so a condition that fires
	/// during its own cleanup no longer reaches this mode.
	/// </summary>
	protected override void _Cleanup()
	{
		base._Cleanup ();

		if (_dropSpeedModel != null)
		{
			_dropSpeedModel.Cleanup ();
		}

		if (_dropSpeedController != null)
		{
			_dropSpeedController.Cleanup ();
		}

		if (_spellCaster != null)
		{
			_spellCaster.Cleanup ();
		}

		if (_backgrounds != null) {
			foreach (AbstractBackground background in _backgrounds) {
				background.Cleanup ();
			}
		}

		foreach(GameModel gameModel in _gameModels.Values) {
			gameModel.Cleanup ();
		}

		if (_gameModeEndCondition != null)
		{
			_gameModeEndCondition.success -= _HandleGameModeEndConditionSuccess;
			_gameModeEndCondition.Cleanup ();
		}

		if (_nextBrickController != null)
		{
			_nextBrickController.Cleanup ();
		}

		foreach(AbstractCondition condition in _gameEndConditions.Values) {
			condition.success -= _HandleGameEndConditionSuccess;
			condition.Cleanup ();
		}

		if (_brickCountControllers != null)
		{
			foreach(BrickCountController controller in _brickCountControllers)
			{
				controller.Cleanup ();
			}
		}
	}

	public virtual float ModifyHorizontalMoveLimit(float limit)
	{
		return limit;
	}

	public void SetBackgroundFactory(BackgroundsFactory backgroundModel)
	{
		_backgroundFactory = backgroundModel;
	}

	public void SetSpellPickerFactory(ISpellPickerFactory spellPickerModel)
	{
		_spellPickerFactory = spellPickerModel;
	}

	public void SetCurseSpawnerFactory(ICurseSpawnerFactory curseSpawnerModel)
	{
		_curseSpawnerFactory = curseSpawnerModel;
	}

	/// <summary>
	/// A resettable factory is reset each time it is assigned, so a reused factory starts fresh for
	/// this mode.
	/// </summary>
	public void SetBrickPickerFactory(IBrickPickerFactory brickPickerModel)
	{
		_brickPickerFactory = brickPickerModel;

		if (_brickPickerFactory is IResettable)
		{
			(_brickPickerFactory as IResettable).Reset ();
		}
	}

	public void SetSpellContainerSpawnerFactory(SpellContainerSpawnerFactory spellContainerSpawnerFactory)
	{
		_spellContainerSpawnerFactory = spellContainerSpawnerFactory;
	}

	public void SetDropSpeedControllerFactory(DropSpeedControllerFactory dropSpeedControllerFactory)
	{
		_dropSpeedControllerFactory = dropSpeedControllerFactory;
	}

	public void SetBrickDroppedCheckerFactory(BrickDroppedCheckerFactory brickDroppedCheckerFactory)
	{
		_brickDroppedCheckerFactory = brickDroppedCheckerFactory;
	}

	public void SetFloorFactory(FloorFactory floorFactory)
	{
		_floorFactory = floorFactory;

		if (_floorFactory is IResettable)
		{
			(_floorFactory as IResettable).Reset ();
		}
	}

	public void SetRoofResourceName(string roofResourceName)
	{
		_roofResource = roofResourceName;
	}

	public void SetWorldId(int worldId)
	{
		_worldId = worldId;
	}

	public void SetExplanationResource(string explanationId)
	{
		_explanationId = explanationId;
	}

	public void SetMusicResources(MusicStruct[] musicResources) {
		_musicResources = musicResources;
	}

	public void SetWorldCurseSpawnerFactory(WorldCurseSpawnerFactory worldCurseSpawnerFactory)
	{
		_worldCurseSpawnerFactory = worldCurseSpawnerFactory;

		if (_worldCurseSpawnerFactory is IResettable) {
			(_worldCurseSpawnerFactory as IResettable).Reset ();
		}
	}

	/// <summary>
	/// Gives one player its own GameModel. The drop speed and wind models are shared with every
	/// other player, while tower height, progress, camera offset, next brick, player id and match
	/// rank are new for each call. It then registers the model under gameController.id, which must
	/// be unique because Dictionary.Add throws on a duplicate key. The brick picker factory and the
	/// spell container spawner factory must already be set, because both are used without a null
	/// check.
	/// </summary>
	public void AddGameController(AbstractGameController gameController, Rect viewPort, int gameCount)
	{
		var gameModel = new GameModel();

		// If Init has not run, this player gets its own drop speed model at the default speed
		// instead of the shared one.
		DataModelFloat dropSpeedModel = null;
		if(_dropSpeedModel == null) {
			dropSpeedModel = new DataModelFloat ();
			dropSpeedModel.value = Settings.game.brickDropSpeedDefault;
		} else {
			dropSpeedModel = _dropSpeedModel;
		}
		gameModel.AddDataModel ("DROP_SPEED", dropSpeedModel);
		// When Init has not run, these wind models are still null, and null entries are stored.
		gameModel.AddDataModel ("WIND_STRENGTH_MAX", _windStrengthMaxModel);
		gameModel.AddDataModel ("WIND_STRENGTH_MIN", _windStrengthMinModel);
		gameModel.AddDataModel ("TOWER_HEIGHT", new TowerHeightModel ());
		gameModel.AddDataModel ("PROGRESS", new ProgressModel());
		gameModel.AddDataModel ("SPELL_PREVIEW", new DataModelString ());

		var cameraOffsetModel = new DataModelFloat ();
		gameModel.AddDataModel("CAMERA_OFFSET", cameraOffsetModel);

		// Each call replaces _nextBrickController, so only the controller of the most recently
		// added game is kept in that field and cleaned up in _Cleanup.
		DataModelString nextBrickModel = new DataModelString ();
		_nextBrickController = new NextBrickController (nextBrickModel);
		gameController.Inject (_nextBrickController);
		gameModel.AddDataModel ("NEXT_BRICK", nextBrickModel);

		DataModelString playerModel = new DataModelString ();
		playerModel.value = gameController.id;
		gameModel.AddDataModel ("PLAYER", playerModel);

		// A value of -1 means not yet ranked; _UpdateMatchRankOnEnd and the rank adjustment loop
		// both test for this sentinel.
		var matchRank = new DataModelInt ();
		matchRank.value = -1;
		gameModel.AddDataModel ("MATCH_RANK", matchRank);

		// Runs before the model is assigned to the controller and before it is stored in
		// _gameModels, so an override must use the parameters rather than look the model up by id.
		_FillGameModel(gameModel, gameController);

		gameController.gameModel = gameModel;

		_gameModels.Add (gameController.id, gameModel);
		_gameControllers.Add (gameController);

		if (_spellCaster != null)
		{
			_spellCaster.AddGameController (gameController);
		}

		if (_ShouldCreateHUD(gameController))
		{
			_CreateHud (gameModel, gameController, viewPort);
		}

		// State controllers that handle per-game data receive every game as it is added, so those
		// state controllers must already exist, which Init guarantees.
		foreach (AbstractStateController stateController in _stateControllers.Values)
		{
			if (stateController is IGameModeStateController)
			{
				(stateController as IGameModeStateController).AddGameController (gameController);
				(stateController as IGameModeStateController).AddGameModel(gameController.id, gameModel);
			}
		}

		if (_spellPickerFactory != null && gameController is ISpellPickerInjectable) {
			(gameController as ISpellPickerInjectable).SetSpellPicker (_spellPickerFactory.CreateSpellPicker(gameModel));
		}

		if (_brickDroppedCheckerFactory != null) {
			gameController.SetBrickDroppedChecker (_brickDroppedCheckerFactory.CreateBrickDroppedChecker ());
		}

		gameController.SetBrickPicker (_brickPickerFactory.CreateBrickPicker ());

		gameController.SetFloorFactory (_floorFactory);
		gameController.SetRoofResource (_roofResource);

		gameController.SetWorldId (_worldId);

		gameController.SetSpellContainerSpawner (_spellContainerSpawnerFactory.CreateSpellContainerSpawner(gameModel.GetDataModel<TowerHeightModel>("TOWER_HEIGHT"), gameCount));

		if (_worldCurseSpawnerFactory != null) {
			gameController.SetWorldCurseSpawner (_worldCurseSpawnerFactory.CreateWorldCurseSpawner());
		}

		gameController.towerCamera = _CreateTowerCamera (gameModel);
		gameController.brickGuide = _CreateBrickGuide (gameModel);
		gameController.gamePlayRule = _CreateGamePlayRule ();

		gameController.brickEffectTypesByState = _brickEffectTypesByState;

		gameController.SetTowerPartRemoveChecker (_CreateTowerPartRemoveChecker (gameModel));

		gameController.SetWizardHeightModelName (_GetWizardHeightModelName ());

		gameController.SetAllowWizardMoveDownInBask(_allowWizardMoveDownInBask);

		gameController.finishMessageResourceId = _GetFinishMessageResourceId ();

		// The curse spawner is always built from the first player's model and injected into the
		// first controller, and the same spawner is then set on the new controller. For the first
		// player this means the same controller gets the spawner twice.
		if (_curseSpawnerFactory != null && gameController is ICurseSpawnerInjectable)
		{
			AbstractCurseSpawner curseSpawner = _curseSpawnerFactory.CreateCurseSpawner(_gameModels[_gameControllers[0].id]);
			_gameControllers[0].Inject (curseSpawner);
			(gameController as ICurseSpawnerInjectable).SetCurseSpawner(curseSpawner);
		}

		// Enemy controllers get the first controller injected into them.
		if (gameController is EnemyGameController)
		{
			InjectionUtil.Inject (_gameControllers [0], gameController);
		}

		_CreateScenery (gameController);
		_SetCustomGameStateControllers (gameController);

		_AddGameController (gameController);

		// Counts up the rank baseline; see _UpdateMatchRankOnEnd.
		_highestRank++;
	}

	/// <summary>
	/// Injects the given controller into every registered state controller.
	/// </summary>
	public void OnPostInit(AbstractGameController gameController)
	{
		foreach (AbstractStateController controller in _stateControllers.Values)
		{
			InjectionUtil.Inject (gameController, controller);
		}
	}

	/// <summary>
	/// Writes the seed of each seedable factory in the fixed order floor, brick picker, world
	/// curse. SetSetup reads the values back in that same order, so both sides need the same set of
	/// seedable factories for the stream to line up.
	/// </summary>
	public virtual void GetSetup(NetworkWriter writer)
	{
		if (_floorFactory is ISeedable)
		{
			writer.Write ((_floorFactory as ISeedable).seed);
		}

		if (_brickPickerFactory is ISeedable)
		{
			writer.Write ((_brickPickerFactory as ISeedable).seed);
		}

		if (_worldCurseSpawnerFactory is ISeedable)
		{
			writer.Write ((_worldCurseSpawnerFactory as ISeedable).seed);
		}
	}

	/// <summary>
	/// Reads a 32-bit integer for each seedable factory, mirroring the order in GetSetup. This must
	/// run before AddGameController creates pickers and spawners from these factories if they are
	/// to use the received seeds.
	/// </summary>
	public virtual void SetSetup(NetworkReader reader)
	{
		if (_floorFactory is ISeedable)
		{
			(_floorFactory as ISeedable).seed = reader.ReadInt32();
		}

		if (_brickPickerFactory is ISeedable)
		{
			(_brickPickerFactory as ISeedable).seed = reader.ReadInt32();
		}

		if (_worldCurseSpawnerFactory is ISeedable)
		{
			(_worldCurseSpawnerFactory as ISeedable).seed = reader.ReadInt32();
		}
	}

	/// <summary>
	/// Subscribes the controller to a fixed list of brick, roof, spell and wizard audio triggers on
	/// the global EffectTriggerManager.
	/// </summary>
	public virtual void AddEffectTriggerListeners(AbstractGameController gameController)
	{
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("BRICK_PLACED", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("BRICK_ROTATED", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("BRICK_NUDGED", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("BRICK_SPAWNED", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("PICKUP_SPELL", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("ROOF_PLACED", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("ROOF_SPAWNED", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("WIZARD_CHEER_AUDIO", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("WIZARD_ACTION_AUDIO", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("WIZARD_CAST_SELF_AUDIO", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("WIZARD_LAUGH_AUDIO", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("WIZARD_LAUGH_EVIL_AUDIO", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("WIZARD_LAUGH_HARD_AUDIO", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener ("WIZARD_STARTLE_AUDIO", gameController);
	}

	public virtual GamePositionStruct GetGamePosition(int gameIndex, int gameCount)
	{
		return GamePositionHelper.GetGamePosition(gameIndex, gameCount);
	}

	public void HandleGameStates(Dictionary<AbstractGameController, string> gameStates)
	{
		_HandleGameStates (gameStates);
	}

	public void PreGameModeEnd ()
	{
		_PreGameModeEnd ();
	}

	public void GameModeEnd(string[] ids, float[] towerValues)
	{
		_OnGameModeEnd (ids, false);
	}

	/// <summary>
	/// The towerValue argument is not passed on. _OnGameEnd reads the height from the game's
	/// TOWER_HEIGHT model instead.
	/// </summary>
	public void GameEnd(string id, float towerValue, bool natural = true)
	{
		_OnGameEnd (id, natural);
	}

	protected virtual void _AddGameController(AbstractGameController gameController)
	{
	}

	/// <summary>
	/// The backgrounds follow the first controller's zoomable camera and its CAMERA_OFFSET model,
	/// yet the same array is handed to every controller and to state controllers that accept
	/// backgrounds.
	/// </summary>
	protected virtual void _CreateBackgrounds()
	{
		_backgrounds = _backgroundFactory.CreateBackgrounds (_gameControllers[0].zoomableCamera, _gameControllers[0].gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET"));

		foreach(AbstractGameController gameController in _gameControllers) {
			gameController.SetBackgrounds (_backgrounds);
		}

		//HACK inject all gamecontrollers into background
		foreach (AbstractBackground background in _backgrounds) {
			foreach(AbstractGameController gameController in _gameControllers) {
				gameController.Inject (background);
			}
		}

		foreach (AbstractStateController stateController in _stateControllers.Values) {
			if (stateController is IBackgroundsInjectable) {
				(stateController as IBackgroundsInjectable).SetBackgrounds (_backgrounds);
			}
		}
	}

	protected virtual void _CreateScenery(AbstractGameController gameController)
	{

	}

	protected virtual void _SetCustomGameStateControllers(AbstractGameController gameController)
	{
	}

	protected virtual string _GetWizardHeightModelName()
	{
		return "TOWER_HEIGHT";
	}

	/// <summary>
	/// Handles requests queued by condition callbacks during the previous tick. Games that are
	/// winning are removed from the finish queue first, so a winner does not also get a finish
	/// transition. Each remaining game is sent to finish and reported through gameEndRequest with
	/// its tower height. The mode end progress is then copied into every PROGRESS model, pending
	/// winners are sent to win and reported through gameModeEndRequest, and the subclass update and
	/// background updates run last.
	/// </summary>
	protected override void _UpdateController()
	{
		base._UpdateController ();

		if (_gameControllersToModeEndRequest != null) {
			for (int i = 0; i < _gameControllersToModeEndRequest.Length; i++) {
				string id = _gameControllersToModeEndRequest [i];
				if (_gameControllersToEndRequest.Contains (id)) {
					_gameControllersToEndRequest.Remove (id);
				}
			}
		}

		for(int i=0; i<_gameControllersToEndRequest.Count; i++) {
			string id = _gameControllersToEndRequest [i];

			var gameController = _GetGameControllerById (id);
			if(gameController != null) {
				gameController.GoToFinishRequested ();
			}

			// Uses the indexer, so an id with no registered model, such as a null id from
			// _GetIdByCondition, throws here.
			var gameModel = _gameModels [id];
			var towerHeightModel = gameModel.GetDataModel ("TOWER_HEIGHT") as TowerHeightModel;

			if (gameEndRequest != null) {
				gameEndRequest (id, towerHeightModel.value);
			}
		}
		_gameControllersToEndRequest.Clear ();

		// Every player's PROGRESS shows the single mode-wide condition progress, not a value for
		// that player.
		if (_gameModeEndCondition != null) {
			foreach(string id in _gameModels.Keys) {
				var progressModel = _gameModels [id].GetDataModel ("PROGRESS") as ProgressModel;
				progressModel.value = _gameModeEndCondition.progress;
			}
		}

		if (_gameControllersToModeEndRequest != null) {
			foreach (string id in _gameControllersToModeEndRequest) {
				// Unlike the finish loop above, this has no null check, so each id here must
				// belong to a registered controller.
				_GetGameControllerById (id).GoToWinRequested ();
			}

			if (gameModeEndRequest != null) {
				gameModeEndRequest (_gameControllersToModeEndRequest, _GetTowerValues(_gameControllersToModeEndRequest));
			}

			_gameControllersToModeEndRequest = null;
		}

		_Update ();

		if (_backgrounds != null)
		{
			foreach (AbstractBackground background in _backgrounds) {
				background.Update ();
			}
		}
	}

	/// <summary>
	/// Steps the drop speed controller once per tick. An override that does not call base stops
	/// that stepping.
	/// </summary>
	protected virtual void _Update()
	{
		_dropSpeedController.Update ();	
	}
		
	/// <summary>
	/// Adds a BRICK_COUNT model fed by a BrickCountController that is injected into the game
	/// controller. Overrides should call base, because subclasses such as the auto-build mode read
	/// BRICK_COUNT afterwards.
	/// </summary>
	protected virtual void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
	{
		var brickCount = new DataModelInt ();
		gameModel.AddDataModel ("BRICK_COUNT", brickCount);

		var brickCountController = new BrickCountController(brickCount);
		gameController.Inject (brickCountController);

		_brickCountControllers.Add (brickCountController);
	}

	protected virtual bool _ShouldCreateHUD(AbstractGameController gameController)
	{
		return true;
	}

	protected virtual void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
	{
	}

	protected virtual BrickGuide _CreateBrickGuide(GameModel gameModel)
	{
		var brickGuide = new BrickGuide (Color.white);

		return brickGuide;
	}

	protected virtual AbstractGamePlayRule _CreateGamePlayRule()
	{
		return null;
	}

	protected virtual string _GetFinishMessageResourceId()
	{
		return null;
	}

	protected virtual AbstractTowerCamera _CreateTowerCamera(GameModel gameModel)
	{
		var towerCamera = new SingleTowerCamera (41.53846f);
		return towerCamera;
	}

	protected virtual TowerPartRemoveChecker _CreateTowerPartRemoveChecker(GameModel gameModel)
	{
		var towerPartRemoveChecker = new TowerPartRemoveOutsideCameraChecker ();
		return towerPartRemoveChecker;
	}

	/// <summary>
	/// Only the first condition is kept. A later call logs an error and is ignored, and the new
	/// condition is not subscribed.
	/// </summary>
	protected void _SetGameModeEndCondition(AbstractCondition gameModeEndCondition)
	{
		if (_gameModeEndCondition != null)
		{
			Debug.LogError ("gameModeEndCondition already exists.");
			return;
		}

		_gameModeEndCondition = gameModeEndCondition;
		_gameModeEndCondition.success += _HandleGameModeEndConditionSuccess;
	}

	/// <summary>
	/// One end condition per controller id; a second one for the same id is logged and dropped.
	/// </summary>
	protected void _SetEndCondition(AbstractGameController gameController, AbstractCondition endCondition)
	{
		if (_gameEndConditions.ContainsKey (gameController.id))
		{
			Debug.LogError ("_gameEndConditions already contains endCondition for gameController with id: "+gameController.id);
			return;
		}

		_gameEndConditions [gameController.id] = endCondition;
		endCondition.success += _HandleGameEndConditionSuccess;
	}

	//towervalues = [height]
	protected virtual float[] _GetTowerValues(string[] ids)
	{
		// Only the first id is used, so the array always has one element, the tower height of that
		// game.
		var gameModel = _gameModels[ids[0]];
		var towerHeight = gameModel.GetDataModel ("TOWER_HEIGHT") as TowerHeightModel;
		return new float[]{towerHeight.value};
	}

	protected virtual void _PreGameModeEnd()
	{
	}

	/// <summary>
	/// A linear search by reference that returns the first id mapped to the condition, or null. The
	/// mode-wide condition gets an id only if the same object was also registered for a game
	/// through _SetEndCondition.
	/// </summary>
	protected virtual string _GetIdByCondition(AbstractCondition condition)
	{
		foreach (string id in _gameEndConditions.Keys) {
			if (_gameEndConditions [id] == condition) {
				return id;
			}
		}
		return null;
	}

	protected AbstractGameController _GetGameControllerById(string id)
	{
		foreach (AbstractGameController gameController in _gameControllers) {
			if (gameController.id == id) {
				return gameController;
			}
		}
		return null;
	}

	protected virtual void _HandleGameStates(Dictionary<AbstractGameController, string> gameStates)
	{
	}

	/// <summary>
	/// Queues winners only while in PLAY; a later request in the same tick replaces an earlier one.
	/// </summary>
	protected void _OnGameModeEndRequest(string[] ids)
	{
		if (stateMachine.state != "PLAY") {
			return;
		}

		_gameControllersToModeEndRequest = ids;
	}

	/// <summary>
	/// Moves the state machine to END before raising events, so repeated calls after the first
	/// return early. The results list the current MATCH_RANK of every player, including -1 for
	/// players who were never ranked.
	/// </summary>
	protected void _OnGameModeEnd(string[] ids, bool defaultWin = false)
	{
		if (stateMachine.state != "PLAY") {
			return;
		}

		stateMachine.state = "END";

		List<MatchRankData> results = new List<MatchRankData> ();
		foreach (AbstractGameController gameController in _gameControllers) {
			var matchRank = _gameModels [gameController.id].GetDataModel<DataModelInt> ("MATCH_RANK");
			results.Add (new MatchRankData (gameController.id, matchRank.value));
		}

		if (gameModeEnd != null) {
			gameModeEnd (ids, _GetTowerValues(ids), results, defaultWin);
		}
	}

	/// <summary>
	/// Per-game end requests are accepted in INTRO as well as in PLAY.
	/// </summary>
	protected void _OnGameEndRequest(string id)
	{
		if (stateMachine.state != "PLAY" && stateMachine.state != "INTRO") {
			return;
		}

		_gameControllersToEndRequest.Add(id);
	}

	/// <summary>
	/// Assigns the rank before raising gameEnd, so listeners already see the updated MATCH_RANK.
	/// </summary>
	protected void _OnGameEnd(string id, bool natural = true)
	{
		if (stateMachine.state != "PLAY" && stateMachine.state != "INTRO") {
			return;
		}

		var gameModel = _gameModels [id];
		var towerHeight = gameModel.GetDataModel<TowerHeightModel> ("TOWER_HEIGHT");

		_UpdateMatchRankOnEnd (id, natural);

		if (gameEnd != null)
		{
			gameEnd (id, towerHeight.value);
		}
	}

	/// <summary>
	/// Ranks players from the bottom up. A natural finish takes one less than the lowest rank given
	/// so far, and a forced finish moves the player past everyone and shifts the others up.
	/// </summary>
	protected virtual void _UpdateMatchRankOnEnd(string id, bool natural)
	{
		var gameModel = _gameModels [id];

		if (natural) {
			var matchRank = gameModel.GetDataModel<DataModelInt> ("MATCH_RANK");
			if (matchRank.value == -1) {
				// Example with three players and _highestRank at 4: the first natural finish finds
				// no ranks and gets 3, the second finds 3 and gets 2, and the third gets 1. A
				// finish for a player that already has a rank is ignored.
				var playerCovered = _highestRank;
				foreach (AbstractGameController gameController in _gameControllers) {
					var covered = _gameModels [gameController.id].GetDataModel<DataModelInt> ("MATCH_RANK").value;
					if(covered != -1 && covered < playerCovered) {
						playerCovered = covered;
					}
				}
				matchRank.value = playerCovered - 1;
			}
		} else {
			// Example with three players: the forced player is set to 4 and _highestRank drops to
			// 3. The loop below also decrements the forced player itself, because its value is no
			// longer -1, so it ends at 3, and the next natural finish then gets 2.
			var playerCount = _gameControllers.Count;
			gameModel.GetDataModel<DataModelInt> ("MATCH_RANK").value = playerCount + 1;
			_highestRank--;

			//update other players ranks
			foreach (AbstractGameController gameController in _gameControllers) {
				var covered = _gameModels [gameController.id].GetDataModel<DataModelInt> ("MATCH_RANK");
				if (covered.value != -1) {
					covered.value -= 1;
				}
			}
		}
	}

	/// <summary>
	/// Called from the condition's success event; it only queues the request, and _UpdateController
	/// acts on it.
	/// </summary>
	protected virtual void _HandleGameModeEndConditionSuccess(AbstractCondition condition)
	{
		_gameModeEnded = true;

		_OnGameModeEndRequest (new string[]{ _GetIdByCondition (condition) });
	}

	/// <summary>
	/// Maps the succeeded condition back to its game and queues that game for the finish
	/// transition.
	/// </summary>
	protected virtual void _HandleGameEndConditionSuccess(AbstractCondition condition)
	{
		string id = _GetIdByCondition (condition);
		_OnGameEndRequest (id);
	}

	private void _SetWindStrengthMax(float value)
	{
		if (_windStrengthMaxModel != null)
		{
			_windStrengthMaxModel.value = value;
		}
	}

	private float _GetWindStrengthMax()
	{
		if (_windStrengthMaxModel != null)
		{
			return _windStrengthMaxModel.value;
		}

		return 0f;
	}

	private void _SetWindStrengthMin(float value)
	{
		if (_windStrengthMinModel != null)
		{
			_windStrengthMinModel.value = value;
		}
	}

	private float _GetWindStrengthMin()
	{
		if (_windStrengthMinModel != null)
		{
			return _windStrengthMinModel.value;
		}

		return 0f;
	}

	/// <summary>
	/// Virtual so a subclass can react to level changes; the base only stores the value.
	/// </summary>
	protected virtual void _SetLevelId(string value)
	{
		_levelId = value;
	}
}
