/// <summary>
/// Base for updatable, cleanable objects that hold a rush line height model and a highest tower
/// model; Cleanup and Update do nothing until a subclass overrides them.
/// </summary>
public abstract class AbstractRushLineHeightController : ICleanup, IUpdatable
{
	protected DataModelFloat _rushLineHeightModel;
	protected DataModelFloat _highestTowerModel;
	
	public AbstractRushLineHeightController(DataModelFloat rushLineHeightModel, DataModelFloat highestTowerModel)
	{
		_rushLineHeightModel = rushLineHeightModel;
		_highestTowerModel = highestTowerModel;
	}

	public virtual void Cleanup()
	{
	}
	
	public virtual void Update()
	{
	}
}
