/// <summary>
/// Debug switches, all off in this build.
/// </summary>
public class DebugSettings
{
	// next spell of instantSpell to cast
	public static int _INSTANT_SPELL_INDEX = 0;

	public bool enabled = false;
	public bool fpsCounter = false;
	public bool audioDisabled = false;
	public bool debugControllers = false;

	public string forcedLocale = null;

	public bool enableAutoBuild = false;
	public int autoBuildInstances = 1;
	public int autoBuildBricksSet = 0;

	// spells to use instead of a mode's own (null: the mode's), spells cast at once on every cast (null: normal casting)
	public string[] spellSelection = null;
	public string[] instantSpell = null;

	public bool allTrialsUnlocked = false;
	public bool showHudAtEnd = false;

	public bool noMinPlayers = false;
	public bool skipEloSearch = false;
	public bool showEloScore = false;
	public bool disableLobbyTimeout = false;

	// DLC is only ever unlocked by owning it: this switch cannot be turned on
	public bool unlockDLC
	{
		get { return false; }
	}
}
