using System.Collections.Generic;

/// <summary>
/// Holds the scenery of a level by game controller id (e.g. the enemy's tower under "NONE") and gives each game
/// its own copies.
/// </summary>
public class SceneryFactory
{
	private Dictionary<string, Scenery[]> _sceneries = new Dictionary<string, Scenery[]>();

	/// <summary>
	/// Registers the scenery for the game of the controller with the given id
	/// </summary>
	public void RegisterScenery(string gameControllerId, Scenery[] scenery)
	{
		_sceneries[gameControllerId] = scenery;
	}

	/// <summary>
	/// Copies of the scenery registered for the given controller id; an empty list when there is none
	/// </summary>
	public Scenery[] CreateScenery(string gameControllerId)
	{
		Scenery[] scenery;
		if (gameControllerId == null || !_sceneries.TryGetValue(gameControllerId, out scenery) || scenery == null)
		{
			return new Scenery[0];
		}

		Scenery[] copies = new Scenery[scenery.Length];
		for (int i = 0; i < scenery.Length; i++)
		{
			copies[i] = scenery[i].Clone();
		}

		return copies;
	}
}
