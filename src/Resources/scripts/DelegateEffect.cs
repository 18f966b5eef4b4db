/// <summary>
/// Runs a supplied delegate once when started, then completes and finishes at once; clones share
/// the same delegate.
/// </summary>
public class DelegateEffect : AbstractEffect
{
    public delegate void EffectDelegate();
    private EffectDelegate _effectDelegate;

    public DelegateEffect(EffectDelegate effectDelegate) : base(false, null)
    {
        _effectDelegate = effectDelegate;
    }

    public override AbstractEffect Clone()
    {
        return new DelegateEffect(_effectDelegate);
    }

    protected override void _Start()
    {
        _effectDelegate();
        _CompleteAndFinish();
    }
}
