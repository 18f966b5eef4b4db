public interface IGamePlayRuleInjectable : IInjectable
{
    void SetGamePlayRule(AbstractGamePlayRule gamePlayRule);
}
