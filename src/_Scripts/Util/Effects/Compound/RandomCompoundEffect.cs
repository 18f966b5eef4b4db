/*
 * Runs one child picked at random: start replaces the child list with that single effect, then
 * starts as a compound.
 */
using System;
using UnityEngine;

public class RandomCompoundEffect : CompoundAndEffect
{
	public RandomCompoundEffect(AbstractEffect[] effectsIn, bool instantIn = false, string targetIn = null) : base(effectsIn, instantIn, targetIn, false)
	{
	}

	public override AbstractEffect Clone()
	{
		return new RandomCompoundEffect(this._GetClonedEffects(), base.instant, base.target);
	}

	protected override void _Start()
	{
		// Integer Random.Range excludes the upper bound, so three children give index 0, 1 or 2.
		AbstractEffect @object = base.effects[UnityEngine.Random.Range(0, base.effects.Length)];
		base.effects = new AbstractEffect[]
		{
			@object
		};
		base._Start();
	}
}
