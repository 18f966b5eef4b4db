using System;

/// <summary>
/// Makes local/online multiplayer puzzle games: place as many bricks as possible below the laser at targetHeight;
/// with a time (seconds, above 0) the game ends when it runs out.
/// </summary>
public class PuzzleGameModeFactory : AbstractGameModeFactory
{
	public int lives;
	public float targetHeight;
	public float time;
	public string startSpell;

	public PuzzleGameModeFactory(int livesIn, float targetHeightIn, float timeIn = -1f) : base()
	{
		lives = livesIn;
		targetHeight = targetHeightIn;
		time = timeIn;

		worldId = 2;
		brickPickerFactory = new SharedRandomNamedBrickPickerFactory();
		floorFactory = new FloorFactory("FLOOR_PUZZLE", 12f);
		backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(DesertBackgroundSun), typeof(DesertBackground), typeof(DesertMultiplayerLaserBackground), typeof(WinnerHighlightBackground), typeof(LoserHighlightBackground), typeof(DesertForeground) });
		ambientAudio = new string[] { "AMBIENCE_BREEZE" };
	}

	protected override AbstractGameMode _CreateGameMode()
	{
		PuzzleGameMode gameMode = new PuzzleGameMode();
		gameMode.lives = lives;
		gameMode.targetHeight = targetHeight;
		gameMode.time = time;
		gameMode.startSpell = startSpell;
		return gameMode;
	}
}
