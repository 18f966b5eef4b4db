/*
 * Defines custom network message codes 100 to 117 on top of the base MsgType set, and turns a code
 * into a readable label: the base lookup is tried first, then this class's own label table.
 */
using UnityEngine.Networking;

public class WBMsgType : MsgType
{
    public const short State = 100;
    public const short GameState = 101;
    public const short GameEnd = 102;
    public const short GameWon = 103;
    public const short CastSpell = 104;
    public const short DataModelInt = 105;
    public const short DataModelString = 106;
    public const short DataModelFloat = 107;
    public const short DataModelBool = 108;
    public const short GameMode = 109;
    public const short Transform = 110;
    public const short GameStateAtTime = 111;
    public const short GameModeSetup = 112;
    public const short Scale = 113;
    public const short BaskGameState = 114;
    public const short AudioEffect = 115;
    public const short Time = 116;
    public const short GameReady = 117;

    /// <summary>
    /// Equals the first custom code (State = 100), so a code's label sits at index value - 100.
    /// </summary>
    private const short _OFFSET = 100;

    /// <summary>
    /// Order must match the constants above, e.g. DataModelInt = 105 gives index 5, "DataModelInt".
    /// </summary>
    private static string[] msgLabels = 
    {
        "State", "GameState", "GameEnd", "GameWon", "CastSpell", "DataModelInt", "DataModelString",
        "DataModelFloat", "DataModelBool", "GameMode", "Transform", "GameStateAtTime", "GameModeSetup", 
        "Scale", "BaskGameState", "AudioEffect", "Time", "GameReady"
    };

    public static string MsgTypeToString(short value)
    {
        string result = MsgType.MsgTypeToString(value);
        // An empty base result means the code is not a base type, so the custom table is
        // consulted.
        if (result == string.Empty)
        {
            // With 18 labels the valid range is 100 to 117; 118 yields an empty string.
            if (value < _OFFSET || value >= _OFFSET + msgLabels.Length)
            {
                result = string.Empty;
            }
            else
            {
                result = msgLabels[value - _OFFSET];
                if (string.IsNullOrEmpty(result))
                {
                    // An empty table entry falls back to the number in brackets, such as "[105]".
                    result = "[" + value.ToString() + "]";
                }
            }
        }
        return result;
    }
}
