using System;

public class MultiplayerRaceModeProFactory : AbstractMultiplayerRaceModeFactory
{
    public MultiplayerRaceModeProFactory() : base()
    {
    }

    // High finish line, faster bricks, nastier dark magic, the pro world's scenery and music
    public override RaceGameModeFactory Create()
    {
        SpellSet darkSpells = _CreateSpellSet(new string[] { "LARGE", "MYSTERY", "SLOW", "NO_ROTATE", "AUTO_ROTATE", "ICE" });

        RaceGameModeFactory factory = new RaceGameModeFactory(83f, 240f, 0.15f);
        factory.dropSpeedControllerFactory = new DropSpeedControllerFactory(4);
        factory.spellPickerFactory = new RubberBandingSpellPickerFactory(new[]
        {
            new SpellSetRuleFactory(null, _CreateSpellSet(_LIGHT_SPELLS), _CreateDarkSpellMapping(_LIGHT_SPELLS, darkSpells))
        });
        factory.spellContainerSpawnerFactory = new SpellContainerSpawnerFactory(15f, -1, 0.25f);
        factory.backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(RaceProBackground), typeof(FinishLineBackground), typeof(WinnerHighlightBackground), typeof(LoserHighlightBackground), typeof(RaceProForeground) });
        factory.ambientAudio = new string[] { "AMBIENCE_STORM" };
        factory.musicAudio = new MusicStruct[] { new MusicStruct("MUSIC_RACE_PRO", 1f) };
        return factory;
    }
}
