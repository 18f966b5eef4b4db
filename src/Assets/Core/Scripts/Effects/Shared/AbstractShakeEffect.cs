/*
 * Jitters a target's local position each frame, within plus or minus the shake amount per axis,
 * around where the target stood at start. When the duration runs out, it restores that position
 * and completes. Subclasses supply the target.
 */
using UnityEngine;

public abstract class AbstractShakeEffect : AbstractEffect, IUpdatable
{
    protected GameObject _target;
    protected Vector2 _shakeAmount;
    protected float _duration;

    private float _timeLeft;
    private Vector3 _initialPosition;


    public AbstractShakeEffect(Vector2 shakeAmount, float duration, bool instant = true, string target = null) : base(instant, target)
    {
        _shakeAmount = shakeAmount;
        _duration = duration;
    }

    protected override void _Cleanup()
    {
        // Only an interrupted shake needs restoring, because a finished one was already put back
        // by _StopEffect.
        if (_started == true && _finished == false)
        {
            _PlaceAtInitialPositions();
        }
    }

    public void Update()
    {
        _timeLeft -= Time.deltaTime;

        // A negative duration shakes without end until _StopEffect is called.
        if (_timeLeft > 0 || _duration < 0)
        {
            _PlaceAtRandomPositions();
        }
        else
        {
            _StopEffect();
        }
    }

    protected override void _Start()
    {
        if (_target == null)
        {
            throw new System.Exception("_target can not be null");
        }

        _initialPosition = _target.transform.localPosition;
        _timeLeft = _duration;
    }

    protected void _StopEffect()
    {
        _timeLeft = 0;

        _PlaceAtInitialPositions();
        _CompleteAndFinish();
    }

    private void _PlaceAtRandomPositions()
    {
        // E.g. a shake amount of (0.2, 0.1) moves x by up to 0.2 and y by up to 0.1 in either
        // direction, always measured from the initial position, so offsets never accumulate.
        float shakeX =  Random.Range(-_shakeAmount.x, _shakeAmount.x);
        float shakeY =  Random.Range(-_shakeAmount.y, _shakeAmount.y);

        Vector3 newPosition = _initialPosition;
        newPosition.x += shakeX;
        newPosition.y += shakeY;

        _target.transform.localPosition = newPosition;
    }

    protected virtual void _PlaceAtInitialPositions()
    {
        if (_target != null)
        {
            Vector3 newPosition = _initialPosition;

            _target.transform.localPosition = newPosition;
        }
    }
}
