/*
 * Reports a tower part for removal when it has no game object or its y is below -20.
 */
using UnityEngine;

public class TowerPartRemoveChecker {
  protected const float _REMOVE_Y = -20f;

  public TowerPartRemoveChecker() {
  }

  public virtual bool CheckTowerPart(TowerPart towerPart) {
    if (!towerPart.hasGameObject || towerPart.y < _REMOVE_Y) {
      return true;
    }

    return false;
  }
}
