/// <summary>
/// Selectable game-mode entry. It holds the factory that builds the mode, an optional type tag and
/// explanation id, a menu background factory, and the world it belongs to.
/// </summary>
public class GameModeModel : SelectModel
{
	public AbstractGameModeFactory gameModeFactory
	{
		get; private set;
	}
	
	public string explanationId
	{
		get; private set;
	}
	
	public string type
	{
		get; private set;
	}
	
	/// <summary>
	/// Set by the WorldModel constructor when it is still null, so the first world listing a mode
	/// owns it.
	/// </summary>
	public WorldModel parentWorld;
	public BackgroundsFactory menuBackgroundFactory;

	public GameModeModel(string idIn, string nameIn, AbstractGameModeFactory gameModeFactoryIn, BackgroundsFactory menuBackgroundFactoryIn, string typeIn = null, string explanationIdIn = null) : base(idIn, nameIn)
	{
		explanationId = explanationIdIn;
		gameModeFactory = gameModeFactoryIn;
		type = typeIn;
		menuBackgroundFactory = menuBackgroundFactoryIn;
	}
}
