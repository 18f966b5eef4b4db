/*
 * Shakes the camera container from the start of the effect until the brick collides or is removed.
 * _Start stores the container's local position, listens to the brick's collisionEnter and remove
 * events, and completes at once so the shake runs alongside later effects. Update then jitters the
 * position each frame, and _Stop restores it and finishes. _Cleanup drops the listeners and also
 * restores the position if the shake was still running.
 */
using UnityEngine;

public class BrickCameraShakeEffect : AbstractEffect, IBrickInjectable, ICameraContainerInjectable, IInjectable, IUpdatable
{
    private const float SHAKE_AMOUNT = 0.05f;
    private Brick _brick;
    private GameObject _cameraContainer;
    private Vector3 _initialPosition;

    public BrickCameraShakeEffect() : base()
    {
    }

    protected override void _Cleanup()
    {
        _RemoveEventListeners();

        if (_started && !_finished)
        {
            _cameraContainer.transform.localPosition = _initialPosition;
        }
    }

    public void SetBrick(Brick brick)
    {
        _brick = brick;
    }

    public void SetCameraContainer(GameObject cameraContainer)
    {
        _cameraContainer = cameraContainer;
    }

    public void Update()
    {
        if (!_finished)
        {
            // Each offset is drawn fresh around the stored position, not added to the previous
            // one, so the camera stays within 0.05 of it on each axis.
            var xPos = Random.Range(-SHAKE_AMOUNT, SHAKE_AMOUNT);
            var yPos = Random.Range(-SHAKE_AMOUNT, SHAKE_AMOUNT);

            _cameraContainer.transform.localPosition =
                _initialPosition + new Vector3(xPos, yPos);
        }
    }

    public override AbstractEffect Clone()
    {
        return new BrickCameraShakeEffect();
    }

    protected override void _Start()
    {
        _initialPosition = _cameraContainer.transform.localPosition;
        _brick.collisionEnter += _HandleBrickCollisionEnter;
        _brick.remove += _HandleWorldObjectRemoved;
        _OnComplete();
    }

    protected void _Stop()
    {
        _cameraContainer.transform.localPosition = _initialPosition;
        _OnFinish();
    }

    protected void _RemoveEventListeners()
    {
        if (_brick != null)
        {
            _brick.collisionEnter -= _HandleBrickCollisionEnter;
            _brick.remove -= _HandleWorldObjectRemoved;
        }
    }

    private void _HandleWorldObjectRemoved(WorldObject worldObject)
    {
        // The remove event passes a WorldObject, so only this brick's removal stops the shake.
        if (worldObject == _brick)
        {
            _RemoveEventListeners();
            _Stop();
        }
    }

    private void _HandleBrickCollisionEnter(Brick brick, Collision2D collision2D)
    {
        _RemoveEventListeners();
        _Stop();
    }
}
