public interface IGameControllerInjectable : IInjectable
{
    void SetGameController(AbstractGameController gameController);
}
