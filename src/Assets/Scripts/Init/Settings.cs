/// <summary>
/// The game's settings, fixed in code: debug switches (all off) and game tuning values.
/// </summary>
public static class Settings
{
	public static readonly DebugSettings debug = new DebugSettings();
	public static readonly GameSettings game = new GameSettings();
}
