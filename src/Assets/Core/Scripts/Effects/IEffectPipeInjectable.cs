public interface IEffectPipeInjectable : IInjectable
{
    void SetEffectPipe(EffectPipe effectPipe);
}
