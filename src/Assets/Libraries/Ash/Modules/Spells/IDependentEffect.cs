using System.Collections.Generic;

/// <summary>
/// An effect that waits for other effects (its dependees) before it ends or goes on. The spell caster copies these
/// links when it clones a spell's effects for each target.
/// </summary>
public interface IDependentEffect
{
    List<AbstractEffect> dependeeEffects { get; }

    void AddDependeeEffect(AbstractEffect effect);
}
