public interface IFloorFactoryInjectable : IInjectable
{
    void SetFloorFactory(FloorFactory floorFactory);
}
