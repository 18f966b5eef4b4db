/*
 * Runs multiplayer race rules on top of the shared multiplayer play controller. Each frame, after
 * a start delay has run out, the target height drops at a fixed rate. Each unfinished player whose
 * tower reaches the target starts a countdown, and one that falls back below it stops the
 * countdown. The camera x of the player level with the highest tower is published. Afterwards all
 * players are sorted by tower height and given ranks in their RANK model, and the match result
 * value is the tower height.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiPlayerRaceGameModePlayController : MultiPlayerGameModePlayController {

	private DataModelFloat _targetHeightModel;
	private DataModelFloat _winningPlayerXPosModel;
	private float _targetHeightDecreaseDelay;
	private float _targetHeightDecreaseSpeed;

	public MultiPlayerRaceGameModePlayController (DataModelFloat winningPlayerXPosModel, DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, DropSpeedController dropSpeedController, DataModelFloat targetHeightModel, float targetHeightDecreaseDelay, float targetHeightDecreaseSpeed) : base(highestTowerModel, lowestTowerModel, dropSpeedController) {
		_targetHeightModel = targetHeightModel;
		_winningPlayerXPosModel = winningPlayerXPosModel;
		_targetHeightDecreaseDelay = targetHeightDecreaseDelay;
		_targetHeightDecreaseSpeed = targetHeightDecreaseSpeed;
	}

	public override void UpdateController () {
		base.UpdateController();
		// The delay is spent first, one frame time at a time; from the next frame the target drops
		// by speed × frame time. For example, with a delay of 2 and a speed of 0.5, the target
		// falls 0.5 units per second after two seconds.
		if (_targetHeightDecreaseDelay > 0.0f) {
			_targetHeightDecreaseDelay -= Time.deltaTime;
		} else {
			_targetHeightModel.value -= _targetHeightDecreaseSpeed * Time.deltaTime;
		}
	}

	private void _EndGame () {
		Debug.Log("Game ended");
	}

	protected override void _SetCountdownPosition (CountDownEffect countDownEffect) {
		// Uses position 1 when exactly one countdown effect exists, and position 2 otherwise.
		if (_countDownEffects.Count == 1) {
			countDownEffect.UpdatePosition(1);
		} else {
			countDownEffect.UpdatePosition(2);
		}
	}

	protected override void _CheckGamePlayRules () {
		base._CheckGamePlayRules ();
		foreach (AbstractGameController gameController in _gameControllers) {
			if (!gameController.finished) {
				GameModel gameModel = _gameModels[gameController.id];
				TowerHeightModel towerHeightModel = gameModel.GetDataModel<TowerHeightModel>("TOWER_HEIGHT");

				// Reaching or passing the target starts this player's countdown; dropping below it
				// stops the countdown again.
				if (towerHeightModel.value >= _targetHeightModel.value) {
					_StartCountDown(gameController, true, true);
				} else if (towerHeightModel.value < _targetHeightModel.value) {
					_StopCountDown(gameController, false);
				}

				// Exact float equality with the highest-tower model chooses the player whose
				// camera x is published; on a tie, the later controller in the list wins.
				if (towerHeightModel.value == _highestTowerModel.value) {
					_winningPlayerXPosModel.value =  gameController.zoomableCamera.camera.transform.position.x;
				}
			}
		}

		List<GameModel> gameModels = new List<GameModel>();
		// Copies the models into a new list so sorting does not reorder _gameModels or
		// _gameControllers.
		foreach (AbstractGameController gameController in _gameControllers) {
			GameModel gameModel = _gameModels[gameController.id];
			gameModels.Add(gameModel);
		}
		// Bubble sort into descending tower height; the outer loop runs once per model, which is
		// enough passes to finish.
		for (int j = 0; j < gameModels.Count; j++) {
			for (int i = 0; i < gameModels.Count-1; i++) {
				if (gameModels[i].GetDataModel<TowerHeightModel>("TOWER_HEIGHT").value < gameModels[i+1].GetDataModel<TowerHeightModel>("TOWER_HEIGHT").value) {
					GameModel temp = gameModels[i+1];
					gameModels[i+1] = gameModels[i];
					gameModels[i] = temp;
				}
			}
		}

		// Equal heights share a rank and the next rank skips ahead: heights 10, 8, 8, 5 give ranks
		// 1, 2, 2, 4, because rankCount keeps counting through ties.
		int rank = 0;
		int rankCount = 1;
		// float.MaxValue makes the first model always take rank 1.
		float prevHeightModelValue = float.MaxValue;
		for (int i = 0; i < gameModels.Count; i++) {
			float currentHeightModelValue = gameModels[i].GetDataModel<TowerHeightModel>("TOWER_HEIGHT").value;
			if (currentHeightModelValue != prevHeightModelValue) {
				rank = rankCount;
			}
			prevHeightModelValue = currentHeightModelValue;
			gameModels[i].GetDataModel<DataModelInt>("RANK").value = rank;
			rankCount++;
		}
	}

	protected override void _UpdateMatchRank (int rank = 1) {
		// The rank is adjusted by the countdown-based helper before the base class applies it.
		rank = _UpdateMatchRankBasedOnCountDown(rank);
		base._UpdateMatchRank(rank);
	}

	protected override float _GetMatchResultValue (string id) {
		return _gameModels[id].GetDataModel<TowerHeightModel>("TOWER_HEIGHT").value;
	}

}
