/*
 * Empties the effect pipe shared by a runner's effects, so later effects no longer see the brick
 * or tower part stored earlier, then completes and finishes at once.
 */
using UnityEngine;

public class ClearEffectPipeEffect : AbstractEffect, IEffectPipeInjectable
{
    private EffectPipe _effectPipe;


    public ClearEffectPipeEffect(bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
    {

    }

    public void SetEffectPipe(EffectPipe effectPipe)
    {
        _effectPipe = effectPipe;
    }

    public override AbstractEffect Clone()
    {
        return new ClearEffectPipeEffect(instant, target);
    }

    protected override void _Start()
    {
        _effectPipe.Clear();

        _CompleteAndFinish();
    }
}
