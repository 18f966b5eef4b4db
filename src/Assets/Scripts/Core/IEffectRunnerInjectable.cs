public interface IEffectRunnerInjectable : IInjectable
{
    void SetEffectRunner(EffectRunner effectRunner);
}
