/// <summary>
/// Race level entry with enemy wizard id 2. Its score is shown as a time, formatted by
/// TimeUtil.FormatTime.
/// </summary>
public class SinglePlayerRaceGameModeModel : AbstractSinglePlayerGameModeModel
{
    public SinglePlayerRaceGameModeModel(string idIn, string nameIn, AbstractGameModeFactory gameModeFactoryIn, string explanationIdIn = null) : base(idIn, nameIn, gameModeFactoryIn, 2, explanationIdIn)
    {
    }

    override public string ScoreToString(float score)
    {
        return TimeUtil.FormatTime(score, false);
    }
}
