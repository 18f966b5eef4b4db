/*
 * Base controller for one match. The constructor hooks up game mode events, the pause menu, the
 * input layer and, when Steam is initialized, the overlay callback. Subclasses must set the world
 * object spawner and spell caster before building per-player controllers through
 * _SetupGameController. Each Update runs the game controllers, then the game mode, then deferred
 * end requests, the finish flag and fade-out completion, in that order. A win sends winners to the
 * roof; a roof finish triggers bask; once every controller reports finished, a continue prompt
 * leads to a fade-out and then the gameFinish event. Cleanup undoes the subscriptions and resets
 * timeScale.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public abstract class AbstractGameTypeController
{
	/// <summary>
	/// Fade-to-black duration in seconds. The tween uses SetUpdate(true), so it still runs while
	/// timeScale is 0.
	/// </summary>
	private const float _FADE_OUT_TIME = 0.6f;
	
	protected AbstractGameMode _gameMode;
	
	/**
	 * references to all games paticipating
	 */
	protected Dictionary<string, AbstractGameController> _gameControllers;
	
	/// <summary>
	/// Each controller is added once when it raises gameFinished. When the count equals
	/// _gameControllers.Count, _GamesFinished runs.
	/// </summary>
	protected List<AbstractGameController> _finishedGameControllers;
	
	/// <summary>
	/// Ids queued by handlers. Update calls FinishGame on each one and then clears the list, so
	/// ending happens after that frame's controller and game mode updates. The handlers that add
	/// ids check Contains first, so an id is never queued twice.
	/// </summary>
	protected List<string> _gameControllersToEnd = new List<string>();
	
	/// <summary>
	/// Set by a roof finish, by _HandleGameFinish or by the auto-build continue action. Update
	/// consumes it by calling _FinishGame once and then resetting it.
	/// </summary>
	protected bool _finishGame;
	
	public event Action<string[], float[]> gameFinish;
	
	public event Action<string> gameQuit;
	
	public event Action retry;
	
	public event Action next;
	
	public event Action cont;
	
	/**
	 * ids of games that reached the target
	 */
	protected AbstractGameController[] _winningControllers;
	/// <summary>
	/// These ids and _towerValues are passed together to GoToBask and to the gameFinish event.
	/// </summary>
	protected string[] _winningControllerIds;
	protected float[] _towerValues;
	
	protected PauseMenu _pauseMenu;
	
	private AbstractWorldObjectSpawner _worldObjectSpawner;
	
	protected AbstractSpellCaster _spellCaster;
	
	protected GameObject _baskMessage;
	
	protected MouseEventHandler _baskMessageMouseEventHandler;
	
	protected InputActionLayer _actionLayer;
	
	/// <summary>
	/// True from construction. _ExitGameScreen and _DisablePause clear it, and while it is false
	/// _IsPausable returns false.
	/// </summary>
	private bool _pausable;
	
	/// <summary>
	/// Optional callback for the end of the fade. When it is null, _EndScreen runs instead.
	/// </summary>
	private TweenCallback _fadeOutHandler;
	
	/// <summary>
	/// Set by the tween's OnComplete and read in Update, so the handler runs from the game loop
	/// rather than inside the tween callback.
	/// </summary>
	private bool _fadeOutComplete;
	
	private Tweener _fadeOutTween;
	
	/// <summary>
	/// Enabled by _GamesFinished. The first positive CONTINUE action clears it, so only one
	/// fade-out starts from input.
	/// </summary>
	private bool _allowContinue;
	/// <summary>
	/// Created only when SteamManager.Initialized is true. It is unregistered in Cleanup when
	/// present.
	/// </summary>
	private Steamworks.Callback<Steamworks.GameOverlayActivated_t> _gameOverlayActivated;

	/**
	 * constructor
	 */
	public AbstractGameTypeController (AbstractGameMode gameMode) {
		// Replaces the shared static list on every construction, so entries from an earlier
		// instance are dropped.
		CONTROLLER_IDS = new List<string>();
		_gameMode = gameMode;
		//relay game mode events
		_gameMode.gameEndRequest += this._HandleGameEndRequest;
		_gameMode.gameModeEndRequest += _HandleGameModeEndRequest;
		
		_finishGame = false;
		
		_gameControllers = new Dictionary<string, AbstractGameController>();
		_finishedGameControllers = new List<AbstractGameController>();
		
		// _GetAllowRetry is virtual and called from the base constructor, so an override runs
		// before the subclass constructor body and must not depend on fields set there.
		_pauseMenu = new PauseMenu(_GetAllowRetry());
		_pauseMenu.quitGame += this._HandleQuitGame;
		_pauseMenu.resumeGame += this._HandleResumeGame;
		_pauseMenu.retryGame += this._HandleRetryGame;
		_actionLayer = Singleton<InputActionManager>.instance.inputLayer;
		_actionLayer.action += _HandleAction;
		_pausable = true;
		
		if(SteamManager.Initialized){
			_gameOverlayActivated = Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Create(_HandleGameOverlayActivated);
		}
	}
	
	public static List<string> CONTROLLER_IDS = new List<string>();
	
	/// <summary>
	/// Delegates to _GetReady. The base version always returns true.
	/// </summary>
	public bool ready{
		get{
			return _GetReady();
		}
	}
	
	/**
	 * is called when this object with all child objects is to be removed
	 */
	public virtual void Cleanup (){
		//make sure our timescale gets reset
		Time.timeScale = 1f;
		
		// Kills a running fade so its OnComplete cannot set _fadeOutComplete after teardown.
		if(_fadeOutTween != null && _fadeOutTween.IsActive()){
			_fadeOutTween.Kill();
		}
		_fadeOutTween = null;
		
		//cleanup controllers
		if(_gameControllers != null){
			// Each controller is unsubscribed from every event before its own Cleanup, so late
			// events cannot reach this object.
			foreach(AbstractGameController controller in _gameControllers.Values){
				if(controller != null){
					controller.worldObjectRequest -= _HandleWorldObjectRequested;
					controller.gameFinished -= _HandleGameFinished;
					controller.stateRequest -= _HandleStateRequested;
					controller.spellCast -= _HandleSpellCasted;
					controller.roofFinish -= _HandleRoofFinished;
					controller.worldObjectRequest -= _HandleWorldObjectRequested;
					controller.Cleanup();
				}
			}
		}
		
		if(_baskMessageMouseEventHandler != null){
			_baskMessageMouseEventHandler.click -= this._HandleBaskMessageClicked;
		}
		
		// The singleton subscriptions are added in StartGame. They are removed only if the manager
		// still exists.
		if(MonoBehaviourSingleton<ControllerManager>.exists){
			MonoBehaviourSingleton<ControllerManager>.instance.devicesUpdated -= this._HandleDevicesUpdated;
			MonoBehaviourSingleton<ControllerManager>.instance.disconnectPopupClosed -= this._HandleDeviceDisconnectPopupClosed;
			MonoBehaviourSingleton<ControllerManager>.instance.devicesUpdatePending -= this._HandleDevicesUpdatePending;
		}
		
		if(_worldObjectSpawner != null){
			_worldObjectSpawner.worldObjectSpawned -= this._HandleWorldObjectSpawned;
		}
		
		
		if(_gameMode != null){
			_gameMode.gameEndRequest -= this._HandleGameEndRequest;
			_gameMode.gameModeEndRequest -= this._HandleGameModeEndRequest;
			_gameMode.Cleanup();
		}
		
		if(_spellCaster != null){
			_spellCaster.Cleanup();
		}
		
		if(_actionLayer != null){
			_actionLayer.action -= _HandleAction;
		}
		// Unsubscribes the pause menu handlers and nulls the menu. A later _UnpauseGame then
		// treats the menu as closed.
		_CleanupPauseMenu();
		if(_worldObjectSpawner != null){
			_worldObjectSpawner.Cleanup();
		}
		if(MonoBehaviourSingleton<UserManager>.exists){
			MonoBehaviourSingleton<UserManager>.instance.controllerDisconnect -= _HandleControllerDisconnected;
		}
		
		if(_gameOverlayActivated != null){
			_gameOverlayActivated.Unregister();
		}
	}
	
	protected virtual void _CleanupPauseMenu(){
		if(_pauseMenu != null){
			_pauseMenu.quitGame -= this._HandleQuitGame;
			_pauseMenu.resumeGame -= this._HandleResumeGame;
			_pauseMenu.retryGame -= this._HandleRetryGame;
			_pauseMenu.Cleanup();
			_pauseMenu = null;
		}
	}
	
	/**
	 * is called when this object is to be updated each frame
	 */
	public virtual void Update (){
		//pause menu cleanup
		if(_pauseMenu != null && _pauseMenu.enabled && !_IsPausable()){
			// If the menu is open but the game is no longer pausable, for example because a
			// controller left GAME/FINISH/FINISH_REQUESTED or the mode left PLAY, the menu is
			// removed first. _UnpauseGame would do nothing while the menu was still enabled.
			_CleanupPauseMenu();
			_UnpauseGame();
		}
		if(_gameControllers != null){
			foreach(AbstractGameController controller in _gameControllers.Values){
				if(controller != null){
					controller.Update();
				}
			}
		}
		_gameMode.Update();
		
		// if any game controllers are to be ended
		if(_gameControllersToEnd.Count > 0){
			// Looks up each queued id in _gameControllers, so an id without a controller throws
			// KeyNotFoundException.
			foreach(string gameId in _gameControllersToEnd){
				AbstractGameController abstractGameController = _gameControllers[gameId];
				abstractGameController.FinishGame();
			}
			_gameControllersToEnd.Clear();
		}
		
		//finish game flag set
		if(_finishGame){
			_FinishGame();
			_finishGame = false;
		}
		
		//fade out done
		if(_fadeOutComplete){
			_fadeOutComplete = false;
			if(_fadeOutHandler != null){
				_fadeOutHandler();
			} else {
				_EndScreen();
			}
		}
	}
	
	public virtual void FixedUpdate (){

	}
	
	/// <summary>
	/// The device and user events hooked here are removed in Cleanup. The game mode starts in the
	/// state from _GetStartState, which is "EXPLANATION" unless overridden.
	/// </summary>
	public virtual void StartGame(){
		MonoBehaviourSingleton<UserManager>.instance.controllerDisconnect += _HandleControllerDisconnected;
		MonoBehaviourSingleton<ControllerManager>.instance.devicesUpdated += this._HandleDevicesUpdated;
		MonoBehaviourSingleton<ControllerManager>.instance.disconnectPopupClosed += this._HandleDeviceDisconnectPopupClosed;
		MonoBehaviourSingleton<ControllerManager>.instance.devicesUpdatePending += this._HandleDevicesUpdatePending;
		_gameMode.Start(_GetStartState());
	}
	
	public virtual void PrepareExitToMainMenu(){
		_OnGameQuit("MAIN_MENU");
	}
	
	/// <summary>
	/// Subclasses must override this. The base version always throws.
	/// </summary>
	protected virtual AbstractGameController _CreateGameController(string id){
		throw new Exception("_CreateGameController should be implemented in subclass");
	}
	
	/// <summary>
	/// Requires _worldObjectSpawner and _spellCaster to be set already. The order matters: the
	/// spawner target and worldObjectRequest are registered before Init, so requests made during
	/// Init can be routed. A duplicate id makes Dictionary.Add throw.
	/// </summary>
	protected virtual AbstractGameController _SetupGameController(int gameIndex, int gameCount, string id, int wizardId){
		GamePositionStruct gamePos = _GetGamePosition(gameIndex, gameCount);
	
		AbstractGameController gameController = _CreateGameController(id);
		
		
		_worldObjectSpawner.AddTarget(id);
		
		GameSetupModel gameSetupModel = new GameSetupModel();
		// Horizontal move limit is half the floored view width minus one, before the game mode
		// adjusts it. For example, a width of 33.4 gives 33 / 2 - 1 = 15.5.
		gameSetupModel.brickHorizontalMoveLimit = _gameMode.ModifyHorizontalMoveLimit(Mathf.Floor(gamePos.gameViewWidth)/2f - 1f);
		
		_gameMode.AddGameController(gameController, gamePos.viewPort, gameCount);
		// The setup model is locked before Init receives it.
		gameSetupModel.Lock();
		_gameControllers.Add(id, gameController); //add gameController to collection
		gameController.worldObjectRequest += this._HandleWorldObjectRequested;
		// The physics layer is named from the 1-based index, so game index 0 uses layer "Tower1".
		gameController.Init(gameSetupModel, gamePos.gamePosition, gamePos.viewPort, LayerMask.NameToLayer("Tower"+(gameIndex+1)), gameIndex, wizardId, _gameMode.levelId, gameCount);
		_gameMode.AddEffectTriggerListeners(gameController);
		_gameMode.OnPostInit(gameController);

		_spellCaster.AddGameController(gameController);
		gameController.gameFinished += this._HandleGameFinished;
		gameController.stateRequest += this._HandleStateRequested;
		gameController.spellCast += this._HandleSpellCasted;
		
		return gameController;
	}
	
	private GamePositionStruct _GetGamePosition(int gameIndex, int gameCount){
		return _gameMode.GetGamePosition(gameIndex, gameCount);
	}
	
	/// <summary>
	/// Registers every resource name from ResourceManager with the spawner and routes spawned
	/// objects back through _HandleWorldObjectSpawned. Must be called before _SetupGameController.
	/// </summary>
	protected void _SetWorldObjectSpawner(AbstractWorldObjectSpawner worldObjectSpawner){
		_worldObjectSpawner = worldObjectSpawner;
		
		foreach(string resourceName in Singleton<ResourceManager>.instance.resourceNames){
			_worldObjectSpawner.AddResource(resourceName);
		}
		
		_worldObjectSpawner.worldObjectSpawned += this._HandleWorldObjectSpawned;
	}
	
	/// <summary>
	/// Every controller enters bask with the same winner ids and tower values.
	/// </summary>
	protected virtual void _FinishGame(){
		foreach(AbstractGameController abstractGameController in _gameControllers.Values){
			abstractGameController.GoToBask(_towerValues, _winningControllerIds);
		}
	}
	
	/// <summary>
	/// Disables pausing and puts a transparent BLACK_SCREEN under the HUD container. It then fades
	/// to opaque over _FADE_OUT_TIME while ignoring timeScale. Completion only sets a flag, and
	/// Update later calls fadeOutHandler, or _EndScreen when it is null.
	/// </summary>
	protected void _ExitGameScreen(TweenCallback fadeOutHandler = null){
		_pausable = false;
		GameObject uiHudCanvas = GameObject.Find("UI HUD/Container");
		GameObject blackScreen = Singleton<ResourceManager>.instance.InstantiateByName("BLACK_SCREEN", Vector3.zero, uiHudCanvas);
		UnityEngine.UI.Image image = blackScreen.GetComponent<UnityEngine.UI.Image>();
		image.color = Color.clear;
		_fadeOutComplete = false;
		_fadeOutHandler = fadeOutHandler;
		_fadeOutTween = image.DOFade(1f, _FADE_OUT_TIME).SetUpdate(true).OnComplete(_HandleFadeOutComplete);
	}
	
	protected virtual string _GetStartState(){
		return "EXPLANATION";
	}
	
	/// <summary>
	/// Restores timeScale before raising the event, so listeners do not start in a paused state.
	/// </summary>
	protected void _RetryGame(){
		_UnpauseGame();
		_OnRetry();
	}
	
	protected void _QuitGame(){
		_UnpauseGame();
		// Marks the current user's stats as quit before notifying listeners with an empty state.
		MonoBehaviourSingleton<UserManager>.instance.currentUser.gameStats.gameQuit.value = true;
		_OnGameQuit();
	}
	
	protected void _Continue(){
		_UnpauseGame();
		_OnContinue();
	}
	
	/**
	 * pauses the game on pressing the correct button
	 */
	protected virtual void _PauseGame (string controllerId, bool useMenu = true){
		if(useMenu && _pauseMenu != null){
			//player controllers + keyboard
			List<string> controllerIds = new List<string>(_gameControllers.Keys);
			if(!controllerIds.Contains("KEYBOARD")){
				controllerIds.Add("KEYBOARD");
			}
			_pauseMenu.Enable(controllerId, controllerIds);
		}
		if(_gameControllers != null){
			foreach(AbstractGameController controller in _gameControllers.Values){
				if(controller != null){
					controller.Pause();
				}
			}
		}
		Time.timeScale = 0f;
	}
	
	/**
	 * checks if any game control is still paused and continues to play the started game
	 */
	protected void _UnpauseGame(){
		if(_pauseMenu == null || !_pauseMenu.enabled){
			Time.timeScale = 1f;
			
			if(_gameControllers != null){
				foreach(AbstractGameController controller in _gameControllers.Values){
					controller.Resume();
				}
			}
		}
	}
	
	/// <summary>
	/// True only if every game controller is in GAME, FINISH or FINISH_REQUESTED, the game mode is
	/// in PLAY, and _pausable is still set. With no controllers, only the last two checks apply.
	/// </summary>
	private bool _IsPausable(){
		foreach(AbstractGameController controller in _gameControllers.Values){
			if(controller.stateMachine.state != "GAME" && controller.stateMachine.state != "FINISH" && controller.stateMachine.state != "FINISH_REQUESTED"){
				return false;
			}
		}
		return _gameMode.stateMachine.state == "PLAY" && _pausable;
	}
	
	protected void _DisablePause(){
		_pausable = false;
		_CleanupPauseMenu();
	}
	
	/// <summary>
	/// Called once all controllers have reported finished. It shows the continue message 450 units
	/// below the HUD centre; a click or CONTINUE action leads to _ExitGameScreen with no handler,
	/// and so to _EndScreen.
	/// </summary>
	protected virtual void _GamesFinished(){
		_allowContinue = true;
		GameObject uiHudCanvas = GameObject.Find("UI HUD/Container");
		_baskMessage = Singleton<ResourceManager>.instance.InstantiateByName("BASK_CONTINUE_MESSAGE_EN", new Vector3(0f, -450f, 0f), uiHudCanvas);
		_baskMessageMouseEventHandler = _baskMessage.AddComponent<MouseEventHandler>();
		_baskMessageMouseEventHandler.click += this._HandleBaskMessageClicked;
		WBTools.SetLayerRecursively(_baskMessage, uiHudCanvas.layer, WBTools.LayerType.ANY);
	}
	
	protected virtual void _EndScreen(){
		_UnpauseGame();
		_OnGameFinish();
	}
	
	protected void _OnGameFinish(){
		if(gameFinish != null){
			gameFinish(_winningControllerIds, _towerValues);
		}
	}
	
	/// <summary>
	/// A plain quit raises gameQuit with string.Empty. PrepareExitToMainMenu passes "MAIN_MENU"
	/// instead.
	/// </summary>
	protected void _OnGameQuit(){
		_OnGameQuit(string.Empty);
	}
	
	protected void _OnGameQuit(string state){
		if(gameQuit != null){
			gameQuit(state);
		}
	}
	
	protected void _OnRetry(){
		if(retry != null){
			retry();
		}
	}
	
	protected void _OnNext(){
		if(next != null){
			next();
		}
	}
	
	protected void _OnContinue(){
		if(cont != null){
			cont();
		}
	}
	
	protected virtual bool _GetAllowRetry(){
		return false;
	}
	
	private void _HandleFadeOutComplete(){
		_fadeOutComplete = true;
	}
	
	/**
	 * game reached target height
	 */
	private void _HandleGameFinished (AbstractGameController gameController){
		gameController.gameFinished -= this._HandleGameFinished;
		_finishedGameControllers.Add(gameController);
		
		if(_finishedGameControllers.Count == _gameControllers.Count){
			_GamesFinished();
		}
	}
	
	protected virtual void _HandleResumeGame(){
		_UnpauseGame();
	}
	
	/// <summary>
	/// Restores full listener volume, then fades out and raises retry from _RetryGame.
	/// </summary>
	private void _HandleRetryGame(){
		AudioListener.volume = 1f;
		_ExitGameScreen(_RetryGame);
	}
	
	/// <summary>
	/// Stops music before the fade, then runs _QuitGame once the screen is black.
	/// </summary>
	protected virtual void _HandleQuitGame(){
		new MusicStopEffect(null, true).Start();
		_ExitGameScreen(_QuitGame);
	}
	
	/// <summary>
	/// Winners subscribe to roofFinish, get the winner pose when their wizard is a Wizard, and go
	/// to the roof. In a PuzzleGameMode, losers also go to the roof with false. Every unfinished
	/// loser is queued for FinishGame on the next Update. For example, with ids ["A"] and
	/// unfinished controller B, B is queued. Any id missing from _gameControllers throws.
	/// </summary>
	protected virtual void _HandleGameWon (string[] ids, float[] towerValues, List<MatchRankData> matchRanks, bool defaultWin){
		_winningControllerIds = ids;
		_winningControllers = new AbstractGameController[ids.Length];
		_towerValues = towerValues;
		
		for(int i = 0; i < ids.Length; i++){
			_winningControllers[i] = _gameControllers[ids[i]];
			_winningControllers[i].roofFinish += this._HandleRoofFinished;
			if(_winningControllers[i].wizard is Wizard){
				((Wizard)_winningControllers[i].wizard).SetWinner();
			}
			_winningControllers[i].GoToRoof(defaultWin, ids.Length, true);
		}
		if(_gameMode is PuzzleGameMode){
			foreach(AbstractGameController controller in _gameControllers.Values){
				bool found = false;
				foreach(string id in ids){
					if(id == controller.id){
						found = true;
						break;
					}
				}
				if(!found){
					controller.roofFinish += this._HandleRoofFinished;
					controller.GoToRoof(defaultWin, ids.Length, false);
				}
			}
		}
		foreach (AbstractGameController controller in _gameControllers.Values) {
			if (!controller.finished) {
				bool won = false;
				foreach (string id in ids) {
					if (controller.id == id) {
						won = true;
						break;
					}
				}
				if (!won) {
					//roof finish must come before targetAreaFinish
					if (!_gameControllersToEnd.Contains(controller.id)) {
						_gameControllersToEnd.Add(controller.id);
					}
			   }
			}
			
		}
		
		//apply match ranks to game stats
		foreach(MatchRankData matchRankData in matchRanks){
			DataModelInt matchRankModel = _gameControllers[matchRankData.id].gameModel.GetDataModel<DataModelInt>("MATCH_RANK");
			matchRankModel.value = matchRankData.rank;
		}
	}
	
	protected void _HandleWorldObjectRequested(AbstractGameController gameController, WorldObject worldObject, string resourceName, Vector3 position, int layer, int colliderLayer, Vector3 scale){
		_worldObjectSpawner.SpawnGameObjectForWorldObject(worldObject, resourceName, gameController.id, position, layer, colliderLayer, scale);
	}
	
	/// <summary>
	/// targetId is the requesting controller's id, passed through by _HandleWorldObjectRequested.
	/// </summary>
	protected void _HandleWorldObjectSpawned(GameObject go, string resourceName, string targetId){
		_gameControllers[targetId].SetSpawnedWorldObject(go, resourceName);
	}
	
	/**
	 * spell was cast
	 */
	protected void _HandleSpellCasted(AbstractGameController gameController, string spellName){
		_spellCaster.CastSpell(gameController, spellName);
	}
	
	/**
	 * game reached the roof
	 */
	private void _HandleRoofFinished (AbstractGameController gameController){
		// The first roof finish sets _finishGame. Each controller unsubscribes after its own roof
		// finish.
		gameController.roofFinish -= this._HandleRoofFinished;
		_finishGame = true;
	}
	
	protected virtual void _HandleGameEnded (string id, float towerValue){
		if(!_gameControllersToEnd.Contains(id)){
			_gameControllersToEnd.Add(id);
		}
	}
	
	/**
	 * gameController has finsihed, end the game
	 */
	protected virtual void _HandleGameFinish (AbstractGameController gameController, float[] towerValues){
		_towerValues = towerValues;
		_winningControllers = new AbstractGameController[]{gameController};
		_winningControllerIds = new string[]{gameController.id};
		_finishGame = true;
	}
	
	/// <summary>
	/// PreGameModeEnd is called before GameModeEnd.
	/// </summary>
	protected virtual void _HandleGameModeEndRequest(string[] ids, float[] towerValues){
		_gameMode.PreGameModeEnd();
		_gameMode.GameModeEnd(ids, towerValues);
	}
	
	/**
	 * _gameMode requesting gameEnd
	 */
	protected virtual void _HandleGameEndRequest(string id, float towerValue){
		float stateTimestamp = _gameControllers[id].GetCurrentStateTimestamp();
		string message = id+" notified us of game end at "+stateTimestamp+"; status for all gamecontrollers: ";
		foreach(AbstractGameController gameController in _gameControllers.Values){
			message += "\n"+gameController.id+": "+gameController.GetStateAtTime(stateTimestamp);
		}
		_gameMode.GameEnd(id, towerValue, true);
	}
	
	/**
	 * gameController has changed state and wants to signalize something special
	 */
	protected virtual void _HandleStateRequested (AbstractGameController gameController, string state, object data = null)
	{
		gameController.stateMachine.ChangeState(state, data);
	}
	
	/// <summary>
	/// Pause actions are named "PAUSE" plus a controller id, for example "PAUSEKEYBOARD", and only
	/// a positive value counts. CONTINUE works only after _GamesFinished has set _allowContinue.
	/// </summary>
	protected virtual void _HandleAction(string actionId, float value){
		List<string> controllerIds = new List<string>(_gameControllers.Keys);
		if(!controllerIds.Contains("KEYBOARD")){
			controllerIds.Add("KEYBOARD");
		}
		
		foreach(string gameId in controllerIds){
			if(actionId == "PAUSE"+gameId && value > 0f && _IsPausable()){
				_PauseGame(gameId);
			}
		}
		if(_allowContinue && actionId == "CONTINUE" && value > 0){
			_allowContinue = false;
			_ExitGameScreen();
		}
	}
	
	/// <summary>
	/// Unsubscribing on the first click keeps repeated clicks from starting more fades.
	/// </summary>
	private void _HandleBaskMessageClicked(){
		if(_baskMessageMouseEventHandler){
			_baskMessageMouseEventHandler.click -= this._HandleBaskMessageClicked;
		}
		_ExitGameScreen();
	}
	
	protected void _HandleControllerDisconnected(){
		if(_IsPausable()){
			_PauseGame(null);
		}
	}
	
	/// <summary>
	/// Pauses, with the menu, when the Steam overlay opens during pausable play.
	/// </summary>
	private void _HandleGameOverlayActivated(Steamworks.GameOverlayActivated_t param){
		if(Convert.ToBoolean(param.m_bActive) && _IsPausable()){
			_PauseGame(null);
		}
	}
	
	/// <summary>
	/// Resumes only when no controller was disconnected. _UnpauseGame still does nothing while the
	/// menu is open.
	/// </summary>
	private void _HandleDevicesUpdated(bool controllersDisconnected){
		if(!controllersDisconnected){
			_UnpauseGame();	
		}
	}
	private void _HandleDeviceDisconnectPopupClosed(){
		_UnpauseGame();
	}
	
	/// <summary>
	/// Pauses without showing the menu while device changes are pending.
	/// </summary>
	private void _HandleDevicesUpdatePending(){
		if(_IsPausable()){
			_PauseGame(null, false);
		}
	}
	
	protected virtual bool _GetReady(){
		return true;
	}
}

/// <summary>
/// Viewport rect, world position and view width in position units for one game view, produced by
/// the game mode's position lookup.
/// </summary>
public struct GamePositionStruct{
	
	public Rect viewPort;
	public Vector3 gamePosition;
	public float gameViewWidth;
	
	public GamePositionStruct(Rect viewPortIn, Vector3 gamePositionIn, float gameViewWidthIn){
		viewPort = viewPortIn;
		gamePosition = gamePositionIn;
		gameViewWidth = gameViewWidthIn;
	}
}
