using System;

/// <summary>
/// Makes a single player survival level: place totalBricks bricks without losing all lives while the enemy
/// wizard curses them.
/// </summary>
public class SinglePlayerSurvivalGameModeFactory : AbstractGameModeFactory
{
  public int totalBricks;
  public int lives;

  public SinglePlayerSurvivalGameModeFactory(int totalBricksIn, int livesIn) : base()
  {
    totalBricks = totalBricksIn;
    lives = livesIn;

    worldId = 1;
    brickPickerFactory = new RandomNamedBrickPickerFactory(null, -1, totalBricks);
    floorFactory = new FloorFactory("FLOOR_LWS", 12.5f);
    backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(SurvivalBackground), typeof(SurvivalForeground), typeof(MistForeground) });
  }

  protected override AbstractGameMode _CreateGameMode()
  {
    SinglePlayerSurvivalGameMode gameMode = new SinglePlayerSurvivalGameMode();
    gameMode.totalBricks = totalBricks;
    gameMode.lives = lives;
    return gameMode;
  }

  protected override SpellContainerSpawnerFactory _CreateDefaultSpellContainerSpawnerFactory()
  {
    return new SpellContainerSpawnerFactory(9f, -1, 0.25f);
  }
}
