/// <summary>
/// Makes spell line spawners whose lines sit offset units above the top of the tower and then move down towards it
/// (after moveDownDelay seconds, at least at dropSpeed units a second).
/// </summary>
public class MoveDownSpellContainerSpawnerFactory : SpellContainerSpawnerFactory
{
	private float _dropSpeed;
	private float _moveDownDelay;

	public MoveDownSpellContainerSpawnerFactory(float dropSpeed, float moveDownDelay, float offset, float offsetPerExtraGame = 0f) : base(offset, -1, offsetPerExtraGame)
	{
		_dropSpeed = dropSpeed;
		_moveDownDelay = moveDownDelay;
	}

	public override SpellContainerSpawner CreateSpellContainerSpawner(TowerHeightModel towerHeightModel, int gameCount)
	{
		return new MoveDownSpellContainerSpawner(towerHeightModel, _dropSpeed, _moveDownDelay, _GetOffset(gameCount));
	}
}
