/*
 * Offline leaderboard whose global and friend queries do nothing and raise no events.
 */
using UnityEngine;

public class PCLeaderboard : LeaderBoard
{
    public PCLeaderboard(int leaderboardId, int defaultScore, bool higherIsBetter = true, bool overwriteWithNew = false) : base(leaderboardId, defaultScore, higherIsBetter, overwriteWithNew)
    {
    }
    public override void GetScores(IUser user, int scoreCount)
    {
    }
    public override void GetFriendScores(IUser user, int scoreCount)
    {
    }
    public override void GetOwnScore(IUser user)
    {
        // Feeds the stored score back through the base reconcile path, which also stores rank 0.
        this._HandleOwnScoreLoaded(new LeaderboardEntry("[UNKNOWN]", "[UNKNOWN]", this.score, 0, 0));
    }
}
