public interface ILocalGameInjectable : IInjectable
{
    void SetLocalGamePlayController(LocalGamePlayController localGamePlayController);
}
