/*
 * Adds one removal case to the offset camera rule: an off-screen brick carrying the ghosts
 * modifier is removed even if it is not falling.
 */
using UnityEngine;

public class TowerPartRemoveCheckerSurvival : TowerPartRemoveOutsideCameraWithOffsetChecker {

  public TowerPartRemoveCheckerSurvival(float offset) : base(offset) {
  }

  protected override bool _IsTowerPartToBeRemoved(TowerPart towerPart) {
    if (base._IsTowerPartToBeRemoved(towerPart)) {
      return true;
    }

    return towerPart is Brick && ((Brick) towerPart).HasModifier<GhostsBrickModifier>();
  }
}
