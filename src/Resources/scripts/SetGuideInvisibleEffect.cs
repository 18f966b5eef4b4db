/*
 * Hides the brick guide until a dependee effect completes. _Start hides the guide and completes at
 * once, so following effects proceed. The effect finishes only in _HandleComplete, after it sets
 * the guide visible again. A missing guide is skipped in both steps.
 */
using System.Collections.Generic;

public class SetGuideInvisibleEffect : AbstractEffect, IDependentEffect, IBrickGuideInjectable, IInjectable
{
    private BrickGuide _brickGuide;
    public List<AbstractEffect> dependeeEffects { get; private set; }

    public SetGuideInvisibleEffect() : base()
    {
        dependeeEffects = new List<AbstractEffect>();
    }

    public override AbstractEffect Clone()
    {
        return new SetGuideInvisibleEffect();
    }

    public void SetBrickGuide(BrickGuide brickGuide)
    {
        _brickGuide = brickGuide;
    }

    public void AddDependeeEffect(AbstractEffect effect)
    {
        dependeeEffects.Add(effect);
        effect.complete += _HandleComplete;
    }

    protected override void _Start()
    {
        if (_brickGuide != null)
        {
            _brickGuide.visible = false;
        }
        _OnComplete();
    }

    private void _HandleComplete(AbstractEffect obj)
    {
        if (_brickGuide != null)
        {
            _brickGuide.visible = true;
        }
        _OnFinish();
    }
}
