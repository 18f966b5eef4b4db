/*
 * Race variant of the timed single-player controller. Each update copies the remaining time into
 * the injected game stats, when present. For the first game controller, it starts the countdown
 * once tower height reaches the target and stops it while the height is below. For example, with a
 * target of 20, a height of 20 starts the countdown and 19.9 stops it.
 */
using UnityEngine;
using DG.Tweening;

public class SinglePlayerRaceGameModePlayController : SinglePlayerTimeGameModePlayController, IGameStatsInjectable
{
	private DataModelFloat _targetHeightModel;
	private GameStats _gameStats;
	
	public SinglePlayerRaceGameModePlayController(DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, DataModelFloat timeModel, DataModelFloat timeLeftModel, DataModelFloat targetHeightModel):base(highestTowerModel, lowestTowerModel, timeModel, timeLeftModel){
		_targetHeightModel = targetHeightModel;
	}
	
	public void SetGameStats(GameStats gameStats){
		_gameStats = gameStats;
	}
	
	public override void UpdateController ()
	{
		base.UpdateController ();
		if(_gameStats != null){
			_gameStats.timeLeft.value = _timeLeftModel.value;
		}
		AbstractGameController abstractGameController = _gameControllers [0];
		GameModel gameModel = _gameModels [abstractGameController.id];
		TowerHeightModel TowerHeightModel = gameModel.GetDataModel<TowerHeightModel> ("TOWER_HEIGHT");
		
		if (TowerHeightModel.value >= _targetHeightModel.value) {
			_StartCountDown(abstractGameController, true);
		} else if(TowerHeightModel.value < _targetHeightModel.value){
			_StopCountDown(abstractGameController);
		}
	}
}
