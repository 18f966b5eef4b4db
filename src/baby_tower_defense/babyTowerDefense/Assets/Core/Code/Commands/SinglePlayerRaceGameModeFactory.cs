using System;

/// <summary>
/// Makes a single player race level: reach targetHeight within time seconds. The enemy's ready-built tower comes
/// from sceneryFactory (registered under the enemy's id "NONE").
/// </summary>
public class SinglePlayerRaceGameModeFactory : AbstractGameModeFactory
{
  public float targetHeight;
  public float time;
  public SceneryFactory sceneryFactory;

  public SinglePlayerRaceGameModeFactory(float targetHeightIn, float timeIn) : base()
  {
    targetHeight = targetHeightIn;
    time = timeIn;

    worldId = 0;
    sceneryFactory = new SceneryFactory();
    floorFactory = new FloorFactory("FLOOR_RACE", 12.5f);
    backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(RaceBackground), typeof(FinishLineSingleBackground), typeof(RaceForeground) });
    ambientAudio = new string[] { "AMBIENCE_WATER" };
    musicAudio = new MusicStruct[] { new MusicStruct("MUSIC_RACE", 1f) };
  }

  protected override AbstractGameMode _CreateGameMode()
  {
    SinglePlayerRaceGameMode gameMode = new SinglePlayerRaceGameMode();
    gameMode.targetHeight = targetHeight;
    gameMode.time = time;
    gameMode.SetSceneryFactory(sceneryFactory);
    return gameMode;
  }
}
