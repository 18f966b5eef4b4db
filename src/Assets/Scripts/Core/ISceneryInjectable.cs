public interface ISceneryInjectable : IInjectable
{
    void SetScenery(Scenery[] sceneryCollection);
}
