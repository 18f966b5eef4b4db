/// <summary>
/// A bubbled brick whose bubble was burst by a brick dropped on it: once the brick has come to rest in the tower it
/// counts as a bubble stabilized in the player's game stats, and the modifier removes itself.
/// </summary>
public class PostBubbleBrickModifier : AbstractBrickModifier, IGameStatsInjectable
{
	private GameStats _gameStats;

	public PostBubbleBrickModifier()
	{
	}

	public void SetGameStats(GameStats gameStats)
	{
		_gameStats = gameStats;
	}

	public override void Apply()
	{
		_OnComplete();
	}

	public override void Update()
	{
		if (_brick != null && !_brick.dead && _brick.stable)
		{
			if (_gameStats != null)
			{
				_gameStats.bubblesStabilized.value++;
			}

			_brick.RemoveModifier(this);
		}
	}

	public override AbstractBrickModifier Clone()
	{
		PostBubbleBrickModifier modifier = new PostBubbleBrickModifier();
		modifier.SetGameStats(_gameStats);
		return modifier;
	}
}
