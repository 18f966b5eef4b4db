/// <summary>
/// Gives the DLCManager singleton a Steam implementation and registers one character pack that
/// lists four character IDs, then calls Init.
/// </summary>
public class InitDLCCommand : AbstractCommand {
	public InitDLCCommand() : base(null, null) { }
    public override void Execute()
    {
		DLCManager dlcManager = Singleton<DLCManager>.instance;
		dlcManager.SetImplementation(new SteamDLCManager());
		dlcManager.RegisterDLCPack("TRICKYTOWERSPK01", new CharacterDLCPack("TRICKYTOWERSPK01", new int[] {(int)CharacterManager.CHARACTER_TYPES.Aurion, (int)CharacterManager.CHARACTER_TYPES.Horst, (int)CharacterManager.CHARACTER_TYPES.Ondrej, (int)CharacterManager.CHARACTER_TYPES.Owis}));
		// Init runs after both the implementation and the pack are set.
		dlcManager.Init();
		_CommandDone(SUCCESS, null);
    }
}
