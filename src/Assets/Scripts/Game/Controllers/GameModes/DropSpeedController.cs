/*
 * Recomputes the drop speed model on every Update from a start speed, the highest tower value and
 * a dead player count. That count grows by one each time an added compare condition fires success.
 * Cleanup unsubscribes from all those conditions.
 */
using System.Collections.Generic;

public class DropSpeedController : ICleanup, IUpdatable
{
	public const int SPEED_PER_TOWER_HEIGHT = 10;
	public const int SPEED_PER_DEAD_PLAYER = 2;
	
	public bool useTowerHeight = true;
	public bool useDeadPlayerCount = true;
	public float speedPerDeadPlayer = SPEED_PER_TOWER_HEIGHT;
	public float speedPerTowerHeight = SPEED_PER_DEAD_PLAYER;
		
	protected DataModelFloat _dropSpeedModel;
	protected DataModelFloat _highestTowerModel;

	protected int _deadPlayerCount;
	private float _startSpeed;

	protected Dictionary<string, CompareConditionInt> _compareConditions = new Dictionary<string, CompareConditionInt>();

	public DropSpeedController(DataModelFloat dropSpeedModel, DataModelFloat highestTowerModel, float startSpeed)
	{
		_dropSpeedModel = dropSpeedModel;
		_highestTowerModel = highestTowerModel;

		_startSpeed = startSpeed;
		
		_deadPlayerCount = 0;
	}

	public void Cleanup()
	{
		// Entries stay in the dictionary; only the handlers are removed.
		foreach(CompareConditionInt compareCondition in _compareConditions.Values)
		{
			compareCondition.success -= _HandleCompareConditionSuccess;
		} 
	}
	
	public virtual void Update()
	{
		// Example: start speed 5, highest tower 40, one dead player gives 5 + 40 / 10 + 1 * 2 =
		// 11.
		float value = _startSpeed;
		
		if(useTowerHeight)
		{
			value += _highestTowerModel.value / SPEED_PER_TOWER_HEIGHT;
		}
		
		if (useDeadPlayerCount)
		{
			value += _deadPlayerCount * SPEED_PER_DEAD_PLAYER;
		}
		
		_dropSpeedModel.value = value;
	}

	public void AddCompareCondition(string id, CompareConditionInt compareCondition)
	{
		// A duplicate id makes Dictionary.Add throw before the handler is attached.
		_compareConditions.Add(id, compareCondition);
		compareCondition.success += _HandleCompareConditionSuccess;
	}

	private void _HandleCompareConditionSuccess(AbstractCondition condition)
	{
		_deadPlayerCount++;
	}
}
