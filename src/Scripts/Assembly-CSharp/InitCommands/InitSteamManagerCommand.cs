/// <summary>
/// Initialises the Steam manager instance, then immediately signals success.
/// </summary>
public class InitSteamManagerCommand : AbstractCommand
{
	public InitSteamManagerCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		SteamManager.Instance.Init();

		_CommandDone(SUCCESS);
	}
}
