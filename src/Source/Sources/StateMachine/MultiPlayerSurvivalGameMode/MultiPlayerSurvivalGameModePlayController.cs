/*
 * Runs multiplayer survival rules on top of the shared multiplayer play controller. Each frame it
 * updates every health controller after the base update. Any unfinished player whose BRICKS_USED
 * reaches the target starts a countdown. Curse events from each added game controller are
 * forwarded to the injected survival backgrounds and foregrounds. AddGameController subscribes to
 * these events and Cleanup unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiPlayerSurvivalGameModePlayController : MultiPlayerGameModePlayController, IBackgroundsInjectable {

	private List<HealthController> _healthControllers;
	private int _targetBricks;
	private AbstractBackground[] _backgrounds;

	public MultiPlayerSurvivalGameModePlayController (int targetBricks, DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, DropSpeedController dropSpeedController, List<HealthController> healthControllers) : base(highestTowerModel, lowestTowerModel, dropSpeedController) {
		_healthControllers = healthControllers;
		_targetBricks = targetBricks;
	}

	public override void Cleanup () {
		foreach (AbstractGameController gameController in _gameControllers) {
			// Detaches the handlers added in AddGameController before base cleanup runs.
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
		foreach (AbstractGameController gameController in _gameControllers) {
			if (!gameController.finished) {
				GameModel gameModel = _gameModels[gameController.id];
				DataModelInt bricksUsedModel = gameModel.GetDataModel<DataModelInt>("BRICKS_USED");
				// The comparison is inclusive: with a target of 30, the countdown starts on the
				// 30th brick used.
				if (bricksUsedModel.value >= _targetBricks) {
					_StartCountDown(gameController, true, true);
				}
			}
		}
	}

	protected override void _UpdateMatchRank (int rank = 1) {
		rank = _UpdateMatchRankBasedOnCountDown(rank);
		base._UpdateMatchRank(rank);
	}

	protected override float _GetMatchResultValue (string id) {
		// The integer brick count becomes the float match result.
		return _gameModels[id].GetDataModel<DataModelInt>("BRICKS_USED").value;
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
		// Only SurvivalBackground reacts to deactivation; foregrounds get no call here.
		foreach (AbstractBackground backgroundScenery in _backgrounds) {
			if (backgroundScenery is SurvivalBackground) {
				(backgroundScenery as SurvivalBackground).DeactivateCurseMode();
			}
		}
	}

}
