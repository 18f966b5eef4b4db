/// <summary>
/// A compound effect that hands its children and flags to CompoundAndEffect; Clone rebuilds it from
/// cloned children.
/// </summary>
public class SequenceEffect : CompoundAndEffect
{
	public SequenceEffect(AbstractEffect[] effectsIn, bool instantIn = false, string targetIn = null) : base(effectsIn, instantIn, targetIn, false)
	{
	}

	public override AbstractEffect Clone()
	{
		return new SequenceEffect(this._GetClonedEffects(), base.instant, base.target);
	}
}
