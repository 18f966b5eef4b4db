/// <summary>
/// Makes the spawner of the spell lines of one game controller: a line every offset units up the tower, at most
/// maxSpawnCount lines (-1: no limit). With more games side by side the lines lie offsetPerExtraGame further apart
/// for each game beyond the first.
/// </summary>
public class SpellContainerSpawnerFactory
{
  protected float _offset;
  protected int _maxSpawnCount;
  protected float _offsetPerExtraGame;

  public SpellContainerSpawnerFactory(float offset, int maxSpawnCount = -1, float offsetPerExtraGame = 0f)
  {
    _offset = offset;
    _maxSpawnCount = maxSpawnCount;
    _offsetPerExtraGame = offsetPerExtraGame;
  }

  public virtual SpellContainerSpawner CreateSpellContainerSpawner(TowerHeightModel towerHeightModel, int gameCount)
  {
    return new SpellContainerSpawner(towerHeightModel, _GetOffset(gameCount), _maxSpawnCount);
  }

  protected float _GetOffset(int gameCount)
  {
    return _offset + _offsetPerExtraGame * System.Math.Max(0, gameCount - 1);
  }
}
