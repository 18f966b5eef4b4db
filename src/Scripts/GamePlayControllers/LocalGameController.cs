using System;
using UnityEngine;

/// <summary>
/// The game of a player on this machine (local multiplayer, single player, the local players of an online match):
/// builds the floor and the wizard, and runs the player's states INTRO, GAME (LocalGamePlayController: the player
/// drops and steers bricks), FINISH_REQUESTED, FINISH, WIN_REQUESTED, ROOF (LocalRoofController: the winner's roof
/// drops on the tower) and BASK. A game mode can replace any of these through customStateControllers.
/// </summary>
public class LocalGameController : AbstractGameController
{
    protected AbstractGamePlayController _gamePlayController;
    protected LocalGamePlayController _localGamePlayController;
    protected GameFinishController _gameFinishController;
    protected AbstractRoofController _roofController;
    protected AbstractGameBaskController _gameBaskController;

    protected string _gameType;

    public GamePlayStats gamePlayStats { get; set; }

    public LocalGameController( string id, string gameType ) : base( id )
    {
        this._gameType = gameType ?? "MULTIPLAYER_LOCAL";
    }

    protected override void _Init()
    {
        this._gameWorldContainer.name = "GameWorld " + id;

        this._InitFloor();

        GameObject brickEffectContainerGO = new GameObject();
        brickEffectContainerGO.name = "BrickEffectContainer";
        brickEffectContainerGO.transform.parent = this._gameWorldContainer.transform;
        WBTools.SetLayerRecursively( brickEffectContainerGO, this._gameWorldContainer.layer, WBTools.LayerType.ANY );
        this._brickEffectContainer = new BrickEffectContainer( brickEffectContainerGO );

        this._InitWizard();

        // GAME
        this._gamePlayController = this._GetCustomStateController<AbstractGamePlayController>( "GAME" );
        if ( this._gamePlayController == null )
        {
            this._gamePlayController = this._CreateGamePlayController();
        }
        this._localGamePlayController = this._gamePlayController as LocalGamePlayController;
        this._AddGamePlayControllerListeners( this._gamePlayController );
        InjectionUtil.Inject( this, this._gamePlayController );

        this.AddStateController( "INTRO", new GameIntroController() );
        this.AddStateController( "GAME", this._gamePlayController );
        this.AddStateController( "FINISH_REQUESTED", new GameFinishRequestedController() );

        // FINISH
        this._gameFinishController = this._GetCustomStateController<GameFinishController>( "FINISH" );
        if ( this._gameFinishController == null )
        {
            this._gameFinishController = new GameFinishController();
        }
        InjectionUtil.Inject( this, this._gameFinishController );
        this.AddStateController( "FINISH", this._gameFinishController );

        // WIN_REQUESTED: by default the game goes on until the game mode decides
        AbstractStateController winRequestController = this._GetCustomStateController<AbstractStateController>( "WIN_REQUESTED" );
        if ( winRequestController == null )
        {
            winRequestController = this._gamePlayController;
        }
        else if ( winRequestController != this._gameFinishController && winRequestController != this._gamePlayController )
        {
            InjectionUtil.Inject( this, winRequestController );
        }
        this.AddStateController( "WIN_REQUESTED", winRequestController );

        // ROOF
        this._roofController = this._GetCustomStateController<AbstractRoofController>( "ROOF" );
        if ( this._roofController == null )
        {
            this._roofController = new LocalRoofController( this._roofResource );
        }
        this._AddGamePlayControllerListeners( this._roofController );
        this._roofController.spawnRoof += new Action<Brick>( this._HandleRoofSpawned );
        this._roofController.roofFinish += new Action<float[]>( this._HandleRoofFinished );
        InjectionUtil.Inject( this, this._roofController );
        this.AddStateController( "ROOF", this._roofController );

        // BASK
        if ( !this.HasStateController( "BASK" ) )
        {
            this._gameBaskController = this._GetCustomStateController<AbstractGameBaskController>( "BASK" );
            if ( this._gameBaskController == null )
            {
                this._gameBaskController = new GameBaskController();
            }
            InjectionUtil.Inject( this, this._gameBaskController );
            this._gameBaskController.baskFinished += new Action( this._HandleGameFinished );
            this.AddStateController( "BASK", this._gameBaskController );
        }
    }

