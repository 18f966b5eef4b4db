public interface IGamePlayControllerInjectable : IInjectable
{
	void SetGamePlayController(AbstractGamePlayController gamePlayController);
}
