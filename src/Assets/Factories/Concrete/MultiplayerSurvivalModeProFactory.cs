/// <summary>
/// Builds one multiplayer survival setup. Each Create call returns a new SurvivalGameModeFactory
/// with a drop speed factory, a shared random named brick picker, a two-rule spell picker and the
/// world curse spawner from SharedAgonyHelper.
/// </summary>
public class MultiplayerSurvivalModeProFactory : AbstractMultiplayerSurvivalModeFactory
{
    public MultiplayerSurvivalModeProFactory()
    {
    }

    /// <summary>
    /// The spell picker gets two rules in array order. The first has a HEALTH less-than-3 condition
    /// and a set that adds EXTRA_LIFE (3) to IVY, MINIBASE and PETRIFY (1 each). The second has a
    /// null condition and only those three spells.
    /// </summary>
    public override SurvivalGameModeFactory Create()
    {
        // 66 appears both here and as the brick picker's last argument; they are separate
        // literals.
        return new SurvivalGameModeFactory(Settings.game.maxHealth, 66)
        {
            dropSpeedControllerFactory = new DropSpeedControllerFactory(4),
            brickPickerFactory = new SharedRandomNamedBrickPickerFactory(null, -1, 66),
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
                        , null),
                new SpellSetRuleFactory(
                        null,
                        new SpellSet(new[]
                            {
                                new SpellStruct("IVY", 1),
                                new SpellStruct("MINIBASE", 1),
                                new SpellStruct("PETRIFY", 1),
                            })
                        , null)
            }),
            worldCurseSpawnerFactory = SharedAgonyHelper.CreateSharedAgony(),
        };
    }
}
