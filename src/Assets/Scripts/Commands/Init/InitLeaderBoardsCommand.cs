/// <summary>
/// Registers two Steam leaderboards with the LeaderBoardManager singleton, the second seeded with
/// the start score constant and two extra flags, then logs and reports success.
/// </summary>
public class InitLeaderBoardsCommand : AbstractCommand {
	const int _LEADERBOARD_WRITE_LINE_COUNT = 1;
	const int _LINES_PER_LEADERBOARD = 20;
	const int _START_ELO_SCORE = 1000000;

	public InitLeaderBoardsCommand () : base () {
	}

	override public void Execute () {
		LeaderBoardManager leaderBoardManager = Singleton<LeaderBoardManager>.instance;

		leaderBoardManager.RegisterLeaderboard ( new SteamLeaderboard ( 0, 0 ) );
		leaderBoardManager.RegisterLeaderboard ( new SteamLeaderboard ( 1, _START_ELO_SCORE, true, true ) );

		OnScreenLog.Add ( "Leaderboards initialised" );
		_CommandDone ( SUCCESS, null );
	}
}
