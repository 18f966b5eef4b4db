/// <summary>
/// Updated once a frame by its owner.
/// </summary>
public interface IUpdatable
{
	void Update();
}
