/// <summary>
/// Registers the multiplayer spell set, then the single-player set, and reports success.
/// </summary>
public class InitSpellsCommand : AbstractCommand
{
	public InitSpellsCommand() : base(null, null)
	{}

	public override void Execute()
	{
		new InitMultiPlayerSpellsCommand().Execute();
		new InitSinglePlayerSpellsCommand().Execute();
		
		_CommandDone(AbstractCommand.SUCCESS);
	}
}
