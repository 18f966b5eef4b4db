/*
 * Shows and hides the per-wizard beam prefab, named BEAM_ plus the wizard id, inside the cast
 * container. Show creates the beam, fires show, and arms a 1 second timer that calls Hide unless
 * the owner hides it first. showComplete comes later from the prefab's BEAM_IN_COMPLETE animation
 * event. Hide either shrinks the beam's X scale to zero over 0.03 s or destroys it at once, then
 * clears _active and fires hideComplete.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class WizardBeamController : ICleanup, IUpdatable
{
	private const float _TIMEOUT = 1f;

	private const string _BEAM_IN_COMPLETE_EVENT_NAME = "BEAM_IN_COMPLETE";

	public event Action show;
	public event Action hide;
	public event Action showComplete;
	public event Action hideComplete;

	private GameObject _castContainer;

	private int _layer;

	private GameObject _beamObject;

	private AnimationEventHandler _animationEventHandler;

	private int _wizardId;

	private Timer _timer;

	private Tweener _beamOutTween;

	/// <summary>
	/// True from creation in Show until hideComplete is raised.
	/// </summary>
	private bool _active;

	public bool active
	{
		get { return _active; }
	}

	public WizardBeamController(int wizardId, GameObject castContainer, int layer)
	{
		_wizardId = wizardId;
		_castContainer = castContainer;
		_layer = layer;
	}

	public void Cleanup()
	{
		if (_animationEventHandler != null)
		{
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}

		_CleanupBeamOutTween();
		_CleanupTimer();

		if (_beamObject != null)
		{
			GameObject.Destroy(_beamObject);
			_beamObject = null;
		}
	}

	private void _CleanupBeamOutTween()
	{
		if (_beamOutTween != null && _beamOutTween.IsActive())
		{
			_beamOutTween.Kill(false);
		}
		_beamOutTween = null;
	}

	private void _CleanupTimer()
	{
		if (_timer != null)
		{
			_timer.complete -= _HandleTimerComplete;
			_timer = null;
		}
	}

	public void Update()
	{
		if (_timer != null)
		{
			_timer.Update();
		}
	}

	public void Show(float animationSpeed = 1)
	{
		// A beam that already exists is not recreated; show and showComplete both fire
		// immediately.
		if (_beamObject == null)
		{
			_beamObject = ResourceManager.instance.InstantiateByName("BEAM_" + _wizardId, new Vector3(0, 0, 0), _castContainer);
			_beamObject.GetComponent<Animator>().speed = animationSpeed;
			_animationEventHandler = _beamObject.GetComponent<AnimationEventHandler>();
			_animationEventHandler.animationEvent += _HandleAnimationEvent;
			WBTools.SetLayerRecursively(_beamObject, _layer);
			_beamObject.transform.localPosition = new Vector3(0f, 0f, 0f);

			// Any earlier timer is detached before a new one is armed, so only one timeout can
			// call Hide.
			_CleanupTimer();
			_timer = new Timer(_TIMEOUT, false);
			_timer.complete += _HandleTimerComplete;

			_active = true;
			_OnShow();
		}
		else
		{
			_OnShow();
			_OnShowComplete();
		}
	}

	public void Hide(bool instant = false)
	{
		if (_active)
		{
			if (!instant)
			{
				_CleanupTimer();

				if (_beamObject == null)
				{
					_OnHideComplete();
				}
				else
				{
					_CleanupBeamOutTween();
					_beamOutTween = _beamObject.transform.DOScaleX(0f, 0.03f).OnComplete(_HandleScaleDownCompleted);
				}
			}
			else if (_beamObject != null)
			{
				_HandleScaleDownCompleted();
			}
		}
		// hide fires on every call, even when the beam is inactive and nothing else happens.
		_OnHide();
	}

	private void _OnShow()
	{
		if (show != null) show();
	}

	private void _OnHide()
	{
		if (hide != null) hide();
	}

	private void _OnShowComplete()
	{
		if (showComplete != null) showComplete();
	}

	private void _OnHideComplete()
	{
		_active = false;

		if (hideComplete != null) hideComplete();
	}

	private void _HandleTimerComplete(Timer timer)
	{
		_CleanupTimer();
		Hide();
	}

	private void _HandleAnimationEvent(string eventName)
	{
		if (eventName == _BEAM_IN_COMPLETE_EVENT_NAME)
		{
			// Unsubscribes after the first match, so showComplete fires once per created beam.
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
			_OnShowComplete();
		}
	}

	private void _HandleScaleDownCompleted()
	{
		// Kills the tween only if it is still active, then destroys the beam. This runs as the
		// tween's end callback and also directly for instant hides.
		_CleanupBeamOutTween();
		GameObject.Destroy(_beamObject);
		_OnHideComplete();
	}
}
