using System;
using Steamworks;
using UnityEngine;



/// <summary>
/// This is the Steam implementation of the leaderboard
/// </summary>
public class SteamLeaderboard : LeaderBoard
{
    public SteamLeaderboard(int leaderboardId, int defaultScore, bool higherIsBetter = true, bool overwriteWithNew = false) : base(leaderboardId, defaultScore, higherIsBetter, overwriteWithNew)
    {
    }

#if USING_STEAM
    protected override void _RegisterScore(IUser user, float score)
    {
        if(SteamManager.Initialized)
        {
            if(SteamUser.BLoggedOn())
            {
                SteamManager.Instance.AddCommand(new SteamRegisterScoreCommand(this.id, score, this._higherIsBetter, this._overwriteWithNew, this._HandleScoreSaved));
            }
            else
            {
                this._HandleScoreSaveError(LeaderboardError.NOT_LOGGED_IN);
                Debug.Log("Unable to submit score. Signed in: " + SteamUser.BLoggedOn());
            }
        }
        else
        {
            throw new Exception("SteamManager not initialised");
        }
    }
    public override void GetScores(IUser user, int scoreCount)
    {
        if(SteamManager.Initialized)
        {
            if(SteamUser.BLoggedOn())
            {
                SteamManager.Instance.AddCommand(new SteamGetScoresCommand(this.id, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 10, this._HandleScoresLoaded));
            }
            else
            {
                this._HandleScoresLoadError(LeaderboardError.NOT_LOGGED_IN);
                Debug.Log("Unable to get score. Signed in: " + SteamUser.BLoggedOn());
            }
        }
        else
        {
            throw new Exception("SteamManager not initialised");
        }
    }
    public override void GetFriendScores(IUser user, int scoreCount)
    {
        if(SteamManager.Initialized)
        {
            if(SteamUser.BLoggedOn())
            {
                SteamManager.Instance.AddCommand(new SteamGetScoresCommand(this.id, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 10, this._HandleFriendScoresLoaded));
            }
            else
            {
                this._HandleFriendScoresLoadError(LeaderboardError.NOT_LOGGED_IN);
                Debug.Log("Unable to get score. Signed in: " + SteamUser.BLoggedOn());
            }
        }
        else
        {
            throw new Exception("SteamManager not initialised");
        }
    }
    public override void GetOwnScore(IUser user)
    {
        if(SteamManager.Initialized)
        {
            if(SteamUser.BLoggedOn())
            {
                SteamManager.Instance.AddCommand(new SteamGetOwnScoresCommand(this.id, this._HandleOwnScoreLoaded));
            }
            else
            {
                this._HandleOwnScoreLoadError(LeaderboardError.NOT_LOGGED_IN);
                Debug.Log("Unable to get score. Signed in: " + SteamUser.BLoggedOn());
            }
        }
        else
        {
            throw new Exception("SteamManager not initialised");
        }
    }
#endif
}
