/*
 * Base for game mode states; it holds the game controllers and id-keyed game models added to it.
 */
using System.Collections.Generic;

public abstract class AbstractGameModeController : AbstractStateController, IGameModeStateController
{
	protected List<AbstractGameController> _gameControllers;
	protected Dictionary<string, GameModel> _gameModels;

	public AbstractGameModeController()
	{
		_gameControllers = new List<AbstractGameController>();

		_gameModels = new Dictionary<string, GameModel>();
	}

	/// <summary>
	/// Duplicate controllers are kept in the list.
	/// </summary>
	public virtual void AddGameController(AbstractGameController gameController)
	{
		_gameControllers.Add(gameController);
	}

	/// <summary>
	/// Reusing an id replaces the earlier model instead of throwing.
	/// </summary>
	public void AddGameModel(string id, GameModel gameModel)
	{
		_gameModels[id] = gameModel;
	}
}
