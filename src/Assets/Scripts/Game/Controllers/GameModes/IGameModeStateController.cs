/// <summary>
/// A state controller of a game mode that gets to know every game controller (one per player) and its game model.
/// </summary>
public interface IGameModeStateController
{
	void AddGameController(AbstractGameController gameController);
	void AddGameModel(string id, GameModel gameModel);
}
