/*
 * Wraps a wizard's Animator. Public calls set triggers or bools, and events from the
 * AnimationEventHandler and StateEventHandler on the animator's object are re-raised as C# events.
 * SetAnimator must run before any method that uses _animator directly, and calling it again moves
 * the subscriptions to the new animator. A SPELL_CAST event sets _isCasting and SPELL_CAST_END
 * clears it; SetCastingOther reads that flag. Laughs and startles are rate-limited by 7 second
 * cooldown timers, which Update ticks.
 */
using System;
using UnityEngine;

public class WizardAnimationController : ICleanup
{
	private const int _TRIES_UNTIL_ACTION_MIN = 3;
	private const int _TRIES_UNTIL_ACTION_MAX = 8;

	private const string _SPELL_CAST_EVENT_NAME = "SPELL_CAST";
	private const string _SPELL_CAST_END_EVENT_NAME = "SPELL_CAST_END";
	private const string _SPELL_CAST_SELF_EVENT_NAME = "SPELL_CAST_SELF";
	private const string _KILL_WIZARD = "KILL_WIZARD";

	private const float _LAUGH_COOLDOWN_TIME = 7f;
	private const float _STARTLE_COOLDOWN_TIME = 7f;

	public event Action spellCast;
	public event Action spellCastEnd;
	public event Action spellCastSelf;

	public event Action died;

	public event Action<string> animation;
	public event Action<string> stateEnter;

	public event Action<bool> casting;

	private Animator _animator;
	private AnimationEventHandler _animationEventHandler;
	private StateEventHandler _stateEventHandler;
	/// <summary>
	/// Counts down unforced DoAction calls; when it reaches zero the Action trigger fires and a new
	/// count is drawn.
	/// </summary>
	private int _actionTryCount;

	private bool _isCasting;

	private Timer _laughCooldownTimer;
	private Timer _startleCooldownTimer;

	public WizardAnimationController()
	{
		// Unity's integer Random.Range excludes the max, so the count is 3 to 7.
		_actionTryCount = UnityEngine.Random.Range(_TRIES_UNTIL_ACTION_MIN, _TRIES_UNTIL_ACTION_MAX);
	}

	public void Cleanup()
	{
		if (_animationEventHandler != null)
		{
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}
		if (_stateEventHandler != null)
		{
			_stateEventHandler.stateEnter -= _HandleStateEnter;
		}
	}

	public void Update()
	{
		if (_laughCooldownTimer != null)
		{
			_laughCooldownTimer.Update();
		}
		if (_startleCooldownTimer != null)
		{
			_startleCooldownTimer.Update();
		}
	}

	public void SetAnimator(Animator animator)
	{
		if (_animationEventHandler != null)
		{
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}
		if (_stateEventHandler != null)
		{
			_stateEventHandler.stateEnter -= _HandleStateEnter;
		}

		_animator = animator;
		_animationEventHandler = _animator.gameObject.GetComponent<AnimationEventHandler>();
		_stateEventHandler = _animator.gameObject.GetComponent<StateEventHandler>();

		if (_animationEventHandler != null)
		{
			_animationEventHandler.animationEvent += _HandleAnimationEvent;
		}
		if (_stateEventHandler != null)
		{
			_stateEventHandler.stateEnter += _HandleStateEnter;
		}
	}

	public void SetSpeed(float speed)
	{
		if (_animator != null)
		{
			_animator.speed = speed;
		}
	}

	public void DoAction(bool force = false)
	{
		bool ready = false;
		if (force)
		{
			ready = true;
		}
		else
		{
			// Example: with a count of 3, the third unforced call reaches 0 and plays Action. A
			// forced call plays at once without decrementing, but it still redraws the count.
			_actionTryCount--;
			if (_actionTryCount == 0)
			{
				ready = true;
			}
		}

		if (ready)
		{
			PlayAnimation("Action");
			_actionTryCount = UnityEngine.Random.Range(_TRIES_UNTIL_ACTION_MIN, _TRIES_UNTIL_ACTION_MAX);
		}
	}

