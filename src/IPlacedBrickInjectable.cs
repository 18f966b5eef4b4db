public interface IPlacedBrickInjectable : IInjectable
{
	void SetPlacedBrick(Brick brick);
}
