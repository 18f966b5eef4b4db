/// <summary>
/// Camera depth values; in Unity a camera with a higher depth draws later and so appears on top.
/// Several entries share a value, such as the four foregrounds at 90.
/// </summary>
public class CameraDepths
{
    public const int DESERT_SUN = 1;
    public const int DESERT_BACKGROUND = 2;
    public const int DESERT_DISTORTION = 3;
    public const int DESERT_LASER = 4;
    public const int FINISH_LINE = 5;
    public const int FINISH_LINE_SINGLE_PLAYER = 5;
    public const int TOWER_BACKGROUND = 6;
    public const int WINNER_HIGHLIGHT = 7;

    public const int GAME = 10;
    public const int GAME_INDEX_MODIFIER = 10;
    public const int FOREGROUND_OFFSET = 40;

    public const int MENU_BACKGROUND = 20;

    /// <summary>
    /// At 91, the loser highlight sits above every foreground at 90, while WINNER_HIGHLIGHT at 7
    /// lies below GAME.
    /// </summary>
    public const int LOSER_HIGHLIGHT = 91;
    public const int SURIVIVAL_FOREGROUND = 90;
    public const int DESERT_FOREGROUND = 90;
    public const int RACE_FOREGROUND = 90;
    public const int RACE_FOREGROUND_MENU = 90;
}   
