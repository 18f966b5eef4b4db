public interface IBackgroundsInjectable : IInjectable
{
    void SetBackgrounds(AbstractBackground[] backgrounds);
}
