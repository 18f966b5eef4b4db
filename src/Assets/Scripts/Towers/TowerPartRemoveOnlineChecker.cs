/// <summary>
/// Ignores position and camera, so a part is kept while any game object remains.
/// </summary>
public class TowerPartRemoveOnlineChecker : TowerPartRemoveChecker {

  public TowerPartRemoveOnlineChecker() {
  }

  public override bool CheckTowerPart(TowerPart towerPart) {
    // The tower part is removed once all of its game objects have been removed
    return !towerPart.hasGameObject;
  }
}
