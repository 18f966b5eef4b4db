/*
 * Resumes the injected BrickControl, optionally resetting its movement, and completes at once. It
 * is always queued rather than instant.
 */
using UnityEngine;

public class ResumeBrickControlEffect : AbstractEffect, IBrickControlInjectable, IInjectable
{
    private BrickControl _brickControl;
    /// <summary>
    /// Passed to BrickControl.Resume and carried over by Clone.
    /// </summary>
    private bool _resetMovement;


    public ResumeBrickControlEffect(bool resetMovement = false, string targetIn = null) : base(false, targetIn)
    {
        _brickControl = null;
        _resetMovement = resetMovement;
    }

    public void SetBrickControl(BrickControl brickControl)
    {
        _brickControl = brickControl;
    }

    public override AbstractEffect Clone()
    {
        return new ResumeBrickControlEffect(_resetMovement, target);
    }

    protected override void _Start()
    {
        if (_brickControl != null)
        {
            _brickControl.Resume(_resetMovement);
        }

        _CompleteAndFinish();
    }
}
