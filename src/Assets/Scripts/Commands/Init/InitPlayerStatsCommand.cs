/// <summary>
/// Data for local player stats
/// Registers the player stats record with the save data manager
/// </summary>
public class InitPlayerStatsCommand : AbstractCommand {
	public InitPlayerStatsCommand () : base () {
	}

	override public void Execute () {
		PlayerStats playerStats = new PlayerStats ();

		// Registered under "PS", the key InitPlayerGUIDCommand reads. This command has to run
		// first.
		Singleton<SaveDataManager>.instance.RegisterSaveObject ( "PS", playerStats );

		_CommandDone ( SUCCESS, null );
	}
}
