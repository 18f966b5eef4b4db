public interface IBrickEffectContainerInjectable : IInjectable
{
    void SetBrickEffectContainer(BrickEffectContainer brickEffectContainer);
}
