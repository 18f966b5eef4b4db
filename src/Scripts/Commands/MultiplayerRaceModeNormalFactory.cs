public class MultiplayerRaceModeNormalFactory : AbstractMultiplayerRaceModeFactory
{
    public MultiplayerRaceModeNormalFactory() : base()
    {
    }

    // Light and dark magic
    public override RaceGameModeFactory Create()
    {
        SpellSet darkSpells = _CreateSpellSet(new string[] { "LARGE", "MYSTERY", "SLOW", "NO_ROTATE" });

        RaceGameModeFactory factory = new RaceGameModeFactory(55f, 180f, 0.1f);
        factory.dropSpeedControllerFactory = new DropSpeedControllerFactory(3);
        factory.spellPickerFactory = new RubberBandingSpellPickerFactory(new[]
        {
            new SpellSetRuleFactory(null, _CreateSpellSet(_LIGHT_SPELLS), _CreateDarkSpellMapping(_LIGHT_SPELLS, darkSpells))
        });
        factory.spellContainerSpawnerFactory = new SpellContainerSpawnerFactory(12f, -1, 0.25f);
        return factory;
    }
}
