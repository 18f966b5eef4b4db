/// <summary>
/// The player's own game in single player (trials: gameType "SINGLE_PLAYER", endless survival:
/// "SINGLE_PLAYER_LEADERBOARD"): a local game whose wizard plays on its own, facing the enemy wizard's game.
/// The game mode adds the level's own state controllers through customStateControllers.
/// </summary>
public class SinglePlayerLocalGameController : LocalGameController
{
	public SinglePlayerLocalGameController(string id, string gameType) : base(id, gameType)
	{
	}
}
