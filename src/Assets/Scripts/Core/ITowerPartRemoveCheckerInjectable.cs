public interface ITowerPartRemoveCheckerInjectable : IInjectable
{
    void SetTowerPartRemoveChecker(TowerPartRemoveChecker towerPartRemoveChecker);
}
