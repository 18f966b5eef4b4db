/// <summary>
/// Removes a modifier from the brick stored under "BRICK" in the effect pipe. It removes the given
/// instance if one was passed, otherwise whatever GetModifier&lt;T&gt; returns. With no brick or no
/// modifier nothing is removed, and the effect completes and finishes either way. Clones pass on
/// the same modifier instance.
/// </summary>
public class RemoveModifierEffect<T> : AbstractEffect, IEffectPipeInjectable where T : AbstractBrickModifier
{
    protected EffectPipe _effectPipe;
    protected Brick _brick;
    protected T _modifier;

    public RemoveModifierEffect(T modifier = null) : base(false)
    {
        _modifier = modifier;
    }

    public void SetEffectPipe(EffectPipe effectPipe)
    {
        _effectPipe = effectPipe;
    }

    public override AbstractEffect Clone()
    {
        return new RemoveModifierEffect<T>(_modifier);
    }

    protected override void _Start()
    {
        _brick = _effectPipe.GetObject<Brick>("BRICK");
        if (_brick != null)
        {
            T removedModifier = _modifier ?? _brick.GetModifier<T>();
            if (removedModifier != null)
            {
                _brick.RemoveModifier(removedModifier);
            }
        }
        _CompleteAndFinish();
    }
}
