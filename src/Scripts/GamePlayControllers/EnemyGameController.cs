/*
 * Runs the opponent's side of a match: a game controller whose wizard is an EnemyWizard and whose
 * INTRO, GAME, FINISH, ROOF and BASK states are registered in _Init. The HUD, x offset, curse
 * spawner and source camera are set through the injectable setters and read later, in _Init or in
 * updates. Brick spawning toggles only flip the curse spawner's active flag. Each frame the enemy
 * view copies the player's camera vertical bounds and updates the wizard. Entering BASK finishes
 * the game through baskFinished, and each brick the player spawns triggers a wizard action
 * animation.
 */
using UnityEngine;

public class EnemyGameController : AbstractGameController, ICurseSpawnerInjectable, IGamePlayControllerInjectable, IInjectable, IZoomableCameraInjectable
{
    public ZoomableCamera sourceCamera;

    private AbstractCurseSpawner _curseSpawner;

    private AbstractWizardHUD _enemyWizardHud;
    private AbstractGamePlayController _playerGameController;
    private EnemyGameBaskController _enemyGameBaskController;

    private float _wizardXOffset;

    public EnemyGameController( string id ) : base( id )
    {
    }

    protected override void _Init()
    {
        this._gameWorldContainer.name = "GameWorld " + id;

        // The HIGHEST_TOWER model is passed to the wizard; the cast to DataModelFloat throws if it
        // holds another type.
        IDataModel spellsCastedDataModel = this._gameModel.GetDataModel( "HIGHEST_TOWER" );

        // The curse spawner is optional; without it, no spell casts are forwarded.
        if ( this._curseSpawner != null )
        {
            this._curseSpawner.castSpell += new System.Action<string>( this._HandleSpellCast );
        }

        // The wizard is built with the background layer, and its world object is then requested on
        // the foreground layer.
        this._wizard = new EnemyWizard( this.wizardId, this._backgroundCamera.layer, (DataModelFloat)spellsCastedDataModel, this._gameWorldContainer, this._wizardXOffset );
        this.RequestWorldObject( this._wizard, ResourceName.WIZARD_ + this.wizardId, Vector3.zero, this._foregroundCamera.layer, -2 );

        // The HUD is optional; it needs the wizard before injection and Init.
        if ( this._enemyWizardHud != null )
        {
            this._enemyWizardHud.SetWizard( this._wizard );
            InjectionUtil.Inject( this, this._enemyWizardHud );
            this._enemyWizardHud.Init();
        }

        // All states share the same wizard instance.
        this.AddStateController( "INTRO", new EnemyGameIntroController( this._enemyWizardHud, this._scenery ) );
        this.AddStateController( "GAME", new EnemyGamePlayController( this.wizard, this._curseSpawner, this._enemyWizardHud ) );
        this.AddStateController( "FINISH", new EnemyGameFinishController( this.wizard ) );
        this.AddStateController( "ROOF", new EnemyRoofController( this.wizard ) );

        this._enemyGameBaskController = new EnemyGameBaskController( this._wizard, this._enemyWizardHud );
        // EnemyGameBaskController raises baskFinished from its Enable, so switching to BASK
        // immediately calls _HandleGameFinished.
        this._enemyGameBaskController.baskFinished += new System.Action( this._HandleGameFinished );
        this.AddStateController( "BASK", this._enemyGameBaskController );
    }

    protected override void _Cleanup()
    {
        // Every handler attached in _Init or SetGamePlayController is detached before the base
        // cleanup runs.
        if ( this._curseSpawner != null )
        {
            this._curseSpawner.castSpell -= new System.Action<string>( this._HandleSpellCast );
            this._curseSpawner.Cleanup();
        }

        if ( this._enemyGameBaskController != null )
        {
            this._enemyGameBaskController.baskFinished -= new System.Action( this._HandleGameFinished );
        }

        if ( this._playerGameController != null )
        {
            this._playerGameController.spawnBrick -= new System.Action<Brick>( this._HandlePlayerBrickSpawned );
        }
        
        base._Cleanup();
    }

    public void SetEnemyWizardHUD( AbstractWizardHUD enemyWizardHud )
    {
        this._enemyWizardHud = enemyWizardHud;
    }

    public void SetWizardXOffset( float wizardXOffset )
    {
        this._wizardXOffset = wizardXOffset;
    }

    public void SetCurseSpawner( AbstractCurseSpawner curseSpawner )
    {
        this._curseSpawner = curseSpawner;
    }

    public void SetZoomableCamera( ZoomableCamera zoomableCamera )
    {
        this.sourceCamera = zoomableCamera;
    }

    /// <summary>
    /// Brick spawning is represented only by the curse spawner's active flag.
    /// </summary>
    public override void DisableBrickSpawning()
    {
        if ( this._curseSpawner != null )
        {
            this._curseSpawner.active = false;
        }
    }

    public override void EnableBrickSpawning()
    {
        if ( this._curseSpawner != null )
        {
            this._curseSpawner.active = true;
        }
    }

    public void SetGamePlayController( AbstractGamePlayController gamePlayController )
    {
        this._playerGameController = gamePlayController;
        // Subscribes as soon as the controller is set; _Cleanup detaches it.
        this._playerGameController.spawnBrick += new System.Action<Brick>( this._HandlePlayerBrickSpawned );
    }

    protected override void _UpdateController()
    {
        base._UpdateController();

        // The enemy camera follows the vertical band of sourceCamera, which must be set before the
        // first update.
        this.zoomableCamera.SetVerticalBounds( this.sourceCamera.top, this.sourceCamera.bottom );
        this._wizard.Update();
    }

    protected override void _Inject( IInjectable injectable )
    {
        // The base injectables are served first, then the enemy HUD is added for
        // IEnemyWizardHUDInjectable.
        base._Inject( injectable );

        if ( injectable is IEnemyWizardHUDInjectable )
        {
            ( (IEnemyWizardHUDInjectable)injectable ).SetWizardHUD( this._enemyWizardHud );
        }
    }

    private void _HandlePlayerBrickSpawned( Brick brick )
    {
        this._wizard.animationController.DoAction( false );
    }
}
