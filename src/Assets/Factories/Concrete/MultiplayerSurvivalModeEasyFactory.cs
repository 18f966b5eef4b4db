public class MultiplayerSurvivalModeEasyFactory : AbstractMultiplayerSurvivalModeFactory
{
    public MultiplayerSurvivalModeEasyFactory()
    {
    }

    public override SurvivalGameModeFactory Create()
    {
        return new SurvivalGameModeFactory(Settings.game.maxHealth, 33)
        {
            dropSpeedControllerFactory = new DropSpeedControllerFactory(2),
            brickPickerFactory = new SharedRandomNamedBrickPickerFactory(null, -1, 33),
            // Light magic only.
            spellPickerFactory = new InstantSpellPickerFactory(new[] { "EXTRA_LIFE", "IVY", "MINIBASE", "PETRIFY" }),
        };
    }
}
