/// <summary>
/// Can be put back in its starting state, e.g. a factory before the next game of a match.
/// </summary>
public interface IResettable
{
	void Reset();
}
