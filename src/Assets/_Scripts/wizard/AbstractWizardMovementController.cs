using UnityEngine;
using DG.Tweening;

/// <summary>
/// State machine controller that also owns the wizard object and plays the flip animation. Pausing
/// only stops state updates.
/// </summary>
public abstract class AbstractWizardMovementController : StateMachineFlowController
{
    private GameObject _gameObject;
    private bool _paused;
    private GameObject _rotateSprite;
    private Animator _rotateSpriteAnimator;
    private AnimationEventHandler _rotateSpriteAnimationEventHandler;
    private Tweener _flipTween;

    public AbstractWizardMovementController(GameObject wizardObject) : base() {
        _gameObject = wizardObject;

        _rotateSprite = WBTools.FindChildByName(_gameObject, "RotateSprite");
        _rotateSpriteAnimationEventHandler = _rotateSprite.GetComponent<AnimationEventHandler>();
        _rotateSpriteAnimator = _rotateSprite.GetComponent<Animator>();
        _rotateSprite.SetActive(false);

        // Unsubscribed again in _Cleanup.
        _rotateSpriteAnimationEventHandler.animationEvent += _HandleRotateSpriteAnimationEvent;
    }

    protected override void _Cleanup()
    {
        _CleanupFlipTween();

        if (_gameObject != null) {
            // This controller owns the wizard object and destroys it on cleanup.
            GameObject.Destroy(_gameObject);
            _gameObject = null;
        }

        if (_rotateSpriteAnimationEventHandler != null) {
            _rotateSpriteAnimationEventHandler.animationEvent -= _HandleRotateSpriteAnimationEvent;
        }

        base._Cleanup();
    }
    
    private void _CleanupFlipTween()
    {
        // A running flip is killed first so that two tweens never drive the scale at once.
        if (_flipTween != null && _flipTween.IsActive()) {
            _flipTween.Kill();
        }
        _flipTween = null;
    }

    public void ChangeState(string newState)
    {
        stateMachine.state = newState;
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Resume()
    {
        _paused = false;
    }

    /// <summary>
    /// Flip: squash to 0.8 on the current side, snap to 0.7 on the other side, then tween to 1 over
    /// 0.3 s with overshoot.
    /// </summary>
    public void Flip()
    {
        Vector3 oldSchale = _gameObject.transform.localScale;
        float currentDirection = oldSchale.x > 0 ? 1 : -1;
        float targetDirection = oldSchale.x > 0 ? -1 : 1;

        Vector3 smallerRotation = _gameObject.transform.localScale;
        smallerRotation.x = currentDirection * 0.8f;
        _gameObject.transform.localScale = smallerRotation;
        
        _RotateInComplete(currentDirection, targetDirection);
    }

    /// <summary>
    /// Pause does not stop a flip tween that is already running.
    /// </summary>
    protected override void _UpdateController()
    {
        if (_paused) {
            return;
        }

        base._UpdateController();
    }

    private void _RotateInComplete(float currentDirection, float targetDirection)
    {
        _rotateSprite.SetActive(true);
        _rotateSpriteAnimator.Play("Rotate");
        
        // This also resets the y scale to 1.
        _gameObject.transform.localScale = new Vector3(targetDirection * 0.7f, 1);

        _CleanupFlipTween();
        _flipTween = _gameObject.transform.DOScaleX(targetDirection * 1f, 0.3f).SetEase(Ease.OutBack);
    }

    private void _HandleRotateSpriteAnimationEvent(string evt)
    {
        // The rotate sprite stays visible until its animation reports completion.
        if (evt == "ROTATE_COMPLETE") {
            _rotateSprite.SetActive(false);
        }
    }
}
