/*
 * Base spell holding a name, an icon resource, a light flag and fixed pre-cast and post-cast
 * effect arrays. effects joins pre-cast effects, the subclass's spell effects and post-cast
 * effects, in that order.
 */
using System.Collections.Generic;

public abstract partial class AbstractSpell
{
    public string name;
    public string iconResource;
    /// <summary>
    /// A new array is built on every read of effects or spellEffects.
    /// </summary>
    public AbstractEffect[] effects { get { return _GetEffects(); } }
    public AbstractEffect[] spellEffects { get { return _GetSpellEffects(); } }
    public AbstractEffect[] preCastEffects { get; private set; }
    public AbstractEffect[] postCastEffects { get; private set; }
    /// <summary>
    /// Defaults to true through the constructor.
    /// </summary>
    public bool light;

    public AbstractSpell(string nameIn, string iconResourceIn, AbstractEffect[] preCastEffectsIn, AbstractEffect[] postCastEffectsIn, bool lightIn = true)
    {
        name = nameIn;
        iconResource = iconResourceIn;
        preCastEffects = preCastEffectsIn;
        postCastEffects = postCastEffectsIn;
        light = lightIn;
    }

    protected abstract AbstractEffect[] _GetSpellEffects();

    protected virtual AbstractEffect[] _GetEffects()
    {
        List<AbstractEffect> combindedEffects = new List<AbstractEffect>();

        // AddRange throws on a null array, so all three sources must be non-null, though they may
        // be empty.
        combindedEffects.AddRange(preCastEffects);
        combindedEffects.AddRange(spellEffects);
        combindedEffects.AddRange(postCastEffects);

        return combindedEffects.ToArray();
    }
}
