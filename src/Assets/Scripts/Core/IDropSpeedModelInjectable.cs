public interface IDropSpeedModelInjectable : IInjectable
{
    void SetDropSpeedModel(DataModelFloat dropSpeedModel);
}
