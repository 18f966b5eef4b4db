public interface IFinishMessageResourceIdInjectable : IInjectable
{
    void SetFinishMessageResourceId(string finishMessageResourceId);
}
