/*
 * Singleton registry mapping leaderboard id to LeaderBoard. A second board with an already
 * registered id is ignored, so the first one wins. Unknown ids return null, and GetLeaderboards
 * returns a new list that callers can change without touching the registry.
 */
using System.Collections.Generic;


public class LeaderBoardManager : Singleton<LeaderBoardManager>
{
    private Dictionary<int, LeaderBoard> _leaderBoardById;

    public LeaderBoardManager()
    {
        this._leaderBoardById = new Dictionary<int, LeaderBoard>();
    }
    public override void Cleanup()
    {
    }
    public void RegisterLeaderboard(LeaderBoard leaderboard)
    {
        if(!this._leaderBoardById.ContainsKey(leaderboard.id))
        {
            this._leaderBoardById.Add(leaderboard.id, leaderboard);
        }
    }
    public LeaderBoard GetLeaderboard(int id)
    {
        if(this._leaderBoardById.ContainsKey(id))
        {
            return this._leaderBoardById[id];
        }
        return null;
    }
    public List<LeaderBoard> GetLeaderboards()
    {
        return new List<LeaderBoard>(this._leaderBoardById.Values);
    }
}
