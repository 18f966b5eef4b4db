/// <summary>
/// Leaderboard mode entry with a fixed survival background and mist foreground for its menu, and no
/// type or explanation id.
/// </summary>
public class SinglePlayerLeaderboardGameModeModel : GameModeModel
{
	public bool explanationShown;
	
	public SinglePlayerLeaderboardGameModeModel(string idIn, string nameIn, AbstractGameModeFactory gameModeFactoryIn) : base(idIn, nameIn, gameModeFactoryIn, new BackgroundsFactory(typeof(SurvivalBackground), typeof(MistForeground)))
	{
	}
}
