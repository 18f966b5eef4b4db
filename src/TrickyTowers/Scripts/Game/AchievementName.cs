/// <summary>
/// Achievement keys, grouped by the existing comments into overall single player, multiplayer and
/// single player challenge achievements. Each value is spelled exactly as its field name, so a
/// renamed field keeps its old key unless the string is changed as well.
/// </summary>
public class AchievementName
{
    // Single player overall achievements
    public const string GRAND_MASTER_WIZARD = "GRAND_MASTER_WIZARD";

    // Multiplayer achievements
    public const string MATCH_WINNER = "MATCH_WINNER";

    // Single player challenge achievements
    public const string BRICK_STACKER = "BRICK_STACKER";
    /// <summary>
    /// Like every field in this class, these are const, so their text is copied into each place
    /// that uses them at compile time.
    /// </summary>
    public const string TRICKSTER = "TRICKSTER";
    public const string ARCHITECT = "ARCHITECT";
    public const string SAVE_SOME_ROOM = "SAVE_SOME_ROOM";
    public const string BIGGER_THAN_MAGIC = "BIGGER_THAN_MAGIC";
    public const string YOU_STAY_THERE = "YOU_STAY_THERE";
    public const string ALLROUND_MAGICIAN = "ALLROUND_MAGICIAN";
    public const string BABY_STEPS = "BABY_STEPS";
    public const string DOING_GOOD = "DOING_GOOD";
    public const string ON_THE_RIGHT_TRACK = "ON_THE_RIGHT_TRACK";
    public const string CLOSE_CALL = "CLOSE_CALL";
    public const string SHOW_OFF = "SHOW_OFF";
    public const string ALMOST_THERE = "ALMOST_THERE";
    public const string IN_THE_MOONLIGHT = "IN_THE_MOONLIGHT";
    public const string SURVIVOR = "SURVIVOR";
    public const string THINK_FAST = "THINK_FAST";
    public const string NINETY_NINE_BRICKS = "NINETY_NINE_BRICKS";
    public const string NO_NEED_TO_ROTATE = "NO_NEED_TO_ROTATE";
    public const string GREEN_FINGERS = "GREEN_FINGERS";
    public const string MODE_MASTER = "MODE_MASTER";
    public const string PERFECT_START = "PERFECT_START";
    public const string BARE_BONES = "BARE_BONES";
    public const string SPEED_PRECISION = "SPEED_PRECISION";
    public const string MASTER_WIZARD = "MASTER_WIZARD";
    public const string ULTIMATE_WIZARD = "ULTIMATE_WIZARD";
    public const string LIKE_A_GLOVE = "LIKE_A_GLOVE";
}
