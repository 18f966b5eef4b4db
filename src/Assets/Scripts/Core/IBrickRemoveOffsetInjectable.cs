public interface IBrickRemoveOffsetInjectable : IInjectable
{
    void SetBrickRemoveOffset(float brickRemoveOffset);
}
