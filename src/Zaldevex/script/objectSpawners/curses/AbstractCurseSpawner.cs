/*
 * Base for curse spawners that update each frame and pass spell names to castSpell listeners
 * through _OnCastSpell.
 */
using System;

// @formatter:off
public abstract class AbstractCurseSpawner : IInjectable, ICleanup, IUpdatable
{
    public event Action<string> castSpell;

    public bool active = true;

    public abstract void Cleanup();

    public abstract void Update();

    protected void _OnCastSpell(string spell)
    {
        castSpell?.Invoke(spell);
    }
}
