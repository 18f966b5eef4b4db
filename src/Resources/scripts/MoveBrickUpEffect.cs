/// <summary>
/// Raises the current brick to 16 above the tower's height unless it is already higher, with
/// collisions off while it rises. It ends when BrickControl reports movedUp or when the brick is
/// removed. _Cleanup drops both listeners and still raises complete if cleanup comes mid-move. With
/// a tower height of 10 the target is 26: a brick at y 30 ends at once, and one at y 5 is moved up.
/// </summary>
public class MoveBrickUpEffect : AbstractEffect, IBrickControlInjectable, IBrickInjectable, IInjectable, ITowerInjectable
{
    private const float Y_OFFSET = 16f;
    private BrickControl _brickControl;
    private Brick _brick;
    private Tower _tower;

    public MoveBrickUpEffect() : base()
    {
    }

    protected override void _Cleanup()
    {
        if (_brickControl != null)
        {
            _brickControl.movedUp -= _HandleBrickMovedUp;
        }
        if (_brick != null)
        {
            _brick.remove -= _HandleBrickRemoved;
        }
        // If the move was cut short, complete is raised here so listeners still receive it.
        if (_started && !_completed)
        {
            _OnComplete();
        }
    }

    public void SetBrickControl(BrickControl brickControl)
    {
        _brickControl = brickControl;
    }

    public void SetTower(Tower tower)
    {
        _tower = tower;
    }

    public void SetBrick(Brick brick)
    {
        _brick = brick;
    }

    public override AbstractEffect Clone()
    {
        return new MoveBrickUpEffect();
    }

    protected override void _Start()
    {
        if (_brick != null && _brick.hasGameObject && _tower != null)
        {
            float height = _tower.height + Y_OFFSET;

            if (_brick.y > height)
            {
                _CompleteAndFinish();
            }
            else
            {
                _brick.allowCollision = false;

                _brickControl.movedUp += _HandleBrickMovedUp;
                _brick.remove += _HandleBrickRemoved;

                _brickControl.MoveUp(height);
            }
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

    private void _HandleBrickRemoved(WorldObject worldObject)
    {
        // The brick is gone, so the handler unsubscribes itself from the object it heard.
        worldObject.remove -= _HandleBrickRemoved;
        _CompleteAndFinish();
    }
}
