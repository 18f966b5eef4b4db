/// <summary>
/// Keeps the bricks-used model equal to placed plus discarded bricks. One handler is subscribed to
/// both counters and recomputes the sum from their current values rather than the event arguments:
/// for example, 4 placed and 2 discarded gives 6. Nothing is computed before the first change, and
/// Cleanup unsubscribes whichever counters were attached.
/// </summary>
public class BricksUsedController : IInjectable, IDataModel, IGameDataModel, ICleanup {
	private DataModelInt _bricksUsedModel;
	private DataModelInt _bricksPlaced;
	private DataModelInt _bricksDiscarded;

	public BricksUsedController(DataModelInt bricksUsedModel) {
		_bricksUsedModel = bricksUsedModel;
	}

	public void Cleanup() {
		if(_bricksPlaced != null) {
			_bricksPlaced.valueChanged -= _HandleBricksUsedChanged;
		}
		if(_bricksDiscarded != null) {
			_bricksDiscarded.valueChanged -= _HandleBricksUsedChanged;
		}
	}

	public void SetGameData(GameData gameData) {
		_bricksPlaced = gameData.bricksPlaced;
		_bricksPlaced.valueChanged += _HandleBricksUsedChanged;
		_bricksDiscarded = gameData.bricksDiscarded;
		_bricksDiscarded.valueChanged += _HandleBricksUsedChanged;
	}

	private void _HandleBricksUsedChanged(int newValue, int oldValue) {
		_bricksUsedModel.value = _bricksDiscarded.value + _bricksPlaced.value;
	}
}
