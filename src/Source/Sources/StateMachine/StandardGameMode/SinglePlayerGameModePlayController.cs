/*
 * Base for single-player play. Elapsed time builds up in the time model except during a countdown.
 * The rules copy the first player's tower height into both the highest and lowest models, so one
 * tower serves as both. Subclasses raise the fail event through _OnFail.
 */
using UnityEngine;

public class SinglePlayerGameModePlayController : GameModePlayController {

	public event System.Action fail;

	private DataModelFloat _timeModel;

	public SinglePlayerGameModePlayController (DataModelFloat timeModel, DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel) : base(highestTowerModel, lowestTowerModel) {
		_timeModel = timeModel;
	}

	public override void UpdateController () {
		base.UpdateController();
		// The timer is paused while a countdown runs.
		if (!_countingDown) {
			_timeModel.value += Time.deltaTime;
		}
	}

	protected override void _CheckGamePlayRules () {
		base._CheckGamePlayRules ();
		GameModel gameModel = _gameModels[_gameControllers[0].id];
		TowerHeightModel towerHeightModel = gameModel.GetDataModel("TOWER_HEIGHT") as TowerHeightModel;
		_highestTowerModel.value = towerHeightModel.value;
		_lowestTowerModel.value = towerHeightModel.value;
	}

	protected void _OnFail () {
		// The null check covers the case where nothing subscribed.
		if (fail != null) {
			fail();
		}
	}

}
