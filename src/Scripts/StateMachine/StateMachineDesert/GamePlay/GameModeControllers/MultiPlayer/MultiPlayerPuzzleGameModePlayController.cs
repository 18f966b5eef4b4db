/*
 * Puzzle multiplayer play state. Each frame it advances the elapsed-time model and sets progress
 * to elapsed time over the configured time, clamped to 1; when the time is zero or less, progress
 * is 1 at once. It also ticks every health controller. Its rule check records the widest tower
 * width. For any unfinished player with at least one zapped brick, it stops local brick spawning
 * and starts a countdown. Match results rank players by BRICK_COUNT.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class MultiPlayerPuzzleGameModePlayController : MultiPlayerGameModePlayController {

	/// <summary>
	/// Players who have ever started a zap countdown here. The list keeps the rule check from
	/// starting one again every frame.
	/// </summary>
	private List<AbstractGameController> _gameControllersInCountDown = new List<AbstractGameController>();
	
	private List<HealthController> _healthControllers;
	
	private DataModelFloat _widestTowerModel;
	
	private float _time;
	private DataModelFloat _timeModel;
	private DataModelFloat _progressModel;
	
	public MultiPlayerPuzzleGameModePlayController (float time, DataModelFloat timeModel, DataModelFloat progressModel, DataModelFloat widestTowerModel, DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, DropSpeedController dropSpeedController, List<HealthController> healthControllers) : base(highestTowerModel, lowestTowerModel, dropSpeedController) {
		_time = time;
		_timeModel = timeModel;
		_progressModel = progressModel;
		_healthControllers = healthControllers;

		_widestTowerModel = widestTowerModel;
	}
	
	public override void UpdateController () {
		base.UpdateController ();
	
		if (_time > 0f) {
			_timeModel.value += Time.deltaTime;

			// For example, a time of 60 gives 0.5 after 30 seconds, and progress stays at 1 once
			// 60 seconds have passed.
			_progressModel.value = Mathf.Min(1f, _timeModel.value / _time);
		}
		else {
			_progressModel.value = 1f;
		}	

		foreach (HealthController controller in _healthControllers) {
			controller.Update ();
		}
	}

	protected override void _CheckGamePlayRules () {
		base._CheckGamePlayRules ();

		float roofWidth = float.MinValue;

		foreach (AbstractGameController gameController in _gameControllers) {
			float lastRoofWidth = gameController.gameModel.GetDataModel<DataModelFloat>("TOWER_WIDTH").value;

			if (lastRoofWidth > roofWidth) {
				roofWidth = lastRoofWidth;
			}

			if (!gameController.finished) {
				GameModel gameModel = _gameModels[gameController.id];

				float towersZapped = gameModel.GetDataModel<DataModelInt> ("BRICKS_ZAPPED").value;

				if (towersZapped > 0 && !_gameControllersInCountDown.Contains (gameController)) {
					if (gameController is LocalGameController) {
						((LocalGameController)gameController).DisableBrickSpawning ();
					}

					// This countdown runs without changing the music volume.
					_StartCountDown (gameController, false, false);

					_gameControllersInCountDown.Add (gameController);
				}
			}
		}

		_widestTowerModel.value = roofWidth;
	}
	
	protected override float _GetMatchResultValue(string id) {
		return _gameModels[id].GetDataModel<DataModelInt>("BRICK_COUNT").value;
	}
}
