/*
 * Spell whose spell effects are the fixed array given at construction, with name, icon, pre- and
 * post-cast effects and light flag handled by AbstractSpell.
 */
using UnityEngine;

public class Spell : AbstractSpell {
    private AbstractEffect[] _spellEffects;

    public Spell(string nameIn, string iconResourceIn, AbstractEffect[] preCastEffectsIn, AbstractEffect[] spellEffects, AbstractEffect[] postCastEffectsIn, bool lightIn = true) : base(nameIn, iconResourceIn, preCastEffectsIn, postCastEffectsIn, lightIn) {
        _spellEffects = spellEffects;
    }

    protected override AbstractEffect[] _GetSpellEffects() {
        return _spellEffects;
    }
}
