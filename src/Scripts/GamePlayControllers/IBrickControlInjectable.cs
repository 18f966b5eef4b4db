public interface IBrickControlInjectable : IInjectable
{
    void SetBrickControl(BrickControl brickControl);
}
