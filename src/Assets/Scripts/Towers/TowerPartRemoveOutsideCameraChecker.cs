/*
 * Decides removal by camera view: an off-screen part is removed only if it is a falling brick,
 * otherwise it is flagged as out of screen. The flag is cleared when the part is back in view. The
 * height rule of the base class is not applied here. The camera arrives through SetZoomableCamera
 * and is read on every check.
 */
using UnityEngine;

public class TowerPartRemoveOutsideCameraChecker : TowerPartRemoveChecker, IInjectable, IZoomableCameraInjectable {
  protected ZoomableCamera _zoomableCamera;

  public TowerPartRemoveOutsideCameraChecker() {
  }

  public override bool CheckTowerPart(TowerPart towerPart) {
    if (_IsTowerPartOutOfScreen(towerPart)) {
      if (_IsTowerPartToBeRemoved(towerPart)) {
        return true;
      }
      towerPart.outOfScreen = true;
    } else {
      towerPart.outOfScreen = false;
    }
    
    return false;
  }

  public void SetZoomableCamera(ZoomableCamera zoomableCamera) {
    _zoomableCamera = zoomableCamera;
  }

  protected virtual bool _IsTowerPartOutOfScreen(TowerPart towerPart) {
    // An offset of 0 tests against the bare view; any result other than NONE counts as off screen.
    string outCamera = BrickOutOfCameraHelper.CheckBrickOutOfCamera(towerPart, _zoomableCamera, 0f);
    return outCamera != "NONE";
  }

  protected virtual bool _IsTowerPartToBeRemoved(TowerPart towerPart) {
    return towerPart is Brick && towerPart.isFalling;
  }
}
