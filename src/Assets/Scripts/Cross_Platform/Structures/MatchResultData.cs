/// <summary>
/// Value type pairing the integer eloScore with a float outcome.
/// </summary>
public struct MatchResultData
{
	public int eloScore;
	public float outcome;
	
	
	public MatchResultData( int eloScoreIn, float outcomeIn )
    {
		eloScore = eloScoreIn;
		outcome = outcomeIn;
    }
}
