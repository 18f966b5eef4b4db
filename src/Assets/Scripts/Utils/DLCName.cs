/// <summary>
/// Holds the DLC key that SteamDLCManager.CheckDLC reports when the debug unlock is on.
/// </summary>
public class DLCName
{
    public const string TEST_DLC = "TRICKYTOWERSPK01";
}
