/*
 * Leaderboard entry for a Steam user whose userId and name are filled from Steam persona data. The
 * constructor asks Steam for the user's info. A false result means the info is already at hand and
 * is read at once; otherwise the PersonaStateChange_t callback reads it later, and until then
 * userId and name stay null.
 */
using Steamworks;
using UnityEngine;

/// <summary>
/// Represents an entry of the Steam versions of the leaderboards.
/// </summary>
public class SteamLeaderboardEntry : ILeaderBoardEntry
{
    public string userId { get; private set; }
    public string name { get; private set; }
    public float score { get; private set; }
    public ulong time { get; private set; }
    public int rank { get; private set; }

    public CSteamID steamId { get; private set; }

    // Event

    private Callback<PersonaStateChange_t> _receivedUserInfo;

    public SteamLeaderboardEntry(CSteamID steamIdIn, float scoreIn, int rankIn)
    {
        this.score = scoreIn;
        this.rank = rankIn;
        this.steamId = steamIdIn;
        this._receivedUserInfo = Callback<PersonaStateChange_t>.Create(this._HandleReceivedUserInfo);
        // Try to get user info
        bool result = SteamFriends.RequestUserInformation(this.steamId, false);
        if(!result)
        {
            this._SetUserData(this.steamId);
        }
    }

    // User data

    private void _SetUserData(CSteamID steamID)
    {
        this.userId = steamID.m_SteamID.ToString();
        this.name = SteamFriends.GetFriendPersonaName(steamID);
    }

    // Callback handling

    private void _HandleReceivedUserInfo(PersonaStateChange_t param)
    {
        // The callback fires for persona changes of any user, so only this entry's id is handled.
        if(param.m_ulSteamID == this.steamId.m_SteamID)
        {
            this._SetUserData(this.steamId);
        }
    }
}
