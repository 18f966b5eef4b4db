/*
 * Tweens the camera back down to the top edge it had when this effect was built, moving the bottom
 * to keep the recorded height span. _Start re-reads the current top and tweens from it. With
 * waitUntilComplete false, the effect completes at once and finishes when the tween ends;
 * otherwise both happen at the end.
 */
using DG.Tweening;

public class MoveCameraDownEffect : AbstractEffect {
    private const float _MOVE_DOWN_TIME = 0.5513262f;
    private ZoomableCamera _zoomableCamera;
    private float _cameraTop;
    private float _startTop;
    private float _cameraBottom;
    private float _startDiff;
    private bool _waitUntilComplete;
    private float _moveDownTime;

    public MoveCameraDownEffect(ZoomableCamera zoomableCamera, bool waitUntilComplete = true, float moveDownTime = _MOVE_DOWN_TIME) : base() {
        _zoomableCamera = zoomableCamera;
        _cameraTop = _zoomableCamera.top;
        _startTop = _zoomableCamera.top;

        _cameraBottom = _zoomableCamera.bottom;
        _startDiff = _cameraTop - _cameraBottom;

        _waitUntilComplete = waitUntilComplete;
        _moveDownTime = moveDownTime;
    }

    // Override
    protected override void _Cleanup() {
        DoTweenUtil.CleanupTweens(this);
        base._Cleanup();
    }

    protected override void _Start() {
        _cameraTop = _zoomableCamera.top; // The camera might have moved since the last time we checked

        DoTweenUtil.AddTween(this, DOTween.To(() => _cameraTop, x => _cameraTop = x, _startTop, _moveDownTime).OnUpdate(_HandleTweenUpdate).OnComplete(_HandleTweenComplete).SetEase(Ease.InOutQuad));

        if (!_waitUntilComplete) {
            _OnComplete();
        }
    }

    // Private Methods
    private void _HandleTweenUpdate() {
        // Example: built at top 10 and bottom 0, then started at top 18; a midway top of 14 sets
        // the bounds to 14 and 4.
        _zoomableCamera.SetVerticalBounds(_cameraTop, _cameraTop - _startDiff);
    }

    private void _HandleTweenComplete() {
        if (_waitUntilComplete) {
            _CompleteAndFinish();
        } else {
            _OnFinish();
        }
    }
}
