/// <summary>
/// Initialises the shared save data manager, then signals success.
/// </summary>
public class InitSaveDataManagerCommand : AbstractCommand
{
	public InitSaveDataManagerCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		Singleton<SaveDataManager>.instance.Init();

		_CommandDone(SUCCESS);
	}
}
