/*
 * Runs the local player's gameplay state. Enable builds brick and spell controls, hooks tower
 * events and spawns nothing until StartGame. Bricks spawn one at a time: _SpawnBrick requests a
 * world object, and only _HandleBrickInitialized makes it _currentBrick and listens for its first
 * collision, which places it on the tower and spawns the next. The next brick name is kept in game
 * data and picked one spawn ahead. Spell containers are spawned, collected or dropped in a
 * parallel loop, and other game code steers the state through the pause, spawning, replace and
 * respawn methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalGamePlayController : AbstractGamePlayController, IBrickPickerInjectable, IBrickRemoveOffsetInjectable, IGameControllerInjectable, IInjectable, INudgeSnapAllowedInjectable, ISpellContainerSpawnerInjectable, ISpellPickerInjectable, ITowerPartRemoveCheckerInjectable, IWizardInjectable
{
    /// <summary>
    /// An uncollected spell container is replaced once its top falls more than 6 below the tower
    /// height; at height 20 the limit is 14.
    /// </summary>
    private const float _AMOUNT_BELOW_TOWER_TOP = 6f;


    /// <summary>
    /// Backed by _gameData.nextBrick, so StartGame only picks a name when that value is still null.
    /// </summary>
    private string _nextBrick
    {
        get
        {
            return this._gameData.nextBrick.value;
        }

        set
        {
            this._gameData.nextBrick.value = value;
        }
    }

    protected IBrickPicker _brickNamePicker;
    /// <summary>
    /// This picker is used only by SpawnSpecialBrick.
    /// </summary>
    private IBrickPicker _mysteryBrickNamePicker;

    protected BrickControl _brickControl;
    private SpellControl _spellControl;

    private SpellContainerSpawner _spellContainerSpawner;
    private AbstractSpellPicker _spellPicker;
    private WindController _windController;
    private GameActionHandler _gameActionHandler;

    private LineSpellContainer _currentSpellContainer;

    protected AbstractWizard _wizard;
    protected WizardHUD _wizardHUD;

    /// <summary>
    /// While paused, _Update returns early; DisableControl alone pauses the controls but keeps
    /// everything else updating.
    /// </summary>
    private bool _paused;
    /// <summary>
    /// Cleared by Disable and DisableBrickSpawning; while false, _SpawnBrick returns after
    /// _OnPreBrickSpawn.
    /// </summary>
    private bool _brickSpawningAllowed = true;

    private TowerPartRemoveChecker _towerPartRemoveChecker;
    private float _brickRemoveOffset;
    private bool _nudgeSnapAllowed = true;

    private Brick _requestedBrick;
    /// <summary>
    /// True only while the brick being spawned takes the current brick's place; it keeps
    /// bricksSpawned from counting the replacement.
    /// </summary>
    private bool _replaceCurrentBrick;

    private string _gameControllerId;

    public LocalGamePlayController( bool cleanupMusicVolume = true ) : base( cleanupMusicVolume )
    {
    }

    public override void Enable(string prevStateName, object data = null)
    {
        // _Init runs before the base enable, so the controls and tower subscriptions already exist
        // when the base runs.
        this._Init();
        base.Enable(prevStateName, data);
    }

    protected virtual void _Init()
    {
        // Reset here because Disable clears it.
        this._brickSpawningAllowed = true;

        this._mysteryBrickNamePicker = new RandomBagBrickNamePicker( new[] { "BRICK_MYSTERY_01", "BRICK_MYSTERY_02", "BRICK_MYSTERY_03" }, -1, -1 );

        DataModelString spellDataModel = this._gameModel.GetDataModel<DataModelString>( "SPELL" );
        DataModelString spellDarkDataModel = this._gameModel.GetDataModel<DataModelString>( "SPELL_DARK" );

        // The nudge-snap flag is read only here, so SetNudgeSnapAllowed affects the control only
        // if called before Enable.
        this._brickControl = new BrickControl( this._gameModel.GetDataModel<DataModelFloat>( "DROP_SPEED" ), this._gameSetupModel.brickHorizontalMoveLimit, this._nudgeSnapAllowed );
        this._brickControl.rotated += new System.Action<Brick, float>( this._HandleBrickRotated );
        this._brickControl.nudge += new System.Action<Brick>( this._HandleBrickNudged);
        this._spellControl = new SpellControl( spellDataModel, spellDarkDataModel, this._spellPicker );
        this._spellControl.cast += new System.Action<string>( this._HandleSpellCast );

        this._gameActionHandler = new GameActionHandler( this._gameModel.GetDataModel<DataModelString>( "PLAYER" ), this._brickControl, this._spellControl );

        // The checker must come from SetTowerPartRemoveChecker before Enable.
        this._tower.towerPartRemoveChecker = this._towerPartRemoveChecker;
        this._tower.towerPartAdded += new System.Action<TowerPart>( this._HandleBrickAdded );
        this._tower.towerPartRemoved += new System.Action<TowerPart, bool>( this._HandleBrickLost );
        this._tower.towerPartSplash += new System.Action<TowerPart>( this._HandleBrickSplash );

        // The spawner, the wizard and the game controller id must all be injected before Enable;
        // none is null-checked.
        this._spellContainerSpawner.Init( this._spellCollecterContainer );

        if ( this._hud != null )
        {
            this._hud.Show( false );
        }

        this._wizard.animationController.Cheer();

        // A new HUD is created on every Enable and hidden in Disable.
        this._wizardHUD = new WizardHUD( this._wizard, this._gameModel, false );
        this._wizardHUD.SetControllerId( this._gameControllerId );
        
        DataModelFloat windStrengthMaxDataModel = this._gameModel.GetDataModel<DataModelFloat>( "WIND_STRENGTH_MAX" );
        DataModelFloat windStrengthMinDataModel = this._gameModel.GetDataModel<DataModelFloat>( "WIND_STRENGTH_MIN" );

        // The wind strengths are read once here; later changes to those models are not seen by
        // this controller.
        this._windController = new WindController( this._gameWorldContainer, this._tower, windStrengthMaxDataModel.value, windStrengthMinDataModel.value );
    }

    public override void Disable(string nextStateName)
    {
        this._gameActionHandler.Cleanup();
        this._gameActionHandler = null;

        this._wizardHUD.Hide();

        if (this._spellPicker != null)
        {
            this._spellPicker.Stop();
        }

        if ( this._currentSpellContainer != null )
        {
            this._currentSpellContainer.Cleanup();
            this._currentSpellContainer = null;
        }

        // The current brick is removed without being counted as lost.
        this._CleanupCurrentBrick();

        this._currentBrick = null;

        // With spawning off, any late callback that reaches _SpawnBrick returns without requesting
        // a brick.
        this._brickSpawningAllowed = false;

        if ( this._spellControl != null )
        {
            this._spellControl.cast -= new System.Action<string>( this._HandleSpellCast );
        }

        if ( this._tower != null )
        {
            this._tower.towerPartAdded -= new System.Action<TowerPart>( this._HandleBrickAdded );
            this._tower.towerPartRemoved -= new System.Action<TowerPart, bool>( this._HandleBrickLost );
            this._tower.towerPartSplash -= new System.Action<TowerPart>( this._HandleBrickSplash );
        }

        // A brick whose init has not fired yet is unhooked and removed, so it can never become
        // current after Disable.
        if ( this._requestedBrick != null )
        {
            this._requestedBrick.init -= new System.Action<WorldObject>( this._HandleBrickInitialized );
            this._requestedBrick.Remove( false );
            this._requestedBrick = null;
        }

        if ( this._brickControl != null )
        {
            this._brickControl.rotated -= new System.Action<Brick, float>( this._HandleBrickRotated );
            this._brickControl.nudge -= new System.Action<Brick>( this._HandleBrickNudged );
        }

        base.Disable(nextStateName);
    }

    /// <summary>
    /// Unhooks and removes the current brick but leaves _currentBrick set; callers null it or, as
    /// in ReplaceCurrentBrick, still pass it on.
    /// </summary>
    private void _CleanupCurrentBrick( bool countAsBrickLost = false )
    {
        if ( this._currentBrick != null )
        {
            this._currentBrick.collisionEnter -= new System.Action<Brick, Collision2D>( this._HandleBrickCollision );
            this._currentBrick.brickRotated -= new System.Action( this._HandleBrickRotated );
            this._currentBrick.Remove( countAsBrickLost );
        }
    }

    public void SetSpellContainerSpawner( SpellContainerSpawner spellContainerSpawner )
    {
        this._spellContainerSpawner = spellContainerSpawner;
    }

    public void SetBrickPicker( IBrickPicker brickPicker )
    {
        this._brickNamePicker = brickPicker;
    }

    public void SetTowerPartRemoveChecker( TowerPartRemoveChecker towerPartRemoveChecker )
    {
        this._towerPartRemoveChecker = towerPartRemoveChecker;
    }

    public void SetBrickRemoveOffset( float brickRemoveOffset )
    {
        this._brickRemoveOffset = brickRemoveOffset;
    }

    public void SetWizard( AbstractWizard wizard )
    {
        this._wizard = wizard;
    }

    public void SetSpellPicker( AbstractSpellPicker spellPicker )
    {
        this._spellPicker = spellPicker;
    }

    public void SetGameController( AbstractGameController gameController )
    {
        this._gameControllerId = gameController.id;
    }

    public void SetNudgeSnapAllowed( bool nudgeSnapAllowed )
    {
        this._nudgeSnapAllowed = nudgeSnapAllowed;
    }

    public override void StartGame()
    {
        base.StartGame();
        // The spell container is spawned before the first brick.
        this._SpawnSpellContainer();

        // A next-brick name already held in game data is reused.
        if ( this._nextBrick == null )
        {
            this._nextBrick = this._brickNamePicker.ChooseBrick();
        }

        this._SpawnBrick();
    }

    public override void FixedUpdate()
    {
        this._tower.FixedUpdate();
        this._windController.FixedUpdate();
    }

    /// <summary>
    /// Passing a name makes _SpawnBrick replace a falling brick in place, and the regular
    /// next-brick queue is not advanced.
    /// </summary>
    public void SpawnSpecialBrick()
    {
        this._SpawnBrick( this._mysteryBrickNamePicker.ChooseBrick() );
    }

    public void SpawnBrick()
    {
        this._SpawnBrick();
    }

    public void RespawnCurrentBrick()
    {
        if ( this._currentBrick == null )
        {
            return;
        }

        // The brick's local position is converted to world space, and the same Brick instance is
        // requested again under its resource id.
        Vector3 position = this._gameWorldContainer.transform.TransformPoint( new Vector3( this._currentBrick.x, this._currentBrick.y ) );
        string brickName = this._currentBrick.resourceId;

        this._OnWorldObjectRequest( this._currentBrick, brickName, position, this._brickContainer.layer, -1 );
    }

    public void RespawnSpellContainer()
    {
        if ( this._currentSpellContainer == null )
        {
            return;
        }

        this._spellContainerSpawner.RespawnCurrentSpellContainer( this._currentSpellContainer );
    }

    public void RespawnTempBricks()
    {
        // foreach casts each tower part to Brick; only bricks with a temporary game object are
        // requested again, at their current positions.
        foreach ( Brick brick in this._tower.towerParts )
        {
            if ( brick.hasTempGameObject )
            {
                Vector3 position = this._gameWorldContainer.transform.TransformPoint( new Vector3( brick.x, brick.y ) );
                string brickName = brick.resourceId;

                this._OnWorldObjectRequest( brick, brickName, position, this._brickContainer.layer, -1 );
            }
        }
    }

    /// <summary>
    /// Swaps the falling brick for one of the given brick's type and copies its modifiers. The old
    /// brick is removed uncounted and reported, and the given resource id becomes the next name and
    /// is spawned at spawn height. Because no name is passed to _SpawnBrick, a fresh next name is
    /// picked afterwards, overwriting the one that was queued.
    /// </summary>
    public Brick ReplaceCurrentBrick( Brick brick )
    {
        // Do not increment bricks lost, these will happen outside the context of this class
        this._CleanupCurrentBrick();

        this._OnReplaceBrick( this._currentBrick, true );

        this._nextBrick = brick.resourceId;
        this._SpawnBrick();

        foreach ( AbstractBrickModifier brickModifier in brick.GetModifiers<AbstractBrickModifier>() )
        {
            // Each modifier is cloned; injectable clones are injected through the state flow
            // controller, which must be a LocalGameController.
            AbstractBrickModifier clone = brickModifier.Clone();

            if ( clone is IInjectable )
            {
                ( (LocalGameController)this._stateFlowController ).Inject( clone as IInjectable );
            }

            // The clones go onto whatever _currentBrick is after _SpawnBrick returns, so this
            // depends on the new brick's init having run by then.
            this._currentBrick.ApplyModifier( clone );
        }

        return this._currentBrick;
    }

    public void RemoveCurrentBrick()
    {
        // Unlike the other cleanup paths, this passes true to Remove.
        this._CleanupCurrentBrick( true );
        this._currentBrick = null;
    }

    public bool HasCurrentBrick()
    {
        return this._currentBrick != null;
    }

    /// <summary>
    /// Pause and Resume only act on a state change, so repeated calls are harmless.
    /// </summary>
    public void Pause()
    {
        if ( !this._paused )
        {
            this._paused = true;
            this.DisableControl();
        }
    }

    public void Resume()
    {
        if ( this._paused )
        {
            this._paused = false;
            this.ResumeControl();
        }
    }

    public void DisableControl()
    {
        this._brickControl.Pause();
        this._spellControl.Pause();
    }

    public void ResumeControl()
    {
        this._brickControl.Resume( true );
        this._spellControl.Resume();
    }

    /// <summary>
    /// Stops future spawns and discards the falling brick without counting it.
    /// </summary>
    public void DisableBrickSpawning()
    {
        this._brickSpawningAllowed = false;

        if ( this._currentBrick != null )
        {
            this._CleanupCurrentBrick();
            this._currentBrick = null;
        }
    }

    public void ResumeBrickSpawning()
    {
        this._brickSpawningAllowed = true;
        // Control resumes, and a brick spawns at once.
        this._brickControl.Resume( false );
        this._SpawnBrick();
    }

    protected override void _Update()
    {
        // While paused, nothing updates, including the tower data.
        if ( this._paused )
        {
            return;
        }

        this._brickControl.Update();

        if ( this._currentSpellContainer != null )
        {
            this._currentSpellContainer.Update();
        }

        if ( this._spellPicker != null )
        {
            this._spellPicker.Update();
        }

        this._wizard.Update();

        // Example: camera bottom -5, remove offset 2 and camera offset 1 give a threshold of -5 +
        // 2 - 1 = -4, so a brick top at -4.5 is discarded.
        float verticalThreshold = this._towerCamera.bottom + this._brickRemoveOffset;

        if ( this._cameraOffsetModel != null )
        {
            verticalThreshold -= this._cameraOffsetModel.value;
        }

        // A discarded brick increments bricksDiscarded and, through _HandleBrickLost,
        // bricksDropped, before it is removed and replaced.
        if ( this._currentBrick != null && this._currentBrick.top < verticalThreshold )
        {
            this._gameData.bricksDiscarded.value += 1;
            this._HandleBrickLost( this._currentBrick, true );
            this.RemoveCurrentBrick();
            this._SpawnBrick();
        }

        // The same variable is reused as the tower-height reference for spell containers.
        verticalThreshold = this._tower.height;

        if ( this._currentSpellContainer != null && !this._currentSpellContainer.collected && this._currentSpellContainer.GetTop() < verticalThreshold - _AMOUNT_BELOW_TOWER_TOP )
        {
            // The container is unhooked here; _SpawnSpellContainer then cleans it up and replaces
            // it.
            this._currentSpellContainer.collideWithTower -= new System.Action<LineSpellContainer, Vector3>( this._HandleSpellContainerCollected );
            this._SpawnSpellContainer();
        }

        if ( this._wizardHUD != null )
        {
            this._wizardHUD.Update();
        }

        this._UpdateTowerData();
    }

    private void _UpdateTowerData()
    {
        this._gameData.brickCount.value = this._tower.brickCount;
        this._gameData.towerHeight.value = this._tower.height;
    }

    private void _SpawnBrick( string brickName = null )
    {
        // The pre-spawn hook fires even when spawning is not allowed.
        this._OnPreBrickSpawn();

        if ( !this._brickSpawningAllowed )
        {
            return;
        }

        this._replaceCurrentBrick = false;

        // With no name, the queued next brick is used and a new next name is picked. A given name
        // replaces the current brick in place if one exists; otherwise it spawns at the spawn
        // height, and the queue is left alone either way.
        if ( string.IsNullOrEmpty( brickName ) )
        {
            brickName = this._nextBrick;
        }
        else if ( this._currentBrick != null )
        {
            this._replaceCurrentBrick = true;
        }

        float height = this.GetBrickSpawnHeight();
        Vector3 position = new Vector3( 0f, height );

        // Example: during SpawnSpecialBrick with a brick falling at (1.5, 8), the mystery brick
        // spawns at (1.5, 8), and the old brick is reported as replaced.
        if ( this._replaceCurrentBrick )
        {
            // Do not increment bricks lost, these will happen outside the context of this class
            position = new Vector3( this._currentBrick.x, this._currentBrick.y );
            this._CleanupCurrentBrick();

            this._OnReplaceBrick( this._currentBrick, false );
        }
        else
        {
            this._nextBrick = this._brickNamePicker.ChooseBrick();
        }

        // Until the new brick's init fires, there is no current brick and HasCurrentBrick returns
        // false.
        this._currentBrick = null;

        // An empty name means the picker has run out: no brick is requested, the spells are reset,
        // and the guide is given null.
        if ( !string.IsNullOrEmpty( brickName ) )
        {
            this._requestedBrick = new Brick( brickName, this._brickContainer );
            this._requestedBrick.init += new System.Action<WorldObject>( this._HandleBrickInitialized );

            Vector3 transformedPosition = this._gameWorldContainer.transform.TransformPoint( position );
            this._OnWorldObjectRequest( this._requestedBrick, brickName, transformedPosition, this._brickContainer.layer, -1 );
        }
        else
        {
            // Reset Spells
            this._gameModel.GetDataModel<DataModelString>( "SPELL" ).value = null;

            // SPELL_DARK may be absent from the model, so it is cleared only if present.
            if ( this._gameModel.ContainsDataModel( "SPELL_DARK" ) )
            {
                this._gameModel.GetDataModel<DataModelString>( "SPELL_DARK" ).value = null;
            }

            this._brickGuide.SetBrick( this._currentBrick );
        }

    }
    private void _SpawnSpellContainer()
    {
        // Without a spell picker, no spell containers are ever spawned.
        if ( this._spellPicker == null )
        {
            return;
        }

        // Any previous container is cleaned up before it is replaced.
        if ( this._currentSpellContainer != null )
        {
            this._currentSpellContainer.Cleanup();
        }

        this._currentSpellContainer = this._spellContainerSpawner.SpawnSpellContainer();

        // The spawner may return null, in which case nothing is hooked.
        if ( this._currentSpellContainer != null )
        {
            this._currentSpellContainer.collideWithTower += new System.Action<LineSpellContainer, Vector3>( this._HandleSpellContainerCollected );
        }
    }

    /// <summary>
    /// The base injection is not called; only these three interfaces are served.
    /// </summary>
    protected override void _Inject( IInjectable injectable )
    {
        if ( injectable is IBrickControlInjectable )
        {
            ( (IBrickControlInjectable)injectable ).SetBrickControl( this._brickControl );
        }

        if ( injectable is ISpellControlInjectable )
        {
            ( (ISpellControlInjectable)injectable ).SetSpellControl( this._spellControl );
        }
        
        if ( injectable is ILocalGameInjectable )
        {
            ( (ILocalGameInjectable)injectable ).SetLocalGamePlayController( this );
        }
    }

    protected virtual void _HandleBrickInitialized( WorldObject worldObject )
    {
        worldObject.init -= new System.Action<WorldObject>( this._HandleBrickInitialized );

        // Init events from anything other than the latest request are ignored.
        if ( worldObject == this._requestedBrick )
        {
            this._currentBrick = this._requestedBrick;
            this._requestedBrick = null;

            this._currentBrick.gameWorldTransform = this._brickContainer.transform;
            this._currentBrick.SetTag( "currentBrick" );
            this._currentBrick.collisionEnter += new System.Action<Brick, Collision2D>( this._HandleBrickCollision );
            this._currentBrick.brickRotated += new System.Action( this._HandleBrickRotated );
            this._brickControl.SetBrick( this._currentBrick );
            this._brickGuide.SetBrick( this._currentBrick );

            // Replacement bricks are not counted as spawned.
            if ( !this._replaceCurrentBrick )
            {
                this._gameData.bricksSpawned.value++;
            }

            this._OnBrickSpawned( this._currentBrick );
        }
    }

    private void _HandleBrickCollision( Brick brick, Collision2D collision )
    {
        // Clearing the current brick first stops the fall-out check in _Update from treating the
        // placed brick as falling.
        this._currentBrick = null;

        brick.collisionEnter -= new System.Action<Brick, Collision2D>( this._HandleBrickCollision );
        brick.brickRotated -= new System.Action( this._HandleBrickRotated );

        // The placement hook and counter run before the brick turns physical and joins the tower.
        this._OnPlaceBrick( brick );
        this._gameData.bricksPlaced.value++;

        brick.SetTag( "undefined" );
        brick.MakePhysical();
        this._tower.AddTowerPart( brick );
        // Updating here means the counts already include the placed brick before the next spawn.
        this._UpdateTowerData();

        this._SpawnBrick();
    }

    private void _HandleSpellContainerCollected( LineSpellContainer spellContainer, Vector3 position )
    {
        // The container is unhooked at once so a collected container reports only one collision.
        this._OnTrigger( "PICKUP_SPELL" );

        spellContainer.collideWithTower -= new System.Action<LineSpellContainer, Vector3>( this._HandleSpellContainerCollected );

        // Wizard animate
        this._wizard.animationController.Cheer();

        // The next container spawns only when the collected animation finishes.
        spellContainer.collectedAnimationComplete += new System.Action<LineSpellContainer, Vector3>( this._HandleCollectedAnimComplete );
        spellContainer.collectedAnimationFinished += new System.Action<LineSpellContainer, Vector3>( this._HandleCollectedAnimFinished );

        if ( this._spellPicker != null )
        {
            this._spellPicker.StartPicking();
        }

        // The user is optional; stats are counted only when one is present.
        if ( this._user != null )
        {
            this._user.gameStats.spellsPickedUp.value += 1;
        }

        // The light spell comes from SPELL_PREVIEW; the dark one is looked up only if
        // SPELL_DARK_PREVIEW exists, and otherwise null is passed.
        string spellLightName = this._gameModel.GetDataModel<DataModelString>( "SPELL_PREVIEW" ).value;
        AbstractSpell spellLight = SpellManager.instance.GetSpell( spellLightName );

        AbstractSpell spellDark = null;

        if ( this._gameModel.ContainsDataModel( "SPELL_DARK_PREVIEW" ) )
        {
            string spellDarkName = this._gameModel.GetDataModel<DataModelString>( "SPELL_DARK_PREVIEW" ).value;
            spellDark = SpellManager.instance.GetSpell( spellDarkName );
        }

        spellContainer.PlayCollectedAnimation( position, spellLight.name, spellDark != null ? spellDark.name : null );
    }

    private void _HandleCollectedAnimComplete( LineSpellContainer spellContainer, Vector3 position )
    {
        spellContainer.collectedAnimationComplete -= new System.Action<LineSpellContainer, Vector3>( this._HandleCollectedAnimComplete );
    }

    private void _HandleCollectedAnimFinished( LineSpellContainer spellContainer, Vector3 position )
    {
        spellContainer.collectedAnimationFinished -= new System.Action<LineSpellContainer, Vector3>( this._HandleCollectedAnimFinished );

        if ( this._spellPicker != null )
        {
            // Picking is forced to end when the animation finishes, before a new container is
            // spawned.
            this._spellPicker.ForceEnd();
        }

        this._SpawnSpellContainer();
    }

    private void _HandleSpellCast( string spellName )
    {
        this._OnSpellCast( spellName );
    }

    private void _HandleBrickAdded( TowerPart towerPart )
    {
        this._UpdateTowerData();
    }

    private void _HandleBrickLost( TowerPart towerPart, bool countBrickLost = true )
    {
        this._UpdateTowerData();

        // A part that is not counted is only untagged; a counted one increments bricksDropped, and
        // only a Brick reaches _OnLoseBrick.
        towerPart.SetTag( "undefined" );

        if ( countBrickLost )
        {
            this._gameData.bricksDropped.value++;

            if ( towerPart is Brick )
            {
                this._OnLoseBrick( (Brick)towerPart );
            }
        }
    }

    /// <summary>
    /// Splashes are reported only for bricks.
    /// </summary>
    private void _HandleBrickSplash( TowerPart towerPart )
    {
        if ( towerPart is Brick )
        {
            this._OnBrickSplash( (Brick)towerPart );
        }
    }

    /// <summary>
    /// Nudge and rotation events from the brick control are forwarded unchanged to the base hooks.
    /// </summary>
    private void _HandleBrickNudged( Brick brick )
    {
        this._OnNudgeBrick( brick );
    }

    private void _HandleBrickRotated( Brick brick, float amount )
    {
        this._OnRotateBrick( brick, amount );
    }
}
