/// <summary>
/// Input action keys, each valued as its own name, grouped by the existing comments into axes,
/// buttons, menu navigation and lobby actions.
/// </summary>
public class ActionName
{
    // axis
    public const string HORIZONTAL = "HORIZONTAL";
    public const string VERTICAL = "VERTICAL";

    // buttons
    public const string MOVE_LEFT = "MOVE_LEFT";
    public const string MOVE_RIGHT = "MOVE_RIGHT";
    public const string NUDGE_LEFT = "NUDGE_LEFT";
    public const string NUDGE_RIGHT = "NUDGE_RIGHT";
    public const string ROTATE_LEFT = "ROTATE_LEFT";
    public const string ROTATE_RIGHT = "ROTATE_RIGHT";
    public const string DROP_DOWN = "DROP_DOWN";
    public const string ACTIVATE_SPELL = "ACTIVATE_SPELL";
    /// <summary>
    /// Light and dark spells use separate activation keys.
    /// </summary>
    public const string ACTIVATE_SPELL_DARK = "ACTIVATE_SPELL_DARK";
    public const string BACK = "BACK";
    public const string CONTINUE = "CONTINUE";
    public const string RETRY = "RETRY";
    public const string START_GAME = "START_GAME";
    public const string START_AUTO_BUILD = "START_AUTO_BUILD";
    public const string ANY_BUTTON = "ANY_BUTTON";

    // menu
    public const string UP = "UP";
    public const string DOWN = "DOWN";
    /// <summary>
    /// Menu LEFT and RIGHT are different strings from the MOVE_ and NUDGE_ keys.
    /// </summary>
    public const string LEFT = "LEFT";
    public const string RIGHT = "RIGHT";
    public const string PAUSE = "PAUSE";
    public const string PLAYER_OVERVIEW = "PLAYER_OVERVIEW";
    public const string OPEN_STORE = "OPEN_STORE";
    public const string NEXT = "NEXT";
    public const string PREVIOUS = "PREVIOUS";

    // multiplayer lobby
    public const string INVITE = "INVITE";
}
