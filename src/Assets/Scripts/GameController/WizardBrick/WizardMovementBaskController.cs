/*
 * Moves a winning wizard during the BASK state. If SetWizardWon was called earlier, Enable tweens
 * the wizard to a height taken from the height and camera offset models and waits for the next
 * spellCastEnd. From then on it loops curved moves between x = 6 and x = -6, each followed by a
 * flip and a random cheer, self-cast or laugh. Disable unsubscribes and kills the current tween,
 * which ends the loop.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class WizardMovementBaskController : AbstractStateController
{
	private const float _HEIGHT_OFFSET = 4f;
	private const float _WIZARD_HOVER_HEIGHT_OFFSET_BASK = 8f;

	private const float _WIZARD_MIN_HEIGHT = 5f;

	private GameObject _gameObject;

	private DataModelFloat _heightModel;
	private DataModelFloat _cameraOffsetModel;

	private float _time;
	private float _cheerTime;
	private float _transition { get; set; }

	private WizardAnimationController _animationController;

	private int _side;

	private bool _winner;

	private bool _allowWizardMoveDownInBask;

	private bool _singlePlayer;

	private Tweener _wizardMoveTween;

	public WizardMovementBaskController(GameObject wizardObject, DataModelFloat heightModel, DataModelFloat cameraOffsetModel, WizardAnimationController animationController, bool allowWizardMoveDownInBask = true, bool singleplayer = false)
	{
		_allowWizardMoveDownInBask = allowWizardMoveDownInBask;

		_gameObject = wizardObject;
		_heightModel = heightModel;
		_cameraOffsetModel = cameraOffsetModel;

		_animationController = animationController;

		_singlePlayer = singleplayer;
	}

	public override void Enable(string prevStateName, object data)
	{
		// Starts at 1, or -1 in single player; _MoveToNewPosition flips it before use, so the
		// first move goes to x = -6, or to x = 6 in single player.
		_side = 1;
		if (_singlePlayer)
		{
			_side = -1;
		}

		base.Enable(prevStateName, data);

		if (_winner)
		{
			float cameraOffset = 0f;
			if (_cameraOffsetModel != null)
			{
				cameraOffset = _cameraOffsetModel.value;
			}

			_animationController.spellCastEnd += _HandleSpellCastEnd;

			// Example: height 20 and camera offset 3 give 20 - 8 - 3 = 9; with downward moves
			// disallowed the result is 20 + 4 - 3 = 21. Either result is floored at 5.
			float targetHeight = Mathf.Max(_WIZARD_MIN_HEIGHT, (_heightModel.value - _WIZARD_HOVER_HEIGHT_OFFSET_BASK - cameraOffset));
			if (!_allowWizardMoveDownInBask)
			{
				targetHeight = Mathf.Max(_WIZARD_MIN_HEIGHT, (_heightModel.value + _HEIGHT_OFFSET - cameraOffset));
			}

			Vector3 targetPosition = _gameObject.transform.localPosition;
			targetPosition.y = targetHeight;

			_CleanupMoveTween();
			_wizardMoveTween = _gameObject.transform.DOLocalMove(targetPosition, 1f).SetEase(Ease.InOutQuad);
		}
	}

	public override void Disable(string nextStateName)
	{
		if (_animationController != null)
		{
			_animationController.spellCastEnd -= _HandleSpellCastEnd;
		}

		_CleanupMoveTween();
		base.Disable(nextStateName);
	}

	private void _CleanupMoveTween()
	{
		if (_wizardMoveTween != null && _wizardMoveTween.IsActive())
		{
			_wizardMoveTween.Kill(false);
		}
		_wizardMoveTween = null;
	}

	public void SetWizardWon()
	{
		_winner = true;
	}

	public override void UpdateController()
	{
	}

	private void _MoveToNewPosition(float delay = 0)
	{
		_side *= -1;

		float cameraOffset = 0f;
		if (_cameraOffsetModel != null)
		{
			cameraOffset = _cameraOffsetModel.value;
		}

		Vector3 startPosition = _gameObject.transform.localPosition;

		// The current y gets a random int from -5 to 4 added, is capped at height minus offset,
		// and is floored at that cap minus 12.5 (never below 0). Example: height 20, offset 3, y 9
		// and a draw of 2 give min(11, 17) = 11, then max(4.5, 11) = 11.
		float newY = Mathf.Max(Mathf.Max(0f, _heightModel.value - cameraOffset - 12.5f), Mathf.Min(startPosition.y + UnityEngine.Random.Range(-5, 5), _heightModel.value - cameraOffset));
		Vector3 targetPosition = new Vector3(6 * _side, newY);

		// The unit direction is turned 90 degrees so its y is never positive. The control point
		// sits 5 units from the midpoint along it, so the curve bows at or below the straight
		// line.
		Vector3 middlePosition = ((targetPosition - startPosition).normalized);
		if (middlePosition.x > 0)
		{
			middlePosition = new Vector3(middlePosition.y, -middlePosition.x);
		}
		else
		{
			middlePosition = new Vector3(-middlePosition.y, middlePosition.x);
		}

		Vector3 controlPosition = startPosition + ((targetPosition - startPosition) / 2) + (middlePosition * 5);

		Vector3 v0 = startPosition;
		Vector3 v1 = controlPosition;
		Vector3 v2 = targetPosition;

		Vector3[] path = BezierUtil.GetBezier(new Vector3[] { v0, v1, v2 }, 20);

		_CleanupMoveTween();

		// Each leg lasts 1 to 1.4 seconds and ends in _HandleMoveComplete, which starts the next
		// leg.
		_wizardMoveTween = _gameObject.transform.DOLocalPath(path, UnityEngine.Random.Range(1f, 1.4f), PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(delay).SetEase(Ease.InOutQuad).OnComplete(_HandleMoveComplete);
	}

	private void _HandleMoveComplete()
	{
		(_stateFlowController as AbstractWizardMovementController).Flip();

		float choice = UnityEngine.Random.Range(0f, 1f);

		// Cheer, self-cast and forced laugh each have roughly a one-in-three chance.
		if (choice > (2f / 3f))
		{
			_animationController.Cheer();
		}
		else if (choice > (1f / 3f))
		{
			_animationController.CastSelf();
		}
		else
		{
			_animationController.Laugh(true);
		}

		_MoveToNewPosition(0.7f);
	}

	private void _HandleSpellCastEnd()
	{
		// Detaches itself, so only the first spell end starts the loop.
		_animationController.spellCastEnd -= _HandleSpellCastEnd;
		_MoveToNewPosition(0f);
	}
}
