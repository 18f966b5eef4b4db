/// <summary>
/// Makes the drop speed controller of a game mode: bricks start falling at startSpeed and fall faster as the
/// highest tower grows (and, in multiplayer, as players drop out).
/// </summary>
public class DropSpeedControllerFactory
{
	private float _startSpeed;

	public DropSpeedControllerFactory(float startSpeed)
	{
		_startSpeed = startSpeed;
	}

	public DropSpeedController CreateDropSpeedController(DataModelFloat dropSpeedModel, DataModelFloat highestTowerModel)
	{
		return new DropSpeedController(dropSpeedModel, highestTowerModel, _startSpeed);
	}
}
