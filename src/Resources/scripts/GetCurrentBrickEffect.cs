/// <summary>
/// Writes the injected brick into the effect pipe under "BRICK", where effects such as
/// ApplyModifierEffect and RemoveModifierEffect read it, then completes and finishes.
/// </summary>
public class GetCurrentBrickEffect : AbstractEffect, IBrickInjectable, IEffectPipeInjectable, IInjectable
{
    private Brick _brick;
    private EffectPipe _effectPipe;

    public GetCurrentBrickEffect() : base(false)
    {
    }

    public void SetBrick(Brick brick)
    {
        _brick = brick;
    }

    public void SetEffectPipe(EffectPipe effectPipe)
    {
        _effectPipe = effectPipe;
    }

    public override AbstractEffect Clone()
    {
        return new GetCurrentBrickEffect();
    }

    protected override void _Start()
    {
        _effectPipe.SetObject("BRICK", _brick);
        _CompleteAndFinish();
    }
}
