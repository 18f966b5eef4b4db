/*
 * Holds the weighted spell entries that RubberBandingSpellPicker expands into a draw pool.
 */
using UnityEngine;

public class SpellSet {
    public SpellStruct[] spellStructs;

    public SpellSet(SpellStruct[] spellStructsIn) {
        spellStructs = spellStructsIn;
    }
}
