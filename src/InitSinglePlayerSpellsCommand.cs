/*
 * Single-player spell setup: faster casting and beam, no optional delays, a name suffix, and
 * MoveBrickUpEffect removed from each spell's main effects.
 */
using System.Collections.Generic;

public class InitSinglePlayerSpellsCommand : AbstractInitSpellsCommand
{
	public InitSinglePlayerSpellsCommand() : base()
	{
		// Runs after the base constructor, so these values only shape effects that Execute builds
		// later.
		_fastCasting = true;
		_beamSpeed = 2;
		_useDelays = false;
	}
	
	protected override string _CreateSpellName(string baseSpellName)
	{
		return baseSpellName + "_SINGLE_PLAYER";
	}

	protected override AbstractEffect[] _CreateEffects(AbstractEffect[] baseEffects)
	{
		var currentEffects = new List<AbstractEffect>();
		foreach(AbstractEffect effect in baseEffects)
		{
			if(!(effect is MoveBrickUpEffect))
			{
				currentEffects.Add(effect);
			}
		}
		
		return currentEffects.ToArray();
	}
}
