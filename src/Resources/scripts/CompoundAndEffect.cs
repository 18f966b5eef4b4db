/// <summary>
/// Groups several effects: it completes once every child has completed and finishes once every
/// child has finished. It does this by counting the children's complete and finish events against
/// the array length. Each handler unsubscribes from the child it hears, so a child is counted once
/// per event. With three children, the third completion raises complete.
/// </summary>
public class CompoundAndEffect : AbstractCompoundEffect
{
    private int completedEffectCount;
    private int finishedEffectCount;

    public CompoundAndEffect(AbstractEffect[] effectsIn, bool instantIn = false, string targetIn = null,
        bool handleInjectionIn = false) : base(effectsIn, instantIn, targetIn, handleInjectionIn)
    {
    }

    public override AbstractEffect Clone()
    {
        return new CompoundAndEffect(_GetClonedEffects(), instant, target, handleInjection);
    }

    public override string ToString()
    {
        string effectString = "CompoundAndEffect[";
        foreach (AbstractEffect effect in effects)
        {
            effectString += effect + ",";
        }
        effectString += "]";
        return effectString;
    }

    protected override void _HandleEffectComplete(AbstractEffect effect)
    {
        effect.complete -= _HandleEffectComplete;
        completedEffectCount++;
        if (completedEffectCount == effects.Length)
        {
            _OnComplete();
        }
    }

    protected override void _HandleEffectFinish(AbstractEffect effect)
    {
        effect.finish -= _HandleEffectFinish;
        finishedEffectCount++;
        if (finishedEffectCount == effects.Length)
        {
            _OnFinish();
        }
    }
}
