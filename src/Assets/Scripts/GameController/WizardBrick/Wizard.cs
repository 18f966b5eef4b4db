/*
 * Drives one player wizard on top of AbstractWizard: each _Init rebuilds its
 * WizardMovementController, the sprites blink while the invincible model is true, and SetWinner
 * marks the bask controller as the winner. Blinking is a chain of one-shot timers, so Update must
 * keep ticking _blinkTimer. Each completion flips every child SpriteRenderer and starts the next
 * timer. _StopBlink ends the chain and sets the renderers back to the wizard's active flag.
 */
using DG.Tweening;
using UnityEngine;

public class Wizard : AbstractWizard
{
	private const float _WIZARD_BLINK_TIME = 0.05f;

	private Animator _capeAnimation;

	private DataModelBool _invincibleModel;
	private Timer _blinkTimer;

	private int _id;

	private bool _blinkVisible = true;

	private bool _singlePlayer;

	private bool _allowWizardMoveDownInBask;

	private DataModelFloat _heightModel;

	private DataModelFloat _cameraOffsetModel;

	public Wizard(int id, DataModelFloat heightModel, DataModelFloat cameraOffsetModel, int backgroundLayer, GameObject wizardContainer = null, DataModelBool invincibleModel = null, bool singlePlayer = false, bool allowWizardMoveDownInBask = true) : base(id, backgroundLayer, wizardContainer)
	{
		_invincibleModel = invincibleModel;
		_allowWizardMoveDownInBask = allowWizardMoveDownInBask;
		_singlePlayer = singlePlayer;

		if (_invincibleModel != null)
		{
			_invincibleModel.valueChanged += _HandleInvincibleChanged;
		}

		_heightModel = heightModel;
		_cameraOffsetModel = cameraOffsetModel;
	}

	protected override void _Init()
	{
		base._Init();

		_capeAnimation = null;
		GameObject cape = WBTools.FindChildByName(_gameObject, "WizardObject/Wizard/Back/Cape");
		if (cape != null)
		{
			_capeAnimation = cape.GetComponent<Animator>();
		}

		// The old controller's state is kept so a re-init puts the new controller back into it.
		// This happens only if that state name is registered on the new controller; otherwise the
		// new one keeps its own starting state.
		string prevState = null;
		if (movementController != null)
		{
			prevState = movementController.stateMachine.state;
			movementController.Cleanup();
		}
		movementController = new WizardMovementController(_gameObject, _heightModel, _cameraOffsetModel, animationController, _singlePlayer, _allowWizardMoveDownInBask);

		if (prevState != null && movementController.HasStateController(prevState))
		{
			movementController.ChangeState(prevState);
		}
	}

	public override void Cleanup()
	{
		if (_invincibleModel != null)
		{
			_invincibleModel.valueChanged -= _HandleInvincibleChanged;
		}

		if (_blinkTimer != null)
		{
			_StopBlink();
		}

		base.Cleanup();
	}

	public override void Update()
	{
		base.Update();

		if (_blinkTimer != null)
		{
			_blinkTimer.Update();
		}

		if (_active && _capeAnimation != null)
		{
			_capeAnimation.SetFloat("speed", 1);
		}
	}

	public override void SetWinner()
	{
		base.SetWinner();

		(movementController as WizardMovementController).SetWizardWon();

		// Stops blinking so the winner is left visible even if invincibility is still on.
		_StopBlink();
	}

	private void _Blink()
	{
		_blinkTimer = new Timer(_WIZARD_BLINK_TIME, false);
		_blinkTimer.complete += _HandleBlinkComplete;
	}

	private void _StopBlink()
	{
		if (_gameObject != null)
		{
			SpriteRenderer[] renderers = _gameObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer renderer in renderers)
			{
				renderer.enabled = _active;
			}
		}

		if (_blinkTimer != null)
		{
			_blinkTimer.complete -= _HandleBlinkComplete;
			_blinkTimer = null;
		}

		_blinkVisible = true;
	}

	private void _HandleInvincibleChanged(bool newValue, bool prevValue)
	{
		// True starts blinking only for a non-winner; false, or true for a winner, stops blinking
		// instead.
		if (newValue && !winner)
		{
			// The rumble sequence runs only when a user is attached: two timed rumbles separated
			// by a 0.25 s delay.
			if (_user != null) _effectRunner.AddEffect(new SequenceEffect(new AbstractEffect[] { new TimedControllerRumbleEffect(0, 255, 0.25f), new DelayEffect(0.25f), new TimedControllerRumbleEffect(0, 255, 0.25f) }));
			_Blink();
		}
		else
		{
			_StopBlink();
		}
	}

	private void _HandleBlinkComplete(Timer obj)
	{
		// Once the wizard is inactive the chain ends without a new timer, and the renderers stay
		// as they were until _StopBlink sets them.
		if (_active)
		{
			_blinkVisible = !_blinkVisible;

			SpriteRenderer[] renderers = _gameObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer renderer in renderers)
			{
				renderer.enabled = _blinkVisible;
			}
			_Blink();
		}
	}
}