    protected override void _Cleanup()
    {
        this._RemoveGamePlayControllerListeners( this._gamePlayController );

        if ( this._roofController != null )
        {
            this._RemoveGamePlayControllerListeners( this._roofController );
            this._roofController.spawnRoof -= new Action<Brick>( this._HandleRoofSpawned );
            this._roofController.roofFinish -= new Action<float[]>( this._HandleRoofFinished );
        }

        if ( this._gameBaskController != null )
        {
            this._gameBaskController.baskFinished -= new Action( this._HandleGameFinished );
        }

        base._Cleanup();
    }

    public override void Pause()
    {
        base.Pause();

        if ( this._IsPlaying() )
        {
            this._localGamePlayController.Pause();
        }
    }

    public override void Resume()
    {
        base.Resume();

        if ( this._IsPlaying() )
        {
            this._localGamePlayController.Resume();
        }
    }

    public override void DisableControl()
    {
        if ( this._IsPlaying() )
        {
            this._localGamePlayController.DisableControl();
        }
    }

    public override void ResumeControl()
    {
        if ( this._IsPlaying() )
        {
            this._localGamePlayController.ResumeControl();
        }
    }

    public override void SpawnBrick()
    {
        if ( this._IsPlaying() )
        {
            this._localGamePlayController.SpawnBrick();
        }
    }

    public override void RespawnCurrentWorldObjects()
    {
        if ( this._IsPlaying() )
        {
            this._localGamePlayController.RespawnCurrentBrick();
            this._localGamePlayController.RespawnSpellContainer();
            this._localGamePlayController.RespawnTempBricks();
        }
    }

    public override void DisableBrickSpawning()
    {
        if ( this._IsPlaying() )
        {
            this._localGamePlayController.DisableBrickSpawning();
        }
    }

    public override void EnableBrickSpawning()
    {
        if ( this._IsPlaying() )
        {
            this._localGamePlayController.ResumeBrickSpawning();
        }
    }

    public override void SetSpawnedWorldObject( GameObject go, string resourceName )
    {
        // The spawner hands the object to its world object; a networked one still needs this game's parts
        NetworkWorldObject networkWorldObject = go != null ? go.GetComponent<NetworkWorldObject>() : null;
        if ( networkWorldObject != null )
        {
            InjectionUtil.Inject( this, networkWorldObject );
        }
    }

    /// <summary>
    /// Counts the end of a match in the player's play statistics (won, lost or draw).
    /// </summary>
    public void UpdateStats( float[] towerValues, string[] winningControllerIds )
    {
        if ( this.gamePlayStats == null || winningControllerIds == null )
        {
            return;
        }

        bool won = Array.IndexOf( winningControllerIds, this.id ) >= 0;

        if ( !won )
        {
            this.gamePlayStats.lost.value++;
        }
        else if ( winningControllerIds.Length > 1 )
        {
            this.gamePlayStats.draw.value++;
        }
        else
        {
            this.gamePlayStats.won.value++;
        }
    }

    protected override void _InitPlayerStats( int numPlayers )
    {
        base._InitPlayerStats( numPlayers );

        if ( this.user != null )
        {
            this.user.gameStats.levelId.value = this._levelID;
            this.user.gameStats.worldId.value = this._worldId;
            this.user.gameStats.levelType.value = this._gameType;

            if ( MonoBehaviourSingleton<UserManager>.exists && MonoBehaviourSingleton<UserManager>.instance.currentUser != null )
            {
                this.user.gameStats.primaryUser.value = MonoBehaviourSingleton<UserManager>.instance.currentUser.id;
            }
        }
    }

    protected override void _UpdateController()
    {
        base._UpdateController();

        // In the states without a controller of their own (intro, countdown, waiting for the others) the wizard still moves
        if ( this._wizard != null && !( this._currentStateController is AbstractGamePlayController )
            && !( this._currentStateController is GameFinishController ) && !( this._currentStateController is AbstractGameBaskController ) )
        {
            this._wizard.Update();
        }
    }

