/// <summary>
/// Names of input actions (the controller id is appended for a single player's action).
/// </summary>
public class InputActions
{
    public const string PLAYER_OVERVIEW = "PLAYER_OVERVIEW";
}
