using System.Collections.Generic;

public class MultiplayerSurvivalModeNormalFactory : AbstractMultiplayerSurvivalModeFactory
{
    public MultiplayerSurvivalModeNormalFactory()
    {
    }

    public override SurvivalGameModeFactory Create()
    {
        // Every light spell comes with a dark spell to cast on the others.
        SpellSet darkSpells = new SpellSet(new[]
            {
                new SpellStruct("LARGE", 1),
                new SpellStruct("MYSTERY", 1),
                new SpellStruct("FAST", 1),
                new SpellStruct("NO_ROTATE", 1),
                new SpellStruct("ICE", 1),
                new SpellStruct("GHOST", 1),
            });

        return new SurvivalGameModeFactory(Settings.game.maxHealth, 50)
        {
            dropSpeedControllerFactory = new DropSpeedControllerFactory(3),
            brickPickerFactory = new SharedRandomNamedBrickPickerFactory(null, -1, 50),
            // Health based spellpicker.
            spellPickerFactory = new RubberBandingSpellPickerFactory(new[]
            {
                new SpellSetRuleFactory(
                    new CompareConditionIntFactory("HEALTH", 3, ComparisonType.LESS_THAN, ValueDirection.FREE),
                        new SpellSet(new[]
                            {
                                new SpellStruct("EXTRA_LIFE", 3),
                                new SpellStruct("IVY", 1),
                                new SpellStruct("MINIBASE", 1),
                                new SpellStruct("PETRIFY", 1),
                            })
                        , _CreateDarkSpellMapping(new[] { "EXTRA_LIFE", "IVY", "MINIBASE", "PETRIFY" }, darkSpells)),
                new SpellSetRuleFactory(
                        null,
                        new SpellSet(new[]
                            {
                                new SpellStruct("IVY", 1),
                                new SpellStruct("MINIBASE", 1),
                                new SpellStruct("PETRIFY", 1),
                            })
                        , _CreateDarkSpellMapping(new[] { "IVY", "MINIBASE", "PETRIFY" }, darkSpells))
            }),
        };
    }

    private static Dictionary<string, SpellSet> _CreateDarkSpellMapping(string[] lightSpells, SpellSet darkSpells)
    {
        Dictionary<string, SpellSet> mapping = new Dictionary<string, SpellSet>();
        foreach (string lightSpell in lightSpells)
        {
            mapping[lightSpell] = darkSpells;
        }
        return mapping;
    }
}
