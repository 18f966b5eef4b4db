/// <summary>
/// A game mode factory for a game mode that needs no settings of its own (e.g. the debug auto build mode).
/// </summary>
public class GameModeFactory<T> : AbstractGameModeFactory where T : AbstractGameMode, new()
{
	public GameModeFactory () : base () {
	}

	protected override AbstractGameMode _CreateGameMode () {
		return new T ();
	}
}
