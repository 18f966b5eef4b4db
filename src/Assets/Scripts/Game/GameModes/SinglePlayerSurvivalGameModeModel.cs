/// <summary>
/// Survival level entry. It differs from its base only by passing enemy wizard id 1.
/// </summary>
public class SinglePlayerSurvivalGameModeModel : AbstractSinglePlayerGameModeModel
{
    public SinglePlayerSurvivalGameModeModel(string idIn, string nameIn, AbstractGameModeFactory gameModeFactoryIn, string explanationIdIn = null) : base(idIn, nameIn, gameModeFactoryIn, 1, explanationIdIn)
    {
    }
}
