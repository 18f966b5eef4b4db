public interface ISpawnedBrickInjectable : IInjectable
{
	void SetSpawnedBrick(Brick brick);
}
