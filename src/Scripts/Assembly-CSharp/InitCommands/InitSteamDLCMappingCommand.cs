/// <summary>
/// Registers one DLC name-to-number mapping with the DLC manager, then signals success.
/// </summary>
internal class InitSteamDLCMappingCommand : AbstractCommand
{
	public InitSteamDLCMappingCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		Singleton<DLCManager>.instance.AddDLCMapping("TRICKYTOWERSPK01", 481360);
		_CommandDone(SUCCESS);
	}
}
