/// <summary>
/// Draws from a random sequence whose seed can be read and set, so that every player of an online match gets the same sequence.
/// </summary>
public interface ISeedable
{
	int seed { get; set; }
}
