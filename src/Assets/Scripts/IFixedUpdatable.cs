/// <summary>
/// Updated once a physics step by its owner.
/// </summary>
public interface IFixedUpdatable
{
	void FixedUpdate();
}
