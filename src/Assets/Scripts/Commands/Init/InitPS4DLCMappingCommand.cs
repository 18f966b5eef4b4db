/// <summary>
/// Registers DLCs for PS4 mapped to Crazy Bricks' DLC IDs
/// </summary>
public class InitPS4DLCMappingCommand : AbstractCommand {
	public InitPS4DLCMappingCommand() : base () {
	}

	override public void Execute() {
		// The platform DLC id and the game's DLC id are the same string here.
		Singleton<DLCManager>.instance.AddDLCMapping ( "TRICKYTOWERSPK01", "TRICKYTOWERSPK01" );

		_CommandDone ( SUCCESS, null );
	}
}
