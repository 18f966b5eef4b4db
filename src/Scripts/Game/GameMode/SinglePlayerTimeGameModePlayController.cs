/*
 * Counts time left down by each frame's deltaTime while no countdown is running, and fails once it
 * reaches zero or below. For example, 0.01 s left minus a 0.016 s frame gives -0.006, which
 * triggers _OnFail.
 */
using UnityEngine;

public class SinglePlayerTimeGameModePlayController : SinglePlayerGameModePlayController {
	
	protected DataModelFloat _timeLeftModel;
	
	public SinglePlayerTimeGameModePlayController(DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel, DataModelFloat timeModel, DataModelFloat timeLeftModel):base(timeModel, highestTowerModel, lowestTowerModel){
		_timeLeftModel = timeLeftModel;
	}
	
	public override void UpdateController ()
	{
		base.UpdateController ();
		if(!_countingDown){
			_timeLeftModel.value -= Time.deltaTime;
		}
		
		if(_timeLeftModel.value <= 0f){
			_OnFail();
		}
	}
}
