/// <summary>
/// Input device ids for four controllers, the keyboard and a NONE marker.
/// </summary>
public class ControllerId
{
    public const string CONTROLLER_1 = "CONTROLLER_1";
    public const string CONTROLLER_2 = "CONTROLLER_2";
    public const string CONTROLLER_3 = "CONTROLLER_3";
    public const string CONTROLLER_4 = "CONTROLLER_4";
    public const string KEYBOARD = "KEYBOARD";
    public const string NONE = "NONE";

    /// <summary>
    /// Leaves out NONE. The array is static and not readonly, so both the array and its items can
    /// be replaced at run time.
    /// </summary>
    public static string[] ALL = { CONTROLLER_1, CONTROLLER_2, CONTROLLER_3, CONTROLLER_4, KEYBOARD };
}
