/// <summary>
/// Registers the demo's state controllers with StateManager under string keys. Every key string
/// passed to a controller constructor matches a key registered here: MAIN_MENU, START,
/// PLAYER_SELECT or LOCAL_SINGLE_PLAYER_SELECT. GAME and RELOAD_LEVEL take no key.
/// </summary>
public class InitDemoStatesCommand : AbstractCommand {
	public InitDemoStatesCommand() : base(null, null) { }
    public override void Execute()
    {
		StateManager stateManager = Singleton<StateManager>.instance;
        // START's controller names MAIN_MENU and MAIN_MENU's names START, so the two refer to each
        // other.
        stateManager.AddStateController("START", new StartStateController("MAIN_MENU", null));
        stateManager.AddStateController("MAIN_MENU", new MainMenuController("START"));
		stateManager.AddStateController("GAME_MODE_SELECT", new GameModeSelectStateController("PLAYER_SELECT"));
        stateManager.AddStateController("PLAYER_SELECT", new PlayerSelectStateController("MAIN_MENU"));
		stateManager.AddStateController("GAME", new GameStateController());
		stateManager.AddStateController("SETTINGS", new SettingsStateController("MAIN_MENU", null));
		stateManager.AddStateController("SINGLE_PLAYER_LEVEL_SELECT", new SinglePlayerGameSelectStateController("LOCAL_SINGLE_PLAYER_SELECT"));
		stateManager.AddStateController("RELOAD_LEVEL", new ReloadLevelStateController());
		stateManager.AddStateController("LOCAL_SINGLE_PLAYER_SELECT", new SinglePlayerSelectStateController("MAIN_MENU"));
		_CommandDone(SUCCESS, null);
    }
}
