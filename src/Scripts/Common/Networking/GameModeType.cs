/// <summary>
/// The difficulties a match can be played at. Each constant's name is identical to its value; a match advertises
/// its type as the constant's index (ConvertToInt), -1 for an unknown type.
/// </summary>
public class GameModeType
{
    public const string EASY = "EASY";
    public const string NORMAL = "NORMAL";
    public const string PRO = "PRO";
    public const string ANY = "ANY";

    public static int ConvertToInt(string type)
    {
        return WorldType.ConstantIndex(typeof(GameModeType), type);
    }
}
