/// <summary>
/// Mirrors gameData.brickCount into the given model. SetGameData subscribes, and each change copies
/// the new value, so the model is not updated until the first change. Cleanup unsubscribes, and
/// does nothing if SetGameData never ran.
/// </summary>
public class BrickCountController : IInjectable, IDataModel, IGameDataModel, ICleanup {
	private DataModelInt _brickCountModel;
	private DataModelInt _brickCountData;

	public BrickCountController(DataModelInt brickCountModel) {
		_brickCountModel = brickCountModel;
	}

	public void Cleanup() {
		if(_brickCountData != null) {
			_brickCountData.valueChanged -= _HandleBrickCountChanged;
		}
	}

	public void SetGameData(GameData gameData) {
		_brickCountData = gameData.brickCount;
		_brickCountData.valueChanged += _HandleBrickCountChanged;
	}

	private void _HandleBrickCountChanged(int newValue, int prevValue) {
		_brickCountModel.value = newValue;
	}
}
