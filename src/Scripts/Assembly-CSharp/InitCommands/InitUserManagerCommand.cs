/// <summary>
/// Installs the PC user manager implementation and starts it. The command completes only when the
/// manager raises its initialize event.
/// </summary>
public class InitUserManagerCommand : AbstractCommand
{
	public InitUserManagerCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		MonoBehaviourSingleton<UserManager>.instance.SetImplementation(new PCUserManager());
		// Subscribed before Init so that a raise during Init itself is not missed.
		MonoBehaviourSingleton<UserManager>.instance.initialize += _HandleInitialized;
		MonoBehaviourSingleton<UserManager>.instance.Init();
	}

	private void _HandleInitialized()
	{
		// Unsubscribing first keeps a later raise from completing the command twice.
		MonoBehaviourSingleton<UserManager>.instance.initialize -= _HandleInitialized;
		OnScreenLog.Add("User manager initialised");
		_CommandDone(SUCCESS);
	}
}