    protected override void _FixedUpdate()
    {
        base._FixedUpdate();

        if ( this._currentStateController is AbstractGamePlayController )
        {
            ( (AbstractGamePlayController)this._currentStateController ).FixedUpdate();
        }
    }

    protected override void _Inject( IInjectable injectable )
    {
        if ( this._gamePlayController != null )
        {
            this._gamePlayController.Inject( injectable );
        }

        if ( this._roofController != null && this._roofController == this._currentStateController )
        {
            this._roofController.Inject( injectable );
        }

        // The roof triggers (ROOF_SPAWNED, ROOF_PLACED) listen to this player's roof controller
        if ( injectable is IRoofControllerInjectable && this._roofController != null )
        {
            ( (IRoofControllerInjectable)injectable ).SetRoofController( this._roofController );
        }
    }

    /// <summary>
    /// The controller of the GAME state when the game mode has no custom one.
    /// </summary>
    protected virtual AbstractGamePlayController _CreateGamePlayController()
    {
        return new LocalGamePlayController();
    }

    private void _InitFloor()
    {
        Floor floor = this._floorFactory.CreateFloor( this._gameWorldContainer );
        this._RegisterInitableWorldObject( floor );
        this._tower.floor = floor;

        this.RequestWorldObject( floor, this._floorFactory.resourceName, this._gameWorldContainer.transform.position, this._gameWorldContainer.layer );
    }

    private void _InitWizard()
    {
        DataModelBool wizardInvincibleModel = null;
        if ( this._gameModel.ContainsDataModel( "WIZARD_INVINCIBLE" ) )
        {
            wizardInvincibleModel = this._gameModel.GetDataModel<DataModelBool>( "WIZARD_INVINCIBLE" );
        }

        bool singlePlayer = this._gameType == "SINGLE_PLAYER" || this._gameType == "SINGLE_PLAYER_LEADERBOARD";

        this._wizard = new Wizard(
            this.wizardId,
            this._gameModel.GetDataModel<DataModelFloat>( this._wizardHeightModelName ),
            this._gameModel.GetDataModel<DataModelFloat>( "CAMERA_OFFSET" ),
            this._backgroundCamera.layer,
            this._gameWorldContainer,
            wizardInvincibleModel,
            singlePlayer,
            this._allowWizardMoveDownInBask );
        this._RegisterInitableWorldObject( this._wizard );

        this.RequestWorldObject( this._wizard, ResourceName.WIZARD_ + this.wizardId, this._gameWorldContainer.transform.position, this._foregroundCamera.layer );
    }

    private T _GetCustomStateController<T>( string stateName ) where T : AbstractStateController
    {
        if ( this.customStateControllers != null && this.customStateControllers.ContainsKey( stateName ) )
        {
            return this.customStateControllers[stateName] as T;
        }

        return null;
    }

    private void _AddGamePlayControllerListeners( AbstractGamePlayController controller )
    {
        controller.spawnBrick += new Action<Brick>( this._HandleBrickSpawned );
        controller.placeBrick += new Action<Brick>( this._HandleBrickPlaced );
        controller.loseBrick += new Action<Brick>( this._HandleBrickLost );
        controller.loseCurrentBrick += new Action<Brick>( this._HandleCurrentBrickLost );
        controller.spellCast += new Action<string>( this._HandleSpellCast );
        controller.trigger += new Action<string>( this._OnTrigger );
        controller.worldObjectRequest += this._HandleWorldObjectRequest;
    }

    private void _RemoveGamePlayControllerListeners( AbstractGamePlayController controller )
    {
        if ( controller == null )
        {
            return;
        }

        controller.spawnBrick -= new Action<Brick>( this._HandleBrickSpawned );
        controller.placeBrick -= new Action<Brick>( this._HandleBrickPlaced );
        controller.loseBrick -= new Action<Brick>( this._HandleBrickLost );
        controller.loseCurrentBrick -= new Action<Brick>( this._HandleCurrentBrickLost );
        controller.spellCast -= new Action<string>( this._HandleSpellCast );
        controller.trigger -= new Action<string>( this._OnTrigger );
        controller.worldObjectRequest -= this._HandleWorldObjectRequest;
    }

    private bool _IsPlaying()
    {
        return this._localGamePlayController != null && this._currentStateController == this._localGamePlayController;
    }
}
