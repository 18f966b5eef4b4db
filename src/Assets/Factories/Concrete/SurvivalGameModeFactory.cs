using System;

/// <summary>
/// Makes local/online multiplayer survival games: every player has lives and totalBricks bricks to place;
/// the first to place them all (or the last wizard standing) wins.
/// </summary>
public class SurvivalGameModeFactory : AbstractGameModeFactory
{
    public int lives;
    public int totalBricks;

    public SurvivalGameModeFactory(int livesIn, int totalBricksIn) : base()
    {
        lives = livesIn;
        totalBricks = totalBricksIn;

        worldId = 1;
        brickPickerFactory = new SharedRandomNamedBrickPickerFactory(null, -1, totalBricks);
        brickDroppedCheckerFactory = new BrickDroppedCheckerFactory();
        floorFactory = new FloorFactory("FLOOR_LWS", 12.5f);
        ambientAudio = new string[] { "AMBIENCE_GHOSTS" };
        backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(SurvivalBackground), typeof(SurvivalForeground), typeof(WinnerHighlightBackground), typeof(LoserHighlightBackground), typeof(MistForeground) });
    }

    protected override AbstractGameMode _CreateGameMode()
    {
        SurvivalGameMode gameMode = new SurvivalGameMode();
        gameMode.lives = lives;
        gameMode.totalBricks = totalBricks;
        return gameMode;
    }

    // Spell lines closer together than in a race: survival towers stay lower
    protected override SpellContainerSpawnerFactory _CreateDefaultSpellContainerSpawnerFactory()
    {
        return new SpellContainerSpawnerFactory(9f, -1, 0.25f);
    }
}
