public interface IWorldCurseSpawnerInjectable : IInjectable
{
    void SetWorldCurseSpawner(WorldCurseSpawner worldCurseSpawner);
}
