public interface IForegroundLayerInjectable : IInjectable
{
    void SetForegroundLayer(int foregroundLayer);
}