	public void Cheer()
	{
		PlayAnimation("Cheer");
	}

	public void CastSelf()
	{
		PlayAnimation("CastSelf");
	}

	public void Startle(bool forceStartle = false)
	{
		// Plays when forced, on first use, or once the previous cooldown has run out; any play,
		// forced or not, restarts the 7 second cooldown.
		if (forceStartle || _startleCooldownTimer == null || _startleCooldownTimer.timeLeft <= 0)
		{
			_startleCooldownTimer = new Timer(_STARTLE_COOLDOWN_TIME, false);
			PlayAnimation("Startle");
		}
	}

	/// <summary>
	/// Laugh, LaughEvil and LaughHard share _laughCooldownTimer, so any one of them blocks all
	/// three for 7 seconds unless forced.
	/// </summary>
	public void Laugh(bool forceLaugh = false)
	{
		if (forceLaugh || _laughCooldownTimer == null || _laughCooldownTimer.timeLeft <= 0)
		{
			_laughCooldownTimer = new Timer(_LAUGH_COOLDOWN_TIME, false);
			PlayAnimation("Laugh");
		}
	}

	public void LaughEvil(bool forceLaugh = false)
	{
		if (forceLaugh || _laughCooldownTimer == null || _laughCooldownTimer.timeLeft <= 0)
		{
			_laughCooldownTimer = new Timer(_LAUGH_COOLDOWN_TIME, false);
			PlayAnimation("LaughEvil");
		}
	}

	public void LaughHard(bool forceLaugh = false)
	{
		if (forceLaugh || _laughCooldownTimer == null || _laughCooldownTimer.timeLeft <= 0)
		{
			_laughCooldownTimer = new Timer(_LAUGH_COOLDOWN_TIME, false);
			PlayAnimation("LaughHard");
		}
	}

	public void Die()
	{
		PlayAnimation("Dying");
	}

	public void SetCastingOther(bool castingIn)
	{
		_animator.SetBool("CastOther", castingIn);
		_OnCasting(castingIn);

		// If a SPELL_CAST event has set _isCasting and no SPELL_CAST_END has cleared it, turning
		// on casting another raises spellCast again here.
		if (castingIn && _isCasting)
		{
			_OnSpellCast();
		}
	}

	public void Pause()
	{
		// Pause and Resume, unlike SetSpeed, do not check for a missing animator.
		_animator.speed = 0;
	}

	public void Resume()
	{
		_animator.speed = 1;
	}

	public void PlayAnimation(string id)
	{
		// The trigger is set first, then animation is raised with the same id.
		_animator.SetTrigger(id);
		_OnAnimation(id);
	}

	private void _OnAnimation(string id)
	{
		if (animation != null) animation(id);
	}

	private void _OnStateEnter(string id)
	{
		if (stateEnter != null) stateEnter(id);
	}

	private void _OnCasting(bool value)
	{
		if (casting != null) casting(value);
	}

	private void _OnSpellCast()
	{
		_isCasting = true;
		if (spellCast != null) spellCast();
	}

	private void _OnSpellCastEnd()
	{
		_isCasting = false;
		if (spellCastEnd != null) spellCastEnd();
	}

	private void _OnSpellCastSelf()
	{
		if (spellCastSelf != null) spellCastSelf();
	}

	private void _OnDied()
	{
		if (died != null) died();
	}

	private void _HandleAnimationEvent(string eventName)
	{
		// These are separate ifs, but a name equals at most one constant, so one event raises at
		// most one callback.
		if (eventName == _SPELL_CAST_EVENT_NAME)
		{
			_OnSpellCast();
		}
		if (eventName == _SPELL_CAST_END_EVENT_NAME)
		{
			_OnSpellCastEnd();
		}
		if (eventName == _SPELL_CAST_SELF_EVENT_NAME)
		{
			_OnSpellCastSelf();
		}
		if (eventName == _KILL_WIZARD)
		{
			_OnDied();
		}
	}

	private void _HandleStateEnter(string stateName)
	{
		_OnStateEnter(stateName);
	}
}
