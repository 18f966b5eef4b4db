/*
 * End-state controller. Each frame it scans the TOWER_HEIGHT model of every game controller and
 * writes the largest and smallest values into the two models given to the constructor. With no
 * controllers, those models receive float.MinValue and float.MaxValue.
 */
using UnityEngine;

public class MultiPlayerGameModeEndController : GameModeEndController {

	private DataModelFloat _highestTowerModel;
	private DataModelFloat _lowestTowerModel;

	public MultiPlayerGameModeEndController(DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel) : base() {
		_highestTowerModel = highestTowerModel;
		_lowestTowerModel = lowestTowerModel;
	}

	public override void UpdateController () {
		float highest = float.MinValue;
		float lowest = float.MaxValue;

		foreach (AbstractGameController gameController in _gameControllers) {
			GameModel gameModel = _gameModels[gameController.id];

			TowerHeightModel towerHeightModel = gameModel.GetDataModel("TOWER_HEIGHT") as TowerHeightModel;

			if (towerHeightModel.value > highest) {
				highest = towerHeightModel.value;
			}

			if (towerHeightModel.value < lowest) {
				lowest = towerHeightModel.value;
			}
		}

		_highestTowerModel.value = highest;
		_lowestTowerModel.value = lowest;
	}
}
