using System;
using UnityEngine;

/// <summary>
/// Plays an animator state and turns named animation events into complete and finish.
/// </summary>
public class AnimationEffect : AbstractEffect
{
    Animator _animator;
	string _stateName;
	string _completeEventName;
	string _finishEventName;

	AnimationEventHandler _animationEventHandler;

    public AnimationEffect(Animator animator, string stateName, string completeEventName, string finishEventName = null) : base(false)
	{
		_animator = animator;
		_stateName = stateName;
		_completeEventName = completeEventName;

		// With no finish event name, the complete event also finishes the effect, firing complete
		// then finish.
		if (string.IsNullOrEmpty(finishEventName))
		{
			finishEventName = _completeEventName;
		}
		_finishEventName = finishEventName;
    }

	protected override void _Cleanup()
	{
		if (_animationEventHandler != null)
		{
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}
	}

	public override AbstractEffect Clone()
	{
		return new AnimationEffect(_animator, _stateName, _completeEventName, _finishEventName);
	}

	protected override void _Start()
	{
		// The animator's GameObject must carry an AnimationEventHandler, or starting throws.
		_animationEventHandler = _animator.gameObject.GetComponent<AnimationEventHandler>();

		if (_animationEventHandler == null)
		{
			throw new Exception("The animated gameobject does not contain an AnimationEventHandler");
		}

		_animationEventHandler.animationEvent += _HandleAnimationEvent;

		_animator.Play(_stateName);
	}

	void _HandleAnimationEvent(string eventName)
	{
		if (eventName == _completeEventName)
		{
			_OnComplete();
		}

		// finish and complete can be the same thing with different names
		if (eventName == _finishEventName)
		{
			_animationEventHandler.animationEvent -= _HandleAnimationEvent; // need to remove before OnFinish because if it's used with EffectRunner. It will automatically execute next effect and cleanup on Finish (which will remove this)
			_OnFinish();
		}
	}
}
