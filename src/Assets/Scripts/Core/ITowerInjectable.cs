public interface ITowerInjectable : IInjectable
{
    void SetTower(Tower tower);
}
