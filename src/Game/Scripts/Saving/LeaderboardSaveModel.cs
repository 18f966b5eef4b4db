/*
 * Persisted local state for one leaderboard, stored as a Hashtable under the short keys SS, S and
 * R. Deserialize only overwrites fields whose keys are present, so missing keys keep the
 * constructor defaults. Values are converted with System.Convert, so numbers stored as other
 * numeric types still load.
 */
using System.Collections;

/// <summary>
/// Holds the data about the local state of a leaderboard.
/// </summary>
public class LeaderboardSaveModel : AbstractSaveModel
{
	private const string _SCORE_SENT = "SS";
	private const string _SCORE = "S";
    private const string _RANK = "R";

    public bool scoreSent;
    public int rank;
    public float score;

    /// <summary>
    /// Creates a new instance of LeaderboardSaveModel.
    /// </summary>
    public LeaderboardSaveModel()
    {
    	// Defaults to sent so that a new board with no saved data does not resubmit its default
    	// score on Init.
    	this.scoreSent = true;
    	this.rank = 0;
    	this.score = 0;
    }
    /// <summary>
    /// Serializes this object into a Hashtable.
    /// </summary>
    public override Hashtable Serialize()
    {
    	Hashtable data = new Hashtable();
    	data[LeaderboardSaveModel._SCORE_SENT] = this.scoreSent;
    	data[LeaderboardSaveModel._SCORE] = this.score;
    	data[LeaderboardSaveModel._RANK] = this.rank;
    	return data;
    }
    public override void Deserialize(Hashtable data)
    {
    	if(data.ContainsKey(LeaderboardSaveModel._SCORE_SENT))
    	{
    		this.scoreSent = System.Convert.ToBoolean(data[LeaderboardSaveModel._SCORE_SENT]);
    	}
    	if(data.ContainsKey(LeaderboardSaveModel._SCORE))
    	{
    		this.score = System.Convert.ToSingle(data[LeaderboardSaveModel._SCORE]);
    	}
    	if(data.ContainsKey(LeaderboardSaveModel._RANK))
    	{
    		this.rank = System.Convert.ToInt32(data[LeaderboardSaveModel._RANK]);
    	}
    }
    public override AbstractSaveModel Clone()
    {
    	return new LeaderboardSaveModel
    	{
    		score = this.score,
	    	scoreSent = this.scoreSent,
	    	rank = this.rank
    	};
    }
}
