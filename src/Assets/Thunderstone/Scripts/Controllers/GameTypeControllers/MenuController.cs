/// <summary>
/// Names of the menu states (as registered with the StateManager).
/// </summary>
public class MenuController
{
    public const string MAIN_MENU = "MAIN_MENU";
    public const string GAME_MODE_SELECT = "GAME_MODE_SELECT";
    public const string ONLINE_LOBBY = "ONLINE_LOBBY";
}
