/// <summary>
/// Does no work and signals success as soon as it runs.
/// </summary>
public class InitTrailerCommand : AbstractCommand
{
	public InitTrailerCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		_CommandDone(SUCCESS);
	}
}
