using UnityEngine;

/// <summary>
/// Represents an entry of the PSN provisionary version of the leaderboards.
/// </summary>
public class PSNProvisionalLeaderboardEntry : ILeaderBoardEntry
{
    public string userId { get; private set; }
    public string name { get; private set; }
    public float score { get; private set; }
    public ulong time { get; private set; }
    public int rank { get; private set; }
    
    public PSNProvisionalLeaderboardEntry(string userIdIn, string nameIn, float scoreIn, ulong timeIn, int rankIn)
    {
        this.userId = userIdIn;
        // The name always gets a trailing "*", for example "Player" becomes "Player*".
        this.name = nameIn + "*";
        this.score = scoreIn;
        this.time = timeIn;
        this.rank = rankIn;
    }
}
