public interface IInputActionLayerInjectable : IInjectable
{
    void SetInputActionLayer(InputActionLayer inputActionLayer);
}
