/// <summary>
/// Lifts the current brick to 4 below the camera's top edge with collisions off, and completes and
/// finishes when BrickControl reports movedUp. With the camera top at 20, the brick is sent to 16
/// over a move time of 1. A missing brick, or one without a game object, ends the effect at once.
/// </summary>
public class MoveBrickToTopEffect : AbstractEffect, IBrickControlInjectable, IBrickInjectable, IInjectable, IZoomableCameraInjectable
{
    private const float _TOP_OFFSET = 4f;
    private const float _MOVE_TIME = 1f;
    private BrickControl _brickControl;
    private Brick _brick;
    private ZoomableCamera _zoomableCamera;

    public MoveBrickToTopEffect() : base()
    {
    }

    protected override void _Cleanup()
    {
        if (_brickControl != null)
        {
            _brickControl.movedUp -= _HandleBrickMovedUp;
        }
    }

    public void SetBrickControl(BrickControl brickControl)
    {
        _brickControl = brickControl;
    }

    public void SetBrick(Brick brick)
    {
        _brick = brick;
    }

    public void SetZoomableCamera(ZoomableCamera zoomableCamera)
    {
        _zoomableCamera = zoomableCamera;
    }

    public override AbstractEffect Clone()
    {
        return new MoveBrickToTopEffect();
    }

    protected override void _Start()
    {
        if (_brick != null && _brick.hasGameObject)
        {
            float height = _zoomableCamera.top - _TOP_OFFSET;
            // Collision stays off until _HandleBrickMovedUp turns it back on, so the brick cannot
            // collide while rising.
            _brick.allowCollision = false;
            _brickControl.movedUp += _HandleBrickMovedUp;
            _brickControl.MoveUp(height, _MOVE_TIME);
        }
        else
        {
            _CompleteAndFinish();
        }
    }

    private void _HandleBrickMovedUp()
    {
        _brick.allowCollision = true;
        _brickControl.movedUp -= _HandleBrickMovedUp;
        _CompleteAndFinish();
    }
}
