/// <summary>
/// One entry of a leaderboard.
/// </summary>
public interface ILeaderBoardEntry
{
    string name { get; }
    float score { get; }
    int rank { get; }
}
