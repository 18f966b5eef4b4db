/*
 * Pauses the injected BrickControl and completes at once. With no control injected, it completes
 * without doing anything.
 */
using UnityEngine;

public class PauseBrickControlEffect : AbstractEffect, IBrickControlInjectable, IInjectable
{
    private BrickControl _brickControl;


    /// <summary>
    /// Unlike ResumeBrickControlEffect, this effect may be made instant.
    /// </summary>
    public PauseBrickControlEffect(bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
    {
        _brickControl = null;
    }

    public void SetBrickControl(BrickControl brickControl)
    {
        _brickControl = brickControl;
    }

    public override AbstractEffect Clone()
    {
        return new PauseBrickControlEffect(instant, target);
    }

    protected override void _Start()
    {
        if (_brickControl != null)
        {
            _brickControl.Pause();
        }

        _CompleteAndFinish();
    }
}
