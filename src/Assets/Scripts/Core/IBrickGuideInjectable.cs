public interface IBrickGuideInjectable : IInjectable
{
    void SetBrickGuide(BrickGuide brickGuide);
}
