public interface IBrickInjectable : IInjectable
{
	void SetBrick(Brick brick);
}
