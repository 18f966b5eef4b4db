/*
 * Uses the same off-screen test as its base, but passes the offset given at construction to the
 * camera helper instead of zero; the removal rule is inherited.
 */
using UnityEngine;

public class TowerPartRemoveOutsideCameraWithOffsetChecker : TowerPartRemoveOutsideCameraChecker {
  private float _offset;

  public TowerPartRemoveOutsideCameraWithOffsetChecker(float offset) {
    _offset = offset;
  }

  protected override bool _IsTowerPartOutOfScreen(TowerPart towerPart) {
    string outCamera = BrickOutOfCameraHelper.CheckBrickOutOfCamera(towerPart, _zoomableCamera, _offset);
    return outCamera != "NONE";
  }
}
