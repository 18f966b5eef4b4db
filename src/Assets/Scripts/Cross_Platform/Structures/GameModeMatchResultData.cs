/// <summary>
/// Value type pairing a string id with a float result value.
/// </summary>
public struct GameModeMatchResultData
{
    public string id;
    public float value;


    public GameModeMatchResultData( string idIn, float valueIn )
    {
        id = idIn;
        value = valueIn;
    }
}
