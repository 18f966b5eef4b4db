/// <summary>
/// Anything that holds on to listeners, objects or other resources and has to let go of them when it is done.
/// </summary>
public interface ICleanup
{
	void Cleanup();
}
