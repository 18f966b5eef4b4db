public interface IBrickPickerInjectable : IInjectable
{
    void SetBrickPicker(IBrickPicker brickPicker);
}
