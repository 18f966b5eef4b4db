/*
 * Tweens the camera's top edge up by a given height over a default time of 1.5, moving the bottom
 * so the span measured at construction is kept. The target is read when the effect starts, so it
 * is the current top plus the height. With waitUntilComplete false, the effect completes at once
 * and finishes when the tween ends; otherwise both happen at the end.
 */
using DG.Tweening;

public class MoveCameraUpEffect : AbstractEffect {
    private ZoomableCamera _zoomableCamera;
    private float _cameraTop;
    private float _cameraBottom;
    private float _startDiff;
    private float _height;
    private bool _waitUntilComplete;
    private float _moveUpTime;

    public MoveCameraUpEffect(ZoomableCamera zoomableCamera, float height, bool waitUntilComplete = true, float moveUpTime = 1.5f) : base() {
        _zoomableCamera = zoomableCamera;
        _cameraTop = _zoomableCamera.top;

        _cameraBottom = _zoomableCamera.bottom;
        _startDiff = _cameraTop - _cameraBottom;

        _height = height;
        _waitUntilComplete = waitUntilComplete;
        _moveUpTime = moveUpTime;
    }

    // Override
    protected override void _Cleanup() {
        DoTweenUtil.CleanupTweens(this);
        base._Cleanup();
    }

    protected override void _Start() {
        _cameraTop = _zoomableCamera.top; // The camera might have moved since the last time we checked
        // Example: a top of 10 at start and a height of 5 tween to 15; with a span of 8, the
        // bottom ends at 7.
        DoTweenUtil.AddTween(this, DOTween.To(() => _cameraTop, x => _cameraTop = x, _zoomableCamera.top + _height, _moveUpTime).SetEase(Ease.InOutQuad).OnUpdate(_HandleTweenUpdate).OnComplete(_HandleTweenComplete));

        if (!_waitUntilComplete) {
            _OnComplete();
        }
    }

    // Private Methods
    private void _HandleTweenUpdate() {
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
