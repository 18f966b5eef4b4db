/*
 * Single-player bricks mode. On enable it starts looping ghost ambience and survival music. Each
 * frame it updates every health controller after the base update. The rules copy the only player's
 * tower height into the highest and lowest models, and start a countdown once BRICKS_USED reaches
 * the total. Because it uses _gameControllers[0], at least one game controller must already be
 * added.
 */
using UnityEngine;
using System.Collections.Generic;

public class SinglePlayerBricksGameModePlayController : SinglePlayerGameModePlayController {

	private List<HealthController> _healthControllers;
	private int _totalBricks;

	public SinglePlayerBricksGameModePlayController (int totalBricks, DataModelFloat timeModel, DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, List<HealthController> healthControllers) : base(timeModel, highestTowerModel, lowestTowerModel) {
		_healthControllers = healthControllers;
		_totalBricks = totalBricks;
	}

	public override void Enable (string prevStateName, object data) {
		base.Enable(prevStateName, data);
		new MusicPlayEffect("AMBIENCE_GHOSTS", "AMBIENT", 1.0f, true, 0f).Start();
		new MusicPlayEffect("MUSIC_SURVIVAL", "MUSIC", 1.0f, true, 0f).Start();
	}

	public override void UpdateController () {
		base.UpdateController();

		foreach (HealthController healthController in _healthControllers) {
			healthController.Update();
		}
	}

	protected override void _CheckGamePlayRules () {
		base._CheckGamePlayRules ();
		GameModel gameModel = _gameModels[_gameControllers[0].id];
		TowerHeightModel towerHeightModel = gameModel.GetDataModel("TOWER_HEIGHT") as TowerHeightModel;
		_highestTowerModel.value = towerHeightModel.value;
		_lowestTowerModel.value = towerHeightModel.value;

		AbstractGameController gameController = _gameControllers[0];
		gameModel = _gameModels[gameController.id];
		DataModelInt bricksUsedModel = gameModel.GetDataModel<DataModelInt>("BRICKS_USED");
		// The comparison is inclusive: with a total of 20, the countdown starts when the 20th
		// brick is used.
		if (bricksUsedModel.value >= _totalBricks) {
			_StartCountDown(gameController, true, true);
		}
	}

}
