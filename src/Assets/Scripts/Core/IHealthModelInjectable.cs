public interface IHealthModelInjectable : IInjectable
{
    void SetHealthModel(DataModelInt healthModel);
}
