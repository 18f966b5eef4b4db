/*
 * Single-player puzzle rules. It tracks how long every brick has stayed at or below speed 0.5; the
 * timer resets when any brick moves faster or a new brick is placed. Zero health or any zapped
 * brick ends the round at once. Once the tower has been stable for more than 0.3 seconds and the
 * brick count reaches the target, spawning is disabled for a local controller and a countdown
 * starts. SetTower must be called before the first update.
 */
using UnityEngine;
using System.Collections.Generic;

public class SinglePlayerPuzzleGameModePlayController : SinglePlayerGameModePlayController, IInjectable, ITowerInjectable {

	private const int _BRICK_COUNT_OFFSET = 2;
	private const float _STABLE_TIME = 0.3f;
	private const float _STABLE_VELOCITY = 0.5f;

	private int _targetBrickCount;
	private List<HealthController> _healthControllers;

	private AbstractGameController _gameController;
	private Tower _tower;
	private float _stableTime;

	private DataModelInt _brickCountModel;
	private DataModelInt _bricksZappedModel;
	private DataModelInt _healthModel;

	public SinglePlayerPuzzleGameModePlayController (DataModelFloat timeModel, DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, int targetBrickCount, List<HealthController> healthControllers) : base(timeModel, highestTowerModel, lowestTowerModel) {
		_targetBrickCount = targetBrickCount;
		_healthControllers = healthControllers;
	}

	public override void Enable (string prevStateName, object data = null) {
		// Puzzle music starts looped each time the state is entered.
		new MusicPlayEffect("MUSIC_PUZZLE", "MUSIC", 1.0f, true, 0f).Start();
		_stableTime = 0.0f;
		// Needs at least one added game controller and a game model with BRICK_COUNT,
		// BRICKS_ZAPPED and HEALTH.
		_gameController = _gameControllers[0];
		// This subscription is paired with the removal in Disable.
		_gameController.brickPlaced += _HandleBrickPlaced;
		InjectionUtil.Inject(_gameController, this);
		GameModel gameModel = _gameModels[_gameController.id];
		_brickCountModel = gameModel.GetDataModel<DataModelInt>("BRICK_COUNT");
		_bricksZappedModel = gameModel.GetDataModel<DataModelInt>("BRICKS_ZAPPED");
		_healthModel = gameModel.GetDataModel<DataModelInt>("HEALTH");
		base.Enable(prevStateName, data);
	}

	public override void Disable (string nextStateName) {
		base.Disable(nextStateName);
		if (_gameController != null) {
			_gameController.brickPlaced -= _HandleBrickPlaced;
		}
	}

	public override void UpdateController () {
		base.UpdateController();

		bool stable = true;
		// _tower must be set before this runs.
		List<TowerPart> towerParts = _tower.towerParts;
		foreach (TowerPart towerPart in towerParts) {
			if (towerPart is Brick) {
				Brick brick = (Brick)towerPart;
				// One fast brick is enough to mark the tower unstable, so the loop stops early.
				if (brick.velocity.magnitude > _STABLE_VELOCITY) {
					stable = false;
					break;
				}
			}
		}

		// At 60 fps each stable frame adds about 0.0167, so _stableTime passes 0.3 after about 19
		// frames in a row.
		if (stable) {
			_stableTime += Time.deltaTime;
		} else {
			_stableTime = 0.0f;
		}

		foreach (HealthController healthController in _healthControllers) {
			healthController.Update();
		}
	}

	public void SetTower (Tower tower) {
		_tower = tower;
	}

	protected override void _CheckGamePlayRules () {
		base._CheckGamePlayRules ();

		// Failure is checked first, so a zapped brick or zero health ends the round even when the
		// target is met.
		if (_healthModel.value == 0 || _bricksZappedModel.value > 0) {
			// Calls the completion handler directly, with no countdown.
			_OnCountDownComplete(_gameController);
		} else if (_stableTime > _STABLE_TIME && _brickCountModel.value >= _targetBrickCount) {
			if (_gameController is LocalGameController) {
				(_gameController as LocalGameController).DisableBrickSpawning();
			}
			_StartCountDown(_gameController, true, false);
		}
	}
	
	private void _HandleBrickPlaced (Brick obj) {
		// Each new brick restarts the stability timer.
		_stableTime = 0.0f;
	}

}
