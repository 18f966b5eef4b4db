using System.Collections.Generic;

/// <summary>
/// Makes, for one game controller, a rule of a rubber banding spell picker: while the condition holds (or always,
/// without a condition) the light spells are drawn from the spell set, and the dark spell from the set mapped to it.
/// </summary>
public class SpellSetRuleFactory
{
    private CompareConditionIntFactory _conditionFactory;
    private SpellSet _spellSet;
    private Dictionary<string, SpellSet> _darkSpellMapping;

    public SpellSetRuleFactory(CompareConditionIntFactory conditionFactory, SpellSet spellSet, Dictionary<string, SpellSet> darkSpellMapping = null)
    {
        _conditionFactory = conditionFactory;
        _spellSet = spellSet;
        _darkSpellMapping = darkSpellMapping;
    }

    public SpellSetRule CreateSpellSetRule(GameModel gameModel)
    {
        AbstractCondition condition = _conditionFactory != null ? _conditionFactory.CreateCondition(gameModel) : null;

        return new SpellSetRule(condition, _spellSet, _darkSpellMapping);
    }
}
