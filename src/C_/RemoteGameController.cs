/*
 * Builds and runs the game world for a networked player. _Init creates the floor, the brick effect
 * container and the wizard, then registers state controllers under INTRO, GAME, FINISH_REQUESTED,
 * FINISH, WIN_REQUESTED, ROOF and BASK, taking some settings from matching custom state
 * controllers. Gameplay, roof and bask events go to the base-class handlers, and _Cleanup detaches
 * them again. Objects spawned over the network are bound to local world objects by resource name.
 * The player passed to SetPlayer reaches the controllers and any injectables. _Init must run
 * before Pause or Resume, which use the gameplay and roof controllers directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RemoteGameController : AbstractGameController
{
	/// <summary>
	/// Stays null when a BASK controller was already registered before _Init, which is why _Cleanup
	/// checks it.
	/// </summary>
	private AbstractGameBaskController _gameBaskController;
	private RemoteGamePlayController _remoteGamePlayController;
	private RemoteGameFinishController _remoteGameFinishController;
	private RemoteRoofController _remoteRoofController;
	/// <summary>
	/// Null until SetPlayer runs; _Inject hands this value to INetPlayerInjectable objects, so they
	/// may receive null before then.
	/// </summary>
	private NetPlayer _player;
	
	public RemoteGameController(string id) : base(id)
	{
	}

	protected override void _Init()
	{
		_gameWorldContainer.name = "GameWorld " + id;
		
		// null gamePlayRule, don't want spirits etc
		this.gamePlayRule = null;
		
		// Floor on network is different than other controllers, just create it
		Floor floor = _floorFactory.CreateFloor(_gameWorldContainer);
		this._RegisterInitableWorldObject(floor);
		_tower.floor = floor;
		
		GameObject brickEffectContainerGO = new GameObject();
		brickEffectContainerGO.name = "BrickEffectContainer";
		brickEffectContainerGO.transform.parent = _gameWorldContainer.transform;
		// Copies the world container's layer onto the new object and its children, so effects
		// share the world's layer.
		WBTools.SetLayerRecursively(brickEffectContainerGO, _gameWorldContainer.layer, WBTools.LayerType.ANY);
		_brickEffectContainer = new BrickEffectContainer(brickEffectContainerGO);
		
		// Do a lookup to see if there is an invincible bool
		DataModelBool wizardInvincibleModel = null;
		// The model is optional; without it the wizard is given null.
		if (_gameModel.ContainsDataModel("WIZARD_INVINCIBLE"))
		{
			wizardInvincibleModel = _gameModel.GetDataModel<DataModelBool>("WIZARD_INVINCIBLE");
		}
		
		_wizard = new Wizard(
			this.wizardId, 
			_gameModel.GetDataModel<DataModelFloat>(this._wizardHeightModelName), 
			_gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET"),
			_backgroundCamera.layer,
			_gameWorldContainer,
			wizardInvincibleModel,
			false,
			_allowWizardMoveDownInBask);
		this._RegisterInitableWorldObject(_wizard);
		
		// check custom state controllers for cleanup music value
		bool cleanupMusicVolume = true;
		if (customStateControllers != null && customStateControllers.ContainsKey("GAME"))
		{
			AbstractGamePlayController controller = (AbstractGamePlayController)customStateControllers["GAME"];
			cleanupMusicVolume = controller.cleanupMusicVolume;
		}

		_remoteGamePlayController = new RemoteGamePlayController(
			cleanupMusicVolume
		);
		_remoteGamePlayController.spawnBrick += _HandleBrickSpawned;
		_remoteGamePlayController.placeBrick += _HandleBrickPlaced;
		_remoteGamePlayController.loseBrick += _HandleBrickLost;
		_remoteGamePlayController.loseCurrentBrick += _HandleCurrentBrickLost;
		InjectionUtil.Inject(this, _remoteGamePlayController);

		this.AddStateController("INTRO", new GameIntroController());
		this.AddStateController("GAME", _remoteGamePlayController);
		this.AddStateController("FINISH_REQUESTED", new GameFinishRequestedController());
		
		// check custom state controllers for hide hud on finish value
		bool hideHudOnFinish = true;
		if (customStateControllers != null && customStateControllers.ContainsKey("FINISH"))
		{
			GameFinishController controller = (GameFinishController)customStateControllers["FINISH"];
			hideHudOnFinish = controller.hideHudOnFinish;
		}
		
		_remoteGameFinishController = new RemoteGameFinishController(hideHudOnFinish);
		InjectionUtil.Inject(this, _remoteGameFinishController);
		
		this.AddStateController("FINISH", _remoteGameFinishController);
		
		//get the right controller to inject
		AbstractStateController winRequestController = _remoteGamePlayController;
		if (customStateControllers != null && customStateControllers.ContainsKey("WIN_REQUESTED"))
		{
			AbstractStateController checkController = (AbstractStateController)customStateControllers["WIN_REQUESTED"];
			if (checkController is GameFinishController)
			{
				winRequestController = _remoteGameFinishController;
			}
		}
		this.AddStateController("WIN_REQUESTED", winRequestController);

		// Roof defaults differ from gameplay: the HUD hides, but music volume is not cleaned up
		// unless a custom ROOF controller says otherwise.
		bool roofHideHudOnFinish = true;
		bool roofCleanupMusicVolume = false;
		
		if (customStateControllers != null && customStateControllers.ContainsKey("ROOF"))
		{
			AbstractRoofController controller = (AbstractRoofController)customStateControllers["ROOF"];
			roofHideHudOnFinish = controller.hideHudOnFinish;
			roofCleanupMusicVolume = controller.cleanupMusicVolume;
		}
		
		_remoteRoofController = new RemoteRoofController(roofHideHudOnFinish, roofCleanupMusicVolume);
		// The roof shares the place and lose handlers with gameplay, so bricks in either state go
		// through the same base handlers.
		_remoteRoofController.placeBrick += _HandleBrickPlaced;
		_remoteRoofController.loseBrick += _HandleBrickLost;
		_remoteRoofController.spawnRoof += _HandleRoofSpawned;
		InjectionUtil.Inject(this, _remoteRoofController);
		
		this.AddStateController("ROOF", _remoteRoofController);
		
		// An already registered BASK is left alone. Otherwise a custom BASK is used as given, or a
		// GameBaskController(true) is created. Its baskFinished event ends the game.
		if (!HasStateController("BASK"))
		{
			if (customStateControllers != null && customStateControllers.ContainsKey("BASK"))
			{
				_gameBaskController = (AbstractGameBaskController)customStateControllers["BASK"];
			}
			else
			{
				_gameBaskController = new GameBaskController(true);
			}
			
			InjectionUtil.Inject(this, _gameBaskController);
			_gameBaskController.baskFinished += _HandleGameFinished;
			AddStateController("BASK", this._gameBaskController);
		}
	}
	
	protected override void _Cleanup()
	{
		// Each block mirrors the subscriptions made in _Init. The null checks cover controllers
		// that _Init never created.
		if (_remoteGamePlayController != null)
		{
			_remoteGamePlayController.spawnBrick -= _HandleBrickSpawned;
			_remoteGamePlayController.placeBrick -= _HandleBrickPlaced;
			_remoteGamePlayController.loseBrick -= _HandleBrickLost;
			_remoteGamePlayController.loseCurrentBrick -= _HandleCurrentBrickLost;
		}
		if (_remoteRoofController != null)
		{
			_remoteRoofController.placeBrick -= _HandleBrickPlaced;
			_remoteRoofController.loseBrick -= _HandleBrickLost;
			_remoteRoofController.spawnRoof -= _HandleRoofSpawned;
		}
		if (_gameBaskController != null)
		{
			_gameBaskController.baskFinished -= _HandleGameFinished;
		}
		
		base._Cleanup();
	}
	
	public override void Pause()
	{
		// Both the gameplay and roof controllers are paused whether or not they are the current
		// state.
		base.Pause();
		
		_remoteGamePlayController.Pause();
		_remoteRoofController.Pause();
	}
	
	public override void Resume()
	{
		base.Resume();
		
		_remoteGamePlayController.Resume();
		_remoteRoofController.Resume();
	}

	public override void SetSpawnedWorldObject(GameObject go, string resourceName)
	{
		// Matching "WIZARD_" plus each id in WizardID.ALL binds the local wizard. The four floor
		// names then bind the tower floor, overriding any earlier match. Any other name is
		// initialised without a world object.
		NetworkWorldObject newNWO = go.GetComponent<NetworkWorldObject>() as NetworkWorldObject;
		
		InjectionUtil.Inject(this, newNWO);
	
		if (newNWO != null)
		{
			WorldObject worldObject = null;
			foreach (int wizardId in WizardID.ALL)
			{
				if (resourceName == ResourceName.WIZARD_ + wizardId)
				{
					worldObject = _wizard;
					break;
				}
			}
			
			if (resourceName == "FLOOR_LWS" ||
				resourceName == "FLOOR_PUZZLE" ||
				resourceName == "FLOOR_PUZZLE_PRO" || 
				resourceName == "FLOOR_RACE")
			{
				worldObject = _tower.floor;
			}
			
			if (worldObject != null)
			{
				newNWO.SetWorldObject(worldObject);
			}
			
			newNWO.Init();
		}
	}
	
	public void SetPlayer(NetPlayer player)
	{
		_player = player;
		
		// Controllers that do not exist yet are skipped. The player is still stored for later
		// injections.
		if (_remoteGamePlayController != null)
		{
			_remoteGamePlayController.SetNetPlayer(_player);
		}
		if (_remoteGameFinishController != null)
		{
			_remoteGameFinishController.SetNetPlayer(_player);
		}
	}
	
	public override void EnableBrickSpawning()
	{
		// overriding this for remote for now
	}
	
	public override void DisableBrickSpawning()
	{
		//overriding for remote for now
	}
	
	public override void SetWorldCurseSpawner(WorldCurseSpawner worldCurseSpawner)
	{
		//overriding this for remote for now
	}
	
	protected override void _UpdateController()
	{
		base._UpdateController();
	}

	protected override void _FixedUpdate()
	{
		base._FixedUpdate();
		
		// Physics steps reach the current state only when it is an AbstractGamePlayController, and
		// only after the base step.
		if(_currentStateController is AbstractGamePlayController)
		{
			((AbstractGamePlayController)_currentStateController).FixedUpdate();
		}
	}
	
	protected override void _Inject(IInjectable injectable)
	{
		// The gameplay controller receives every injectable regardless of state. The roof
		// controller receives one only while it is the current state.
		if (_remoteGamePlayController != null)
		{
			_remoteGamePlayController.Inject(injectable);
		}
		
		if (_remoteRoofController != null)
		{
			if (_remoteRoofController == _currentStateController)
			{
				_remoteRoofController.Inject(injectable);
			}
		}
		
		// Objects that ask for the roof controller get it even if _Init never created it, in which
		// case they receive null.
		if (injectable is IRoofControllerInjectable)
		{
			((IRoofControllerInjectable)injectable).SetRoofController(_remoteRoofController);
		}
		
		if (injectable is INetPlayerInjectable)
		{
			((INetPlayerInjectable)injectable).SetNetPlayer(_player);
		}
	}
	
	protected override void _InitPlayerStats(int numPlayers)
	{
		// no need to do game stats update here, its done in the child game remote controllers
	}
}
