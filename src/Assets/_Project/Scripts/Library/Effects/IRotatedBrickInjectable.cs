public interface IRotatedBrickInjectable : IInjectable
{
	void SetRotatedBrick(Brick brick);
}
