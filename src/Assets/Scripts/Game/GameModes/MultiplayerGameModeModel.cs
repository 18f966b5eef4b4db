/// <summary>
/// Multiplayer mode entry that only adds a flag recording whether its explanation has been shown.
/// </summary>
public class MultiplayerGameModeModel : GameModeModel
{
	public bool explanationShown;

	public MultiplayerGameModeModel(string idIn, string nameIn, AbstractGameModeFactory gameModeFactoryIn, BackgroundsFactory backgroundsFactoryIn, string typeIn = null, string explanationIdIn = null) : base(idIn, nameIn, gameModeFactoryIn, backgroundsFactoryIn, typeIn, explanationIdIn)
	{
	}
}
