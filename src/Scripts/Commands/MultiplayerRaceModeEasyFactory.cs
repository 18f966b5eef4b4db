public class MultiplayerRaceModeEasyFactory : AbstractMultiplayerRaceModeFactory
{
    public MultiplayerRaceModeEasyFactory() : base()
    {
    }

    // Low finish line, light magic only
    public override RaceGameModeFactory Create()
    {
        RaceGameModeFactory factory = new RaceGameModeFactory(30f, 120f, 0.1f);
        factory.dropSpeedControllerFactory = new DropSpeedControllerFactory(2);
        factory.spellPickerFactory = new InstantSpellPickerFactory(_LIGHT_SPELLS);
        factory.spellContainerSpawnerFactory = new SpellContainerSpawnerFactory(10f, -1, 0.25f);
        return factory;
    }
}
