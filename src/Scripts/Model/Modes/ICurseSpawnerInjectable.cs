public interface ICurseSpawnerInjectable : IInjectable
{
	void SetCurseSpawner(AbstractCurseSpawner curseSpawner);
}
