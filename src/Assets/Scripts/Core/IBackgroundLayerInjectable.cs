public interface IBackgroundLayerInjectable : IInjectable
{
    void SetBackgroundLayer(int backgroundLayer);
}
