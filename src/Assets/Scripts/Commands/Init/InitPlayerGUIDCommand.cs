/// <summary>
/// Inits a player GUID for leaderboard entries
/// </summary>
public class InitPlayerGUIDCommand : AbstractCommand {
	public InitPlayerGUIDCommand () : base () {
	}

	public override void Execute () {
		// Reads the "PS" save model, so InitPlayerStatsCommand must run before this.
		PlayerStats playerStats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats> ( "PS" );

		// A GUID is generated only when none is stored, so an existing one is kept.
		if ( string.IsNullOrEmpty ( playerStats.guid.value ) ) {
			playerStats.guid.value = System.Guid.NewGuid().ToString();
		}

		_CommandDone ( SUCCESS, null );
	}
}
