public interface IWorldIdInjectable : IInjectable
{
    void SetWorldId(int worldId);
}
