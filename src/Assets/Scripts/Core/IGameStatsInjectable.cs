public interface IGameStatsInjectable : IInjectable
{
    void SetGameStats(GameStats gameStats);
}
