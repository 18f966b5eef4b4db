/*
 * Runs an AI-driven gameplay state that spawns bricks in a fixed order from a given name list and
 * adds each one to the tower when it first collides. An AI behavior steers each brick through the
 * same BrickControl. Enable builds the picker and the control and wires the remove checker;
 * StartGame spawns the first brick. From then on each collision, or each brick that falls below
 * the tower camera, leads to the next spawn. A new brick becomes current only when its init event
 * fires, so a requested brick and the current brick are tracked separately. Each frame, tower
 * counts are copied into the game data.
 */
using UnityEngine;

public class AIGamePlayController : AbstractGamePlayController, IInjectable, ITowerPartRemoveCheckerInjectable, IWizardInjectable
{
    private AbstractAIBehavior _aiBehavior;

    private string[] _brickSpawnSelection;
    private IBrickPicker _brickNamePicker;

    private BrickControl _brickControl;

    private Brick _requestedBrick;

    private TowerPartRemoveChecker _towerPartRemoveChecker;

    protected Wizard _wizard;
    protected WizardHUD _wizardHUD;

    public AIGamePlayController( AbstractAIBehavior aiBehavior, string[] brickSpawnSelection )
        : base( true )
    {
        this._aiBehavior = aiBehavior;
        this._brickSpawnSelection = brickSpawnSelection;
    }

    public override void Enable(string prevStateName, object data = null)
    {
        // A fresh picker is built on every Enable from the name list passed to the constructor.
        this._brickNamePicker = new OrderedBrickPicker(this._brickSpawnSelection, 200);

        // The drop speed comes from the game model's DROP_SPEED data model; this same control
        // instance is handed to the AI behavior and to any IBrickControlInjectable.
        this._brickControl = new BrickControl( this._gameModel.GetDataModel<DataModelFloat>( "DROP_SPEED" ), 7f, false );

        this._aiBehavior.Init( this._brickControl );

        // The checker must be supplied through SetTowerPartRemoveChecker before Enable, or the
        // tower gets null.
        this._tower.towerPartRemoveChecker = this._towerPartRemoveChecker;

        base.Enable(prevStateName, data);
    }

    public override void Disable(string nextStateName)
    {
        // The behavior is cleaned up and the reference dropped, so Enable cannot reuse it
        // afterwards.
        this._aiBehavior.Cleanup();
        this._aiBehavior = null;

        if (this._currentBrick != null)
        {
            // Detaching here stops a brick that is still falling from calling
            // _HandleBrickCollision on a disabled controller.
            this._currentBrick.collisionEnter -= new System.Action<Brick, Collision2D>(this._HandleBrickCollision);
        }
        base.Disable(nextStateName);
    }

    public override void StartGame()
    {
        base.StartGame();
        // Only the first brick is spawned here; later spawns are chained from
        // _HandleBrickCollision and from the fall-out check in _Update.
        this._SpawnBrick();
    }

    public override void FixedUpdate()
    {
        // Only the tower's physics step runs here.
        this._tower.FixedUpdate();
    }

    public void SetTowerPartRemoveChecker(TowerPartRemoveChecker towerPartRemoveChecker)
    {
        this._towerPartRemoveChecker = towerPartRemoveChecker;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the wizard is not a Wizard.
    /// </summary>
    public void SetWizard( AbstractWizard wizard )
    {
        this._wizard = (Wizard)wizard;
    }

    protected override void _Update()
    {
        // The behavior ticks before the control it drives.
        this._aiBehavior.Update();
        this._brickControl.Update();

        if (this._currentBrick != null)
        {
            float verticalThreshold = this._towerCamera.bottom;
            // A brick whose top has dropped below the camera's bottom edge is discarded without
            // being added to the tower, and a replacement is spawned; for example, with bottom
            // -10, a brick top of -10.5 triggers this.
            if (this._currentBrick.top < verticalThreshold)
            {
                this._currentBrick.collisionEnter -= new System.Action<Brick, Collision2D>(this._HandleBrickCollision);
                this._currentBrick.Remove(false);
                this._SpawnBrick();
            }
        }

        // These values are refreshed every frame, whether or not a brick was placed.
        this._gameData.brickCount.value = this._tower.brickCount;
        this._gameData.towerHeight.value = this._tower.height;
    }

    private void _SpawnBrick()
    {
        // The spawn point is x = 0 at the spawn height in game-world local space; it is converted
        // to world space before the request.
        float height = this.GetBrickSpawnHeight();
        string brickName = this._brickNamePicker.ChooseBrick();
        Vector3 position = new Vector3(0f, height);

        // If the picker returns an empty name, nothing is requested and no further brick spawns,
        // because the spawn loop is driven only by existing bricks.
        if ( !string.IsNullOrEmpty( brickName ) )
        {
            // The brick stays "requested" until its init event fires; _currentBrick is not
            // replaced until then.
            this._requestedBrick = new Brick( brickName, this._brickContainer );
            this._requestedBrick.init += new System.Action<WorldObject>( this._HandleBrickInitialized );

            Vector3 transformedPosition = this._gameWorldContainer.transform.TransformPoint( position );
            this._OnWorldObjectRequest( this._requestedBrick, brickName, transformedPosition, this._brickContainer.layer, -1 );
        }
    }

    protected override void _Inject(IInjectable injectable)
    {
        // Only brick-control injectables are served; the base injection is not called.
        if ( injectable is IBrickControlInjectable )
        {
            ( (IBrickControlInjectable)injectable ).SetBrickControl( this._brickControl );
        }
    }

    private void _HandleBrickCollision( Brick brick, Collision2D collision )
    {
        // Unsubscribing first means each brick is placed at most once, even if it collides again.
        brick.collisionEnter -= new System.Action<Brick, Collision2D>( this._HandleBrickCollision );

        // The "currentBrick" tag is cleared before the brick becomes a physical tower part.
        brick.SetTag( "undefined" );
        brick.MakePhysical();
        this._tower.AddTowerPart( brick );

        this._SpawnBrick();
    }

    private void _HandleBrickInitialized( WorldObject worldObject )
    {
        // The handler is removed from every brick that reports init, but only the latest requested
        // brick is promoted.
        worldObject.init -= new System.Action<WorldObject>( this._HandleBrickInitialized );

        if ( worldObject == this._requestedBrick )
        {
            this._currentBrick = this._requestedBrick;
            this._requestedBrick = null;

            this._currentBrick.gameWorldTransform = this._brickContainer.transform;
            this._currentBrick.SetTag( "currentBrick" );
            this._currentBrick.collisionEnter += new System.Action<Brick, Collision2D>( this._HandleBrickCollision );

            // The control, the AI behavior and the guide all switch to the new brick together.
            this._brickControl.SetBrick( this._currentBrick );
            this._aiBehavior.SetCurrentBrick( this._currentBrick );

            this._brickGuide.SetBrick( this._currentBrick );
        }
    }

    private void _HandleBrickLost( TowerPart towerPart, bool countBrickLost = true )
    {
        towerPart.SetTag("undefined");
        if ( countBrickLost )
        {
            this._gameData.bricksDropped.value += 1;

            if ( towerPart is Brick )
            {
                this._OnLoseBrick( (Brick)towerPart );
            }
        }
    }

    private void _HandleBrickSplash( TowerPart towerPart )
    {
        if ( towerPart is Brick )
        {
            this._OnBrickSplash( (Brick)towerPart );
        }
    }

    private void _HandleBrickRotated( Brick brick, float amount )
    {
        this._OnRotateBrick( brick, amount );
    }
}
