/*
 * Multiplayer play state built on the base countdown logic. Each frame it also ticks the
 * drop-speed controller, and its rule check refreshes the highest and lowest tower models from
 * players still playing. Every added controller is watched for state changes: when any one of them
 * enters ROOF, all controllers stop their world curse spawners. On disable, players without a
 * match rank (-1) are sorted by a per-mode result value and ranked, and ties share a rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiPlayerGameModePlayController : GameModePlayController {

	private DropSpeedController _dropSpeedController;
	
	public MultiPlayerGameModePlayController(DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, DropSpeedController dropSpeedController) : base(highestTowerModel, lowestTowerModel) {
		_dropSpeedController = dropSpeedController;
	}

	public override void Cleanup () {
		foreach (AbstractGameController gameController in _gameControllers) {
			gameController.stateChange -= _HandleGameControllerStateChange;
		}
		
		base.Cleanup ();
	}
	
	public override void UpdateController () {
		base.UpdateController ();

		_dropSpeedController.Update ();
	}
	
	/// <summary>
	/// Subscribing here lets Cleanup unsubscribe from every controller in _gameControllers.
	/// </summary>
	public override void AddGameController (AbstractGameController gameController) {
		base.AddGameController (gameController);
		
		gameController.stateChange += _HandleGameControllerStateChange;
	}
	
	protected override void _CheckGamePlayRules () {
		base._CheckGamePlayRules ();
		
		int unfinishedPlayers = 0;
		
		foreach (AbstractGameController gameController in _gameControllers) {
			if (!gameController.finished) {
				unfinishedPlayers ++;
			}
		}
		
		// Heights are refreshed only while at least two players are unfinished, or at any time in
		// a single-player game. Once one multiplayer player remains, the models keep their last
		// values.
		if (unfinishedPlayers > 1 || _gameControllers.Count == 1) {
			float highest = float.MinValue;
			float lowest = float.MaxValue;
			
			foreach (AbstractGameController gameController in _gameControllers) {
				if (!gameController.finished) {
					GameModel gameModel = _gameModels[gameController.id];
					
					TowerHeightModel towerHeightModel = gameModel.GetDataModel("TOWER_HEIGHT") as TowerHeightModel;
					
					if (towerHeightModel.value > highest) {
						highest = towerHeightModel.value;
					}
					
					if (towerHeightModel.value < lowest) {
						lowest = towerHeightModel.value;
					}
				}
			}
			
			_highestTowerModel.value = highest;
			_lowestTowerModel.value = lowest;
		}
	}
	
	/// <summary>
	/// Uses competition ranking. Results are sorted highest value first, and currentRank goes up by
	/// one at each position. rank only jumps to currentRank when a value differs from the one
	/// before it. For example, values 9, 9, 5 starting at rank 1 give ranks 1, 1, 3. Players who
	/// already had a rank are neither changed nor counted.
	/// </summary>
	protected override void _UpdateMatchRank (int rank = _RANK_1) {
		List<GameModeMatchResultData> matchResults = new List<GameModeMatchResultData>();
		
		foreach (AbstractGameController gameController in _gameControllers) {
			GameModel gameModel = _gameModels[gameController.id];
			DataModelInt matchRankModel = gameModel.GetDataModel<DataModelInt>("MATCH_RANK");
			
			if (matchRankModel.value == -1) {
				matchResults.Add(new GameModeMatchResultData(gameController.id, _GetMatchResultValue(gameController.id)));
			}
		}
		
		matchResults.Sort(delegate (GameModeMatchResultData result1, GameModeMatchResultData result2) { return _SortMatchResult(result1, result2);});

		int currentRank = rank;

		// With this sentinel, the first result always takes the starting rank.
		float lastValue = float.MinValue;

		foreach (GameModeMatchResultData matchResult in matchResults) {

			if (matchResult.value != lastValue) {
				rank = currentRank;
			}

			lastValue = matchResult.value;

			GameModel gameModel = _gameModels[matchResult.id];
			DataModelInt matchRankModel = gameModel.GetDataModel<DataModelInt>("MATCH_RANK");
			matchRankModel.value = rank;

			currentRank ++;
		}
	}
	
	/// <summary>
	/// Gives ranks first to controllers whose countdown finished, in finish order, and then to
	/// those whose countdown is still running, in start order. It returns the next free rank. A
	/// controller that already holds a different rank keeps it, and the counter does not advance
	/// for that controller.
	/// </summary>
	protected int _UpdateMatchRankBasedOnCountDown (int rank = _RANK_1) {
		foreach (AbstractGameController gameController in _gameControllersWithCountDownFinished) {
			if (_SetRank(gameController.id, rank)) {
				rank ++;
			}
		}

		foreach (AbstractGameController gameController in _countDownEffects.Keys) {
			if (_SetRank (gameController.id, rank)) {
				rank ++;
			}
		}
		
		return rank;
	}
	
	/// <summary>
	/// Writes the rank only when the model is unranked (-1) or already holds that same rank. It
	/// returns whether it wrote, so callers advance their counter only on success.
	/// </summary>
	protected bool _SetRank(string id, int rank) {
		GameModel gameModel = _gameModels [id];
		
		DataModelInt matchRankModelForFirst = gameModel.GetDataModel<DataModelInt>("MATCH_RANK");
		
		if (matchRankModelForFirst.value == -1 || matchRankModelForFirst.value == rank) {
			matchRankModelForFirst.value = rank;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Sorts in descending order: the larger value returns -1, so it comes first.
	/// </summary>
	protected int _SortMatchResult(GameModeMatchResultData result1, GameModeMatchResultData result2) {
		if (result1.value > result2.value) {
			return -1;
		} else if (result1.value < result2.value) {
			return 1;
		} else {
			return 0;
		}
	}
	
	/// <summary>
	/// Value used to order unranked players. The base gives every player 0, so all of them tie.
	/// </summary>
	protected virtual float _GetMatchResultValue(string id) {
		return 0f;
	}

	private void _HandleGameControllerStateChange (string state, string previousState) {
		if (state == "ROOF") {
			foreach (AbstractGameController gameController in _gameControllers) {
				gameController.StopWorldCurseSpawner();
			}
		}
	}
}
