/// <summary>
/// Asks the given tower scenery to animate in, passing the instant flag, then completes and
/// finishes in the same call.
/// </summary>
public class MoveTowerInEffect : AbstractEffect
{
	private TowerScenery _towerScenery;

	private bool _instant;

	public MoveTowerInEffect(TowerScenery towerScenery, bool instant) : base(false, null)
	{
		this._towerScenery = towerScenery;
		this._instant = instant;
	}

	protected override void _Start()
	{
		this._towerScenery.AnimateIn(this._instant);
		this._CompleteAndFinish();
	}
}
