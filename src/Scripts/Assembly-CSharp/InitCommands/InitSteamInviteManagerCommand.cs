/// <summary>
/// Initialises the Steam invite manager singleton, then immediately signals successful completion.
/// </summary>
public class InitSteamInviteManagerCommand : AbstractCommand
{
	public InitSteamInviteManagerCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		MonoBehaviourSingleton<SteamInviteManager>.instance.Init();

		_CommandDone(SUCCESS);
	}
}
