/*
 * Shakes the camera container like its base class, but scales the shake for large bricks.
 * SetPlacedBrick must be called before start, because _Start reads the brick without a null check.
 */
using UnityEngine;

public class BrickPlacedCameraShakeEffect : CameraShakeEffect, IInjectable, IPlacedBrickInjectable
{
    private Brick _placedBrick;


    public BrickPlacedCameraShakeEffect(Vector2 shakeAmount, float duration, bool instant = true, string target = null) : base(shakeAmount, duration, instant, target)
    {

    }

    public override AbstractEffect Clone()
    {
        return new BrickPlacedCameraShakeEffect(_shakeAmount, _duration, instant, target);
    }

    public void SetPlacedBrick(Brick brick)
    {
        _placedBrick = brick;
    }

    protected override void _Start()
    {
        // A large brick doubles both shake offsets and lengthens the duration by half, e.g. (0.1,
        // 0.2) for 0.4 becomes (0.2, 0.4) for 0.6.
        if (_placedBrick.HasModifier<LargeBrickModifier>() == true)
        {
            _shakeAmount *= 2;
            _duration *= 1.5f;
        }

        base._Start();
    }
}
