public interface IGameDataInjectable : IInjectable
{
    void SetGameData(GameData gameData);
}
