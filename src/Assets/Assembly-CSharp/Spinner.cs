#define IGNORE_CASE

#if UNITY_EDITOR
#define RELEASE
#endif

using UnityEngine;
using System;
using DG.Tweening;

public class Spinner : WBMonoBehaviour
{
    const float _TIME = 0.6f;
    const float _FEED_FORWARD_TIME = 0.2f;
    const float _ROTATION_TIME = 0.45f;

    Tweener _tweener;

    Timer _timer;

    float _prevRotation;

    bool _active = true;

    void Start()
    {
        _Rotate();
    }

    /////////////////////
    #region ICleanup

    public override void Cleanup()
    {
        _CleanupTweener();
        _CleanupTimer();
    }

    /////////////////////
    #endregion ICleanup

    void _CleanupTimer()
    {
        if (_timer != null )
        {
            _timer.complete -= _HandleTimerComplete;
            _timer = null;
        }
    }

    void _CleanupTweener()
    {
        if (_tweener != null && _tweener.IsActive())
        {
            _tweener.Kill();
        }
        _tweener = null;
    }

    #region IUpdatable

    public void Update()
    {
        if (_active)
        {
            if (_timer != null)
            {
                _timer.Update();
            }
        }
    }

    #endregion IUpdatable

    void _Rotate()
    {
        _CleanupTimer();

        float toRotation = transform.rotation.eulerAngles.z + 15;
        _prevRotation = transform.rotation.eulerAngles.z;

        _CleanupTweener();
        _tweener = DG.Tweening.DOTween.To(_UpdateBrickRotation, transform.rotation.eulerAngles.z, toRotation, _FEED_FORWARD_TIME).SetEase(DG.Tweening.Ease.InOutElastic).OnComplete(_HandleFeedForwardComplete);
    }

    void _UpdateBrickRotation(float rotation)
    {
        float rotationDiff = rotation - _prevRotation;
        transform.Rotate(0.0f, 0.0f, rotationDiff);
        _prevRotation = transform.rotation.eulerAngles.z;
    }

    void _HandleTimerComplete( Timer timer )
    {
        _CleanupTimer();
        _Rotate();
    }

    void _HandleFeedForwardComplete()
    {
        float toRotation = transform.rotation.eulerAngles.z - 15 - 90;

        _CleanupTweener();
        _tweener = DG.Tweening.DOTween.To(_UpdateBrickRotation, transform.rotation.eulerAngles.z, toRotation, _ROTATION_TIME).SetEase(DG.Tweening.Ease.InOutElastic).OnComplete(_HandleRotateComplete);
    }

    void _HandleRotateComplete()
    {
        _timer = new Timer(_TIME, false);
        _timer.complete += new Action<Timer>(_HandleTimerComplete);
    }
}
