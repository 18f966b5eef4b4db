public interface IGameSetupInjectable : IInjectable
{
    void SetGameSetup(GameSetupModel gameSetup);
}
