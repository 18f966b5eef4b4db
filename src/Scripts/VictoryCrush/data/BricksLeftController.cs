/// <summary>
/// Decrements the bricks-left model by one on each change of gameData.bricksSpawned, ignoring the
/// new and old values, so a jump of several counts as one. It counts down from whatever the model
/// already holds. Cleanup unsubscribes if SetGameData ran.
/// </summary>
public class BricksLeftController : IInjectable, IDataModel, IGameDataModel, ICleanup {
	private DataModelInt _bricksLeftModel;
	private DataModelInt _bricksSpawned;

	public BricksLeftController(DataModelInt bricksLeftModel) {
		_bricksLeftModel = bricksLeftModel;
	}

	public void Cleanup() {
		if(_bricksSpawned != null) {
			_bricksSpawned.valueChanged -= _HandleBricksSpawnedChanged;
		}
	}

	public void SetGameData(GameData gameData) {
		_bricksSpawned = gameData.bricksSpawned;
		_bricksSpawned.valueChanged += _HandleBricksSpawnedChanged;
	}

	private void _HandleBricksSpawnedChanged(int newValue, int oldValue) {
		_bricksLeftModel.value--;
	}
}
