/// <summary>
/// Makes the curse spawner that casts curses (dark spells) on a player, watching that player's game model.
/// </summary>
public interface ICurseSpawnerFactory
{
	AbstractCurseSpawner CreateCurseSpawner(GameModel gameModel);
}
