/// <summary>
/// Asks the DLC manager to check DLC, then reports success at once without waiting.
/// </summary>
public class CheckDLCCommand : AbstractCommand
{
	public CheckDLCCommand() : base( null, null )
	{}

	public override void Execute()
	{
		Singleton<DLCManager>.instance.CheckDLC();

		_CommandDone( SUCCESS, null ); 
	}
}
