using System;

/// <summary>
/// Makes the endless survival game of the leaderboard: build as high as possible until all lives are lost; the
/// number of bricks placed is the score.
/// </summary>
public class SinglePlayerLeaderboardSurvivalGameModeFactory : AbstractGameModeFactory
{
	public int lives;

	public SinglePlayerLeaderboardSurvivalGameModeFactory(int livesIn) : base()
	{
		lives = livesIn;

		worldId = 1;
		floorFactory = new FloorFactory("FLOOR_LWS", 12.5f);
		backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(SurvivalBackground), typeof(SurvivalForeground), typeof(MistForeground) });
	}

	protected override AbstractGameMode _CreateGameMode()
	{
		SinglePlayerLeaderboardSurvivalGameMode gameMode = new SinglePlayerLeaderboardSurvivalGameMode();
		gameMode.lives = lives;
		return gameMode;
	}

	protected override SpellContainerSpawnerFactory _CreateDefaultSpellContainerSpawnerFactory()
	{
		return new SpellContainerSpawnerFactory(9f, -1, 0.25f);
	}
}
