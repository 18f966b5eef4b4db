using UnityEngine;
using DG.Tweening;

public class AbstractWizardMovementGameController : AbstractStateController
{
    private const float _IDLE_OFFSET_X = 0.5f;
    private const float _IDLE_OFFSET_Y = 0.55f;

    private Vector3 _overallPosition;
    private Vector3 _floatPositionOffset;
    private Vector3 _currentBrickPos;
    private float _elapsedTime;
    private float _yOffset;
    private GameObject _rotateSprite;
    private Animator _rotateSpriteAnimator;
    private AnimationEventHandler _rotateSpriteAnimationEventHandler;
    private string state;
    private GameObject _gameObject;

    public AbstractWizardMovementGameController(GameObject wizardObject) : base() {
        _gameObject = wizardObject;

        _rotateSprite = WBTools.FindChildByName(_gameObject, "RotateSprite");
        _rotateSprite.SetActive(false);

        _floatPositionOffset = new Vector3();
        // Holds this position until the first update.
        _overallPosition = new Vector3(_GetTargetX(), -20);
        _gameObject.transform.localPosition = _overallPosition;

        // The random start time keeps several wizards from bobbing in sync.
        _elapsedTime = Random.Range(0f, 3f);
    }

    public override void UpdateController()
    {
        _elapsedTime += Time.deltaTime;
        // The sway is x ±0.5 with a 2π s period, and y ±0.55 at twice that rate.
        _floatPositionOffset.x = Mathf.Sin(_elapsedTime * 1) * _IDLE_OFFSET_X;
        _floatPositionOffset.y = Mathf.Sin(_elapsedTime * 2) * _IDLE_OFFSET_Y;
        
        // Lerping by deltaTime closes about 1.7% of the gap per frame at 60 fps.
        _yOffset = Mathf.Lerp(_yOffset, _GetTargetY(), Time.deltaTime);
        _overallPosition.y = _yOffset;
        _overallPosition.x = _GetTargetX();
        
        if (_gameObject != null) {
            _gameObject.transform.localPosition = _overallPosition + _floatPositionOffset;
        }
    }

    protected void _FlipWizardObject()
    {
        GameObject wizardObject = WBTools.FindChildByName(_gameObject, "WizardObject");
        Vector3 oldSchale = wizardObject.transform.localScale;
        // Negating the x scale mirrors the wizard.
        oldSchale.x *= -1;
        wizardObject.transform.localScale = oldSchale;
    }

    protected virtual float _GetTargetX()
    {
        return 0f;
    }

    protected virtual float _GetTargetY()
    {
        return 0f;
    }
}
