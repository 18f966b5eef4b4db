/// <summary>
/// Puzzle level entry with enemy wizard id 3. Its score is shown as the factory's brick count minus
/// the score.
/// </summary>
public class SinglePlayerPuzzleGameModeModel : AbstractSinglePlayerGameModeModel
{
    public SinglePlayerPuzzleGameModeModel(string idIn, string nameIn, AbstractGameModeFactory gameModeFactoryIn, string explanationIdIn = null) : base(idIn, nameIn, gameModeFactoryIn, 3, explanationIdIn)
    {
    }

    override public string ScoreToString(float score)
    {
        // The cast throws if this entry was built with any other factory type.
        SinglePlayerPuzzleGameModeFactory gameModeFactory = (SinglePlayerPuzzleGameModeFactory)this.gameModeFactory;
        // For example, a brick count of 20 and a score of 5 show "15".
        return (gameModeFactory.brickCount - score).ToString();
    }
}
