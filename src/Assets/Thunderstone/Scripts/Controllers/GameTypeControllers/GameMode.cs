/// <summary>
/// Names of the game (mode and controller) states that travel in the online game's state messages.
/// </summary>
public class GameMode
{
    public const string INTRO_MESSAGE = "INTRO";
    public const string COUNTDOWN_MESSAGE = "COUNTDOWN";
    public const string BASK_MESSAGE = "BASK";
    public const string ROOF_MESSAGE = "ROOF";
    public const string FINISH_REQUESTED_MESSAGE = "FINISH_REQUESTED";
    public const string FINISH_MESSAGE = "FINISH";
}
