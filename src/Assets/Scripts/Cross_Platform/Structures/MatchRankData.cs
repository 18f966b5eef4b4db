/// <summary>
/// Value type pairing a string id with an integer rank.
/// </summary>
public struct MatchRankData
{
    public string id;
	public int rank;


    public MatchRankData( string idIn, int rankIn )
    {
        id = idIn;
		rank = rankIn;
    }
}
