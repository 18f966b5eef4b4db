/*
 * Shakes the camera container, which becomes the shake target once it is injected through
 * SetCameraContainer.
 */
using UnityEngine;

public class CameraShakeEffect : AbstractShakeEffect, ICameraContainerInjectable, IInjectable
{
    public CameraShakeEffect(Vector2 shakeAmount, float duration, bool instant = true, string target = null) : base(shakeAmount, duration, instant, target)
    {

    }

    public void SetCameraContainer(GameObject cameraContainer)
    {
        _target = cameraContainer;
    }

    public override AbstractEffect Clone()
    {
        return new CameraShakeEffect(_shakeAmount, _duration, instant, target);
    }

    /// <summary>
    /// Returns the container to local zero rather than to the position recorded at start, so after
    /// a shake ends or is cut short the camera sits at its container's origin.
    /// </summary>
    protected override void _PlaceAtInitialPositions()
    {
        if (_target != null)
        {
            _target.transform.localPosition = Vector3.zero;
        }
    }
}
