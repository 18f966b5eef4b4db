public interface IGameModelInjectable : IInjectable
{
    void SetGameModel(GameModel gameModel);
}
