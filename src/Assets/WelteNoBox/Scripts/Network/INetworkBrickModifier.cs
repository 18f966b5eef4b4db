/// <summary>
/// Marks a brick modifier that is shown on the other players' copies of the brick in an online match: the network
/// brick sends its type name and the other side makes one with its parameterless constructor.
/// </summary>
public interface INetworkBrickModifier
{
}
