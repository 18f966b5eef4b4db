/// <summary>
/// Makes spell pickers that choose their spell set by the first rule whose condition holds for the player, so that a
/// player who is behind (for example low on health) gets more helpful spells.
/// </summary>
public class RubberBandingSpellPickerFactory : ISpellPickerFactory
{
    private SpellSetRuleFactory[] _spellSetRuleFactories;

    public RubberBandingSpellPickerFactory(SpellSetRuleFactory[] spellSetRuleFactories)
    {
        _spellSetRuleFactories = spellSetRuleFactories;
    }

    public AbstractSpellPicker CreateSpellPicker(GameModel gameModel)
    {
        SpellSetRule[] spellSetRules = new SpellSetRule[_spellSetRuleFactories.Length];
        for (int i = 0; i < _spellSetRuleFactories.Length; i++)
        {
            spellSetRules[i] = _spellSetRuleFactories[i].CreateSpellSetRule(gameModel);
        }

        return new RubberBandingSpellPicker(gameModel, spellSetRules);
    }
}
