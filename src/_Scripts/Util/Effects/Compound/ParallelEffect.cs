/// <summary>
/// A compound effect whose children are each set to instant through _PreAddEffect; Clone copies
/// children, instant and target.
/// </summary>
public class ParallelEffect : CompoundAndEffect
{
	public ParallelEffect(AbstractEffect[] effectsIn, bool instantIn = false, string targetIn = null) : base(effectsIn, instantIn, targetIn, false)
	{
	}

	public override AbstractEffect Clone()
	{
		return new ParallelEffect(this._GetClonedEffects(), base.instant, base.target);
	}

	protected override void _PreAddEffect(AbstractEffect effect)
	{
		effect.instant = true;
	}
}
