public interface IHUDInjectable : IInjectable
{
    void SetHud(AbstractHUD hud);
}
