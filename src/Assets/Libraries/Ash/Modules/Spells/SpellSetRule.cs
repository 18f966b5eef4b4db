/*
 * Pairs an optional condition with the spell set to use when it holds, plus an optional map from a
 * light spell name to the set its dark spell is drawn from.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellSetRule {
    public AbstractCondition condition;
    public SpellSet spellSet;
    public Dictionary<string, SpellSet> darkSpellMapping;

    public SpellSetRule(AbstractCondition conditionIn, SpellSet spellSetIn, Dictionary<string, SpellSet> darkSpellMappingIn=null) {
        condition = conditionIn;
        spellSet = spellSetIn;
        darkSpellMapping = darkSpellMappingIn;
    }
}
