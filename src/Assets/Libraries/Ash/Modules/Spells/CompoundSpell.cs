/*
 * Spell whose effects are the spell effects of other registered spells, looked up by name in
 * SpellManager on each _GetSpellEffects call and concatenated in name order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompoundSpell : AbstractSpell {
    private string[] _spellNames;

    public CompoundSpell(string nameIn, string iconResourceIn, AbstractEffect[] preCastEffectsIn, string[] spellNamesIn, AbstractEffect[] postCastEffectsIn, bool lightIn=true) : base(nameIn, iconResourceIn, preCastEffectsIn, postCastEffectsIn, lightIn) {
        _spellNames = spellNamesIn;
    }

    /// <summary>
    /// Names are resolved on every call, so the referenced spells only need to be registered before
    /// effects are requested; an unregistered non-empty name throws from GetSpell.
    /// </summary>
    protected override AbstractEffect[] _GetSpellEffects() {
        List<AbstractEffect> spellEffects = new List<AbstractEffect>();
        foreach (string spellName in _spellNames) {
            AbstractSpell spell = SpellManager.instance.GetSpell(spellName);
            spellEffects.AddRange(spell.spellEffects);
        }

        return spellEffects.ToArray();
    }
}
