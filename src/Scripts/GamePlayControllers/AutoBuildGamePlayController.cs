/*
 * Reuses the local player gameplay flow but lets an AI behavior drive the shared BrickControl. The
 * behavior is initialised after the base builds the control, ticked before the base update each
 * frame, and told about each new current brick.
 */
using UnityEngine;

public class AutoBuildGamePlayController : LocalGamePlayController
{
    private AbstractAIBehavior _aiBehavior;
    
    public AutoBuildGamePlayController( AbstractAIBehavior aiBehavior ) : base( true )
    {
        this._aiBehavior = aiBehavior;
    }

    protected override void _Init()
    {
        base._Init();
        // base._Init must run first because it creates _brickControl.
        this._aiBehavior.Init( this._brickControl );
    }

    public override void Disable( string nextStateName )
    {
        this._aiBehavior.Cleanup();
        this._aiBehavior = null;
        base.Disable( nextStateName );
    }

    protected override void _Update()
    {
        // The behavior acts before the base update moves the brick.
        this._aiBehavior.Update();

        base._Update();
    }

    protected override void _HandleBrickInitialized( WorldObject worldObject )
    {
        base._HandleBrickInitialized( worldObject );
        // Removes the brickRotated handler that the base has just attached to this brick.
        this._currentBrick.brickRotated -= new System.Action( this._HandleBrickRotated );
        this._aiBehavior.SetCurrentBrick( this._currentBrick );
    }
}
