/*
 * Unlocks one Steam achievement by name. It reports SUCCESS after the unlock is set and stored, or
 * FAILED when Steam is not initialized.
 */
using UnityEngine;
using Steamworks;

public class SteamUnlockTrophyCommand : AbstractCommand
{
    private string _trophyName;

    public SteamUnlockTrophyCommand(IUser user, string trophyName)
        : base(null, null)
    {
        _trophyName = trophyName;
    }

    public override void Execute()
    {
        Debug.Log("Awarding trophy: " + _trophyName);
        if (SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement(_trophyName);
            // StoreStats sends the change to Steam; SetAchievement alone only changes the local
            // state.
            SteamUserStats.StoreStats();
            _CommandDone(SUCCESS, null);
        }
        else
        {
            _CommandDone(FAILED, null);
        }
    }
}
