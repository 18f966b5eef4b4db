using System;

/// <summary>
/// Makes local/online multiplayer race games: first to hold a tower above the finish line wins. After
/// targetHeightDecreaseDelay seconds the finish line sinks by targetHeightDecreaseSpeed units a second.
/// </summary>
public class RaceGameModeFactory : AbstractGameModeFactory
{
	public float targetHeight;
	public float targetHeightDecreaseDelay;
	public float targetHeightDecreaseSpeed;

	public RaceGameModeFactory(float targetHeightIn, float targetHeightDecreaseDelayIn = 0f, float targetHeightDecreaseSpeedIn = 0f) : base()
	{
		targetHeight = targetHeightIn;
		targetHeightDecreaseDelay = targetHeightDecreaseDelayIn;
		targetHeightDecreaseSpeed = targetHeightDecreaseSpeedIn;

		worldId = 0;
		brickPickerFactory = new SharedRandomNamedBrickPickerFactory();
		brickDroppedCheckerFactory = new BrickDroppedCheckerFactory();
		floorFactory = new FloorFactory("FLOOR_RACE", 12.5f);
		backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(RaceBackground), typeof(FinishLineBackground), typeof(WinnerHighlightBackground), typeof(LoserHighlightBackground), typeof(RaceForeground) });
		ambientAudio = new string[] { "AMBIENCE_WATER" };
		musicAudio = new MusicStruct[] { new MusicStruct("MUSIC_RACE", 1f) };
	}

	protected override AbstractGameMode _CreateGameMode()
	{
		RaceGameMode gameMode = new RaceGameMode();
		gameMode.targetHeight = targetHeight;
		gameMode.targetHeightDecreaseDelay = targetHeightDecreaseDelay;
		gameMode.targetHeightDecreaseSpeed = targetHeightDecreaseSpeed;
		return gameMode;
	}
}
