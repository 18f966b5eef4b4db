/// <summary>
/// Makes a curse spawner that casts each scripted curse once its condition (bricks spawned, tower height) is met.
/// With reUseCurses a reusable curse can come again once its condition has been undone.
/// </summary>
public class ScriptedCurseSpawnerFactory : ICurseSpawnerFactory
{
  private AbstractCurseSpawnStruct[] _curseSpawnStructs;
  private bool _reUseCurses;

  public ScriptedCurseSpawnerFactory(AbstractCurseSpawnStruct[] curseSpawnStructs, bool reUseCurses = false)
  {
    _curseSpawnStructs = curseSpawnStructs;
    _reUseCurses = reUseCurses;
  }

  public AbstractCurseSpawner CreateCurseSpawner(GameModel gameModel)
  {
    return new ScriptedCurseSpawner(gameModel, _curseSpawnStructs, _reUseCurses);
  }
}
