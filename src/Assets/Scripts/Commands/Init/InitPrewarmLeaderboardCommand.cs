/*
 * Walks every leaderboard registered with the LeaderBoardManager, initialising each and requesting
 * the current user's own score, so leaderboards must already be registered.
 */
using System.Collections.Generic;

public class InitPrewarmLeaderboardCommand : AbstractCommand {
	public InitPrewarmLeaderboardCommand () : base () {
	}

	override public void Execute () {
		List<LeaderBoard> leaderboards = Singleton<LeaderBoardManager>.instance.GetLeaderboards ();
		IUser user = UserManager.instance.currentUser;

		foreach ( LeaderBoard lb in leaderboards ) {
			lb.Init ();
			lb.GetOwnScore ( user );
		}

		OnScreenLog.Add ( "prewarm leaderboard initialised" );
		_CommandDone ( SUCCESS, null );
	}
}
