/*
 * Drives the active play phase of a game. Enable reads spawn settings, initializes the brick guide
 * with the game world and tower camera, enables the gameplay rule when allowed, starts the game at
 * once and raises enabled. UpdateController then advances the tower, tower camera, current brick,
 * rule, the subclass _Update hook and the brick guide, in that order, but only once _initialized
 * and _started are both true. All references arrive through the Set* injectables and must be
 * assigned before Enable. Inject passes on the current brick, this controller and the brick guide,
 * plus whatever a subclass adds in _Inject.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Abstract Game play controller.
/// </summary>
public abstract class AbstractGamePlayController : AbstractStateController, 
											ITrigger, 
											IBrickContainerInjectable, 
											IBrickGuideInjectable, 
											IGameDataInjectable, 
											IGameModelInjectable,
											IGamePlayRuleInjectable,
											IGameSetupInjectable,
											IGameWorldInjectable, 
											IHUDInjectable, 
											IInjectable, 
											IInjector, 
											ISpellCollecterContainerInjectable,
											ITowerCameraInjectable, 
											ITowerInjectable, 
											IUserInjectable, 
											IZoomableCameraInjectable, 
											IFixedUpdatable
{
	// Event
	public event Action<string> spellCast;
	public event Action<Brick> placeBrick;
	public event Action<Brick, float> rotateBrick;
	public event Action<Brick> nudgeBrick;
	public event Action<Brick> loseBrick;
	public event Action<Brick> brickSplash;
	public event Action<Brick, bool> replaceBrick;
	public event Action<Brick> loseCurrentBrick;
	public event Action<string> trigger;
	public event Action preSpawnBrick;
	public event Action<Brick> spawnBrick;
	public event Action enabled;
		
	// Public
	public bool cleanupMusicVolume {get; protected set;}
	
	// Protected
	protected bool _initialized = false;
	/// <summary>
	/// Set by StartGame; UpdateController does nothing until both flags are true.
	/// </summary>
	protected bool _started = false;
	
	protected GameObject _gameWorldContainer;
	protected GameObject _brickContainer;
	protected GameObject _spellCollecterContainer;
	
	protected Tower _tower;
	protected Brick _currentBrick;
	
	protected BrickGuide _brickGuide;
	
	protected AbstractHUD _hud;
	protected ZoomableCamera _zoomableCamera;
	protected AbstractTowerCamera _towerCamera;
	protected GameData _gameData;
	protected GameModel _gameModel;
	/// <summary>
	/// Set only when the game model contains a CAMERA_OFFSET entry; otherwise GetBrickSpawnHeight
	/// uses an offset of 0.
	/// </summary>
	protected DataModelFloat _cameraOffsetModel;
	protected GameSetupModel _gameSetupModel;
	

	private float _maxTowerinScreen;
	private float _brickSpawnOffset;
	
	protected IUser _user;
	
	protected AbstractGamePlayRule _gamePlayRule;
	/// <summary>
	/// Subclasses set this to false to stop Enable and Disable from switching the rule on and off.
	/// </summary>
	protected bool _enableGamePlayRule = true;

	// Constructor
	public AbstractGamePlayController(bool cleanupMusicVolumeIn = true)
	{
		cleanupMusicVolume = cleanupMusicVolumeIn;
	}

	public override void Enable(string prevStateName, object data = null)
	{
		_maxTowerinScreen = Settings.game.maxTowerInScreen;
		_brickSpawnOffset = Settings.game.brickSpawnOffset;
		// Needs _brickGuide and _towerCamera to be injected already.
		_brickGuide.Init(_gameWorldContainer, _towerCamera);
		
		_initialized = true;
		
		if(_enableGamePlayRule && _gamePlayRule != null)
		{
			_gamePlayRule.Enable();
		}
		
		// Immediately start the game since we don't have any delays
		StartGame();

		_OnEnabled();
	}

	public override void Disable(string nextStateName)
	{
		_brickGuide.Cleanup();
		
		// The current brick is removed and the reference dropped, so a later Enable starts without
		// a leftover brick.
		if(_currentBrick != null)
		{
			_currentBrick.Remove(false);
			_currentBrick = null;
		}
		
		if(_enableGamePlayRule && _gamePlayRule != null)
		{
			_gamePlayRule.Disable();	
		}
		
		_CleanupMusicVolume();
	}
	
	public virtual void StartGame()
	{
		// StartGame is valid only after Enable has set _initialized; otherwise it throws.
		if(!_initialized)
		{
			throw new Exception("StartGame called without intializing the GameController first, call Init before starting the game!");
		}
		
		_started = true;
	}
	
	public override void UpdateController()
	{
		if(!_initialized || !_started)
		{
			return;
		}
		
		_tower.Update();
		_towerCamera.Update();
		
		if(_currentBrick != null)
		{
			_currentBrick.Update();
		}

		// The rule is updated whenever one is assigned, whether or not _enableGamePlayRule let
		// Enable switch it on.
		if(_gamePlayRule != null)
		{	
			_gamePlayRule.Update();
		}

		// The subclass hook runs after the rule and before the brick guide.
		_Update();

		if(_brickGuide != null)
		{
			_brickGuide.Update();
		}
	}

	public virtual void FixedUpdate()
	{
	}

	/// <summary>
	/// Example: maxTowerInScreen 20, camera minBottom 0, tower height 35, spawn offset 5, camera
	/// offset 2 gives max(20, 35) + 5 - 2 = 38. A 10-high tower gives 20 + 5 - 2 = 23, because the
	/// screen-height term sets the lower limit.
	/// </summary>
	public float GetBrickSpawnHeight()
	{
		float cameraOffset = 0;
		if(_cameraOffsetModel != null)
		{
			cameraOffset = _cameraOffsetModel.value;
		}
		
		// Needed for tall towers because the camera is in the middle
		return Mathf.Max(_maxTowerinScreen + _towerCamera.minBottom, _tower.height) + _brickSpawnOffset - cameraOffset;
	}

	public void SetGameWorld(GameObject gameWorldContainer)
	{
		_gameWorldContainer = gameWorldContainer;
	}
	
	public void SetTower(Tower tower)
	{
		_tower = tower;
	}
	
	public void SetZoomableCamera(ZoomableCamera zoomableCamera)
	{
		_zoomableCamera = zoomableCamera;
	}
	
	public void SetTowerCamera(AbstractTowerCamera towerCamera)
	{
		_towerCamera = towerCamera;
	}

	public void SetGameModel(GameModel gameModel)
	{
		_gameModel = gameModel;
		
		// If the key is missing, _cameraOffsetModel keeps its previous value.
		if(_gameModel != null && _gameModel.ContainsDataModel("CAMERA_OFFSET"))
		{
			_cameraOffsetModel = _gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET");
		}
	}

	public void SetHud(AbstractHUD hud)
	{
		_hud = hud;
	}

	public void SetBrickGuide(BrickGuide brickGuide)
	{
		_brickGuide = brickGuide;
	}

	public void SetGamePlayRule(AbstractGamePlayRule gamePlayRule)
	{
		_gamePlayRule = gamePlayRule;
	}

	public void SetBrickContainer(GameObject brickContainer)
	{
		_brickContainer = brickContainer;
	}

	public void SetSpellCollecterContainer(GameObject spellCollecterContainer)
	{
		_spellCollecterContainer = spellCollecterContainer;
	}

	public void SetGameData(GameData gameData)
	{
		_gameData = gameData;
	}

	public void SetGameSetup(GameSetupModel gameSetup)
	{
		_gameSetupModel = gameSetup;
	}

	public void SetUser(IUser user)
	{
		_user = user;
	}

	/// <summary>
	/// IBrickInjectable objects receive _currentBrick as it is at call time, which may be null
	/// between bricks.
	/// </summary>
	public void Inject(IInjectable injectable)
	{
		if(injectable is IBrickInjectable)
		{
			((IBrickInjectable)injectable).SetBrick(_currentBrick);
		}
		
		if(injectable is IGamePlayControllerInjectable)
		{
			((IGamePlayControllerInjectable) injectable).SetGamePlayController(this);
		}
		
		if(injectable is IBrickGuideInjectable)
		{
			((IBrickGuideInjectable)injectable).SetBrickGuide(_brickGuide);
		}
		
		_Inject(injectable);
	}

	protected virtual void _Update()
	{
	}

	protected virtual void _Inject(IInjectable injectable)
	{
	}

	/// <summary>
	/// Requires _stateFlowController to be an AbstractGameController. The tower height is passed as
	/// data to the FINISH state.
	/// </summary>
	protected virtual void _FinishGame()
	{
		AbstractGameController gameController = (AbstractGameController) _stateFlowController;
		gameController.stateMachine.ChangeState("FINISH", _tower.height);
	}

	/// <summary>
	/// Runs only when cleanupMusicVolume is set. It stops the music, cancels any running volume
	/// tween, then resets musicVolume to 1.
	/// </summary>
	private void _CleanupMusicVolume()
	{
		if(cleanupMusicVolume)
		{
			AudioManager.instance.StopMusic();
			AudioManager.instance.KillMusicVolumeTween();
			AudioManager.instance.musicVolume = 1;
		}
	}

	/// <summary>
	/// Like the other _On* raisers, this fires the event only when it has subscribers.
	/// </summary>
	protected void _OnBrickSpawned(Brick brick)
	{
		if(spawnBrick != null)
		{
			spawnBrick(brick);
		}
	}

	protected void _OnPreBrickSpawn()
	{
		if(preSpawnBrick != null)
		{
			preSpawnBrick();
		}
	}

	protected void _OnSpellCast(string spellName)
	{
		if(spellCast != null)
		{
			spellCast(spellName);
		}
	}

	protected void _OnPlaceBrick(Brick brick)
	{
		if(placeBrick != null)
		{
			placeBrick(brick);
		}
	}

	protected void _OnRotateBrick(Brick brick, float amount)
	{
		if(rotateBrick != null)
		{
			rotateBrick(brick, amount);
		}
	}
	
	protected void _OnNudgeBrick(Brick brick)
	{
		if(nudgeBrick != null)
		{
			nudgeBrick(brick);
		}
	}

	protected void _OnBrickSplash(Brick brick)
	{
		if(brickSplash != null)
		{
			brickSplash(brick);
		}
	}

	protected void _OnLoseBrick(Brick brick)
	{
		if(loseBrick != null)
		{
			loseBrick(brick);
		}
	}
	
	protected void _OnReplaceBrick(Brick brick, bool forced = false)
	{
		if(replaceBrick != null)
		{
			replaceBrick(brick, forced);
		}
	}

	protected void _OnLoseCurrentBrick(Brick brick)
	{
		if(loseCurrentBrick != null)
		{
			loseCurrentBrick(brick);
		}
	}

	protected void _OnTrigger(string triggerName)
	{
		if(trigger != null)
		{
			trigger(triggerName);
		}
	}
	
	public delegate void RequestDelegate(WorldObject worldObject, string resourceName, Vector3 position, int layer, int colliderLayer );
	public event RequestDelegate worldObjectRequest;
	
	/// <summary>
	/// colliderLayer defaults to -2 and is forwarded unchanged to subscribers.
	/// </summary>
	protected void _OnWorldObjectRequest(WorldObject worldObject, string resourceName, Vector3 position, int layer, int colliderLayer = -2)
	{
		if (worldObjectRequest != null) {
			worldObjectRequest(worldObject, resourceName, position, layer, colliderLayer);
		}
	}

	protected void _OnEnabled()
	{
		if(enabled != null)
		{
			enabled();
		}
	}
	
	/// <summary>
	/// Requires _user to be injected. Each call adds one rotation to the user's game stats.
	/// </summary>
	protected void _HandleBrickRotated()
	{
		_user.gameStats.numberOfRotates.value++;
	}
}
