/*
 * Single-player leaderboard survival. Each frame it updates every health controller after the base
 * update. It mirrors the only player's tower height into the highest and lowest models. It also
 * forwards curse events from each added game controller to the injected survival backgrounds and
 * foregrounds; AddGameController subscribes to these events and Cleanup unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SinglePlayerLeaderboardSurvivalGameModePlayController : SinglePlayerGameModePlayController, IBackgroundsInjectable {

	private List<HealthController> _healthControllers;
	private AbstractBackground[] _backgrounds;

	public SinglePlayerLeaderboardSurvivalGameModePlayController (DataModelFloat timeModel, DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, List<HealthController> healthControllers) : base(timeModel, highestTowerModel, lowestTowerModel) {
		_healthControllers = healthControllers;
	}

	public override void Cleanup () {
		// Detaches the handlers added in AddGameController before base cleanup runs.
		foreach (AbstractGameController gameController in _gameControllers) {
			gameController.cursesActivated -= _HandleCursesActivated;
			gameController.cursesDeactivated -= _HandleCursesDeactivated;
		}
		base.Cleanup();
	}

	public override void UpdateController () {
		base.UpdateController();

		foreach (HealthController healthController in _healthControllers) {
			healthController.Update();
		}
	}

	public override void AddGameController (AbstractGameController gameController) {
		base.AddGameController(gameController);
		gameController.cursesActivated += _HandleCursesActivated;
		gameController.cursesDeactivated += _HandleCursesDeactivated;
	}

	public void SetBackgrounds (AbstractBackground[] backgrounds) {
		_backgrounds = backgrounds;
	}

	protected override void _CheckGamePlayRules () {
		base._CheckGamePlayRules ();
		// Uses the first game controller, so one must be added before the rules run.
		GameModel gameModel = _gameModels[_gameControllers[0].id];
		TowerHeightModel towerHeightModel = gameModel.GetDataModel("TOWER_HEIGHT") as TowerHeightModel;
		_highestTowerModel.value = towerHeightModel.value;
		_lowestTowerModel.value = towerHeightModel.value;
	}

	protected void _HandleCursesActivated (int waveNumber) {
		// SetBackgrounds must run before any curse event fires; otherwise this foreach over a null
		// array throws.
		foreach (AbstractBackground backgroundScenery in _backgrounds) {
			if (backgroundScenery is SurvivalBackground) {
				(backgroundScenery as SurvivalBackground).ActivateCurseMode();
			} else if (backgroundScenery is SurvivalForeground) {
				(backgroundScenery as SurvivalForeground).WaveActivated(waveNumber);
			}
		}
	}

	protected void _HandleCursesDeactivated () {
		// Only SurvivalBackground reacts to deactivation.
		foreach (AbstractBackground backgroundScenery in _backgrounds) {
			if (backgroundScenery is SurvivalBackground) {
				(backgroundScenery as SurvivalBackground).DeactivateCurseMode();
			}
		}
	}

}
