using System;

/// <summary>
/// Makes a single player puzzle level: place brickCount bricks on the level's floor, all below the laser at
/// targetHeight, losing no more than lives bricks.
/// </summary>
public class SinglePlayerPuzzleGameModeFactory : AbstractGameModeFactory
{
  private const float _DROP_SPEED = 2f;

  public int brickCount;
  public float targetHeight;
  public int lives;

  public SinglePlayerPuzzleGameModeFactory(int brickCountIn, float targetHeightIn, int livesIn = 1) : base()
  {
    brickCount = brickCountIn;
    targetHeight = targetHeightIn;
    lives = livesIn;

    worldId = 2;
    dropSpeedControllerFactory = new DropSpeedControllerFactory(_DROP_SPEED);
    floorFactory = new FloorFactory("FLOOR_PUZZLE_BASIC", 15f);
    backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(DesertBackgroundSun), typeof(DesertBackground), typeof(DesertSinglePlayerLaserBackground), typeof(DesertForeground) });
    ambientAudio = new string[] { "AMBIENCE_BREEZE" };
  }

  protected override AbstractGameMode _CreateGameMode()
  {
    SinglePlayerPuzzleGameMode gameMode = new SinglePlayerPuzzleGameMode();
    gameMode.brickCount = brickCount;
    gameMode.targetHeight = targetHeight;
    gameMode.lives = lives;
    return gameMode;
  }
}
