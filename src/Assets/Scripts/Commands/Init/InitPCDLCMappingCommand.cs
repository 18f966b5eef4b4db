/// <summary>
/// Registers DLCs for PC mapped to Crazy Bricks' DLC IDs
/// </summary>
public class InitPCDLCMappingCommand : AbstractCommand {
	public InitPCDLCMappingCommand() : base () {
	}

	override public void Execute() {
		// The platform DLC id and the game's DLC id are the same string here.
		Singleton<DLCManager>.instance.AddDLCMapping ( "TRICKYTOWERSPK01", "TRICKYTOWERSPK01" );

		_CommandDone ( SUCCESS, null );
	}
}
