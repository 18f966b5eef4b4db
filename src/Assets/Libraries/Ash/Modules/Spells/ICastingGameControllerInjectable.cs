public interface ICastingGameControllerInjectable : IInjectable
{
    void SetCastingGameController(AbstractGameController gameController);
}
