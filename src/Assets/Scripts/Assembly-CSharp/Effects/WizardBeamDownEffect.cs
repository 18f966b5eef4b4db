/*
 * Attaches the casting wizard's beam-down object to a brick or tower part taken from the effect
 * pipe. The effect completes when the beam's in-animation reports done, and finishes when every
 * dependee has completed. For a brick tagged currentBrick, it turns collision off while the beam
 * comes in and follows newly spawned bricks, moving the beam onto each. A one-second timer,
 * advanced by Update, and the brick's remove event both force a stop. Without a pipe, world or
 * target, the effect completes at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class WizardBeamDownEffect : AbstractEffect, IDependentEffect, IBackgroundLayerInjectable, ICastingGameControllerInjectable, IEffectPipeInjectable, IGamePlayControllerInjectable, IGameWorldInjectable, IInjectable, IUpdatable
{
	public WizardBeamDownEffect (float animationSpeed = 1.0f) : base (false, null)
	{
		_animationSpeed = animationSpeed;
		dependeeEffects = new List<AbstractEffect>();
	}

	public List<AbstractEffect> dependeeEffects { get; private set; }
	protected override void _Cleanup ()
	{
		foreach (AbstractEffect dependeeEffect in dependeeEffects) {
			dependeeEffect.complete -= _HandleComplete;
		}
		
		if(_brick != null)
		{
			_brick.allowCollision = true;
			_brick.remove -= _HandleBrickRemoved;
		}

		// Removes the beam here only when the effect never finished, because _Stop has already
		// removed it otherwise.
		if (_started && !finished && _towerPart != null) {
			_towerPart.RemoveBeam (true);
		}

		if(_animationEventHandler != null) {
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}

		if(_gamePlayController != null) {
			_gamePlayController.spawnBrick -= _HandleBrickSpawned;
		}
	}
	private void _CleanupTimer ()
	{
		if (_timer != null) {
			_timer.complete -= _HandleTimerCompleted;
			_timer = null;
		}
	}
	public void AddDependeeEffect (AbstractEffect effect)
	{
		dependeeEffects.Add (effect);
		effect.complete += _HandleComplete;
	}
	public void Update()
	{
		if(_timer != null) {
			_timer.Update();
		}
	}
	public void SetGamePlayController (AbstractGamePlayController gamePlayController)
	{
		_gamePlayController = gamePlayController;
	}
	public void SetCastingGameController (AbstractGameController gameController)
	{
		_wizardId = gameController.wizardId;
	}
	public void SetGameWorld (GameObject gameObject)
	{
		_gameWorld = gameObject;
	}
	public void SetEffectPipe (EffectPipe effectPipe)
	{
		_effectPipe = effectPipe;
	}
	public void SetBackgroundLayer (int backgroundLayer)
	{
		_backgroundLayer = backgroundLayer;
	}
	public override AbstractEffect Clone ()
	{
		return new WizardBeamDownEffect (_animationSpeed);
	}
	protected override void _Start ()
	{
		if (_effectPipe != null && _gameWorld != null) {
			_brick = _effectPipe.GetObject<Brick> ("BRICK");
			if(_brick != null)
			{
				// Only the brick currently being placed loses collision and gets the spawn hook.
				// Bricks with other tags are beamed where they are.
				if(_brick.tag == "currentBrick")
				{
					_gamePlayController.spawnBrick += _HandleBrickSpawned;
					_brick.allowCollision = false;
				}
				_brick.remove += _HandleBrickRemoved;
				// A brick also serves as the beam target, as a TowerPart.
				_towerPart = _brick;
			}
			else
			{
				_towerPart = _effectPipe.GetObject<TowerPart>("TOWER_PART");
			}
		
			if(_towerPart != null)
			{
				_AddBeamObject(_towerPart);
				// The effect keeps running: the animation event completes it, and the dependees,
				// the timer or brick removal finish it.
				return;
			}
		}

		_CompleteAndFinish ();
	}
	private void _Stop ()
	{
		_CleanupTimer();

		if(_towerPart != null) {
			_towerPart.RemoveBeam(true);
		}

		if(_gamePlayController != null) {
			_gamePlayController.spawnBrick -= _HandleBrickSpawned;
		}

		_OnFinish();
	}
	private void _ForceStop()
	{
		// Calls made before the start or after the finish are ignored. An incomplete effect
		// completes first, so complete is always raised before finish.
		if(_started && !_finished)
		{
			if(!_completed) {
				_OnComplete ();
			}
			_Stop ();
		}
	}
	private void _AddBeamObject (TowerPart target)
	{
		_CleanupTimer();

		// Each attach restarts the one-second limit, so a newly spawned brick gets a full second
		// of its own.
		_timer = new Timer(_TIME_OUT);
		_timer.complete += _HandleTimerCompleted;

		// The beam object is chosen per wizard; wizard id 2, for example, uses BEAM_DOWN_2.
		_beamObject = target.AddBeam("BEAM_DOWN_" + _wizardId);
		_beamObject.GetComponent<Animator>().speed = _animationSpeed;
		_animationEventHandler = _beamObject.GetComponent<AnimationEventHandler>();
		_animationEventHandler.animationEvent += _HandleAnimationEvent;

		WBTools.SetLayerRecursively (_beamObject, _backgroundLayer);
	}
	private void _HandleAnimationEvent (string eventName)
	{
		if (eventName == _BEAM_DOWN_IN_COMPLETE_EVENT_NAME) {
			// Collision comes back as soon as the beam has finished coming in, before any stop.
			if(_brick != null && _brick.tag == "currentBrick") {
				_brick.allowCollision = true;
			}
			_OnComplete();
		}
	}
	private void _HandleComplete (AbstractEffect effect)
	{
		dependeeEffects.Remove (effect);
		effect.complete -= _HandleComplete;
		
		// The effect stops only after the last dependee completes. With no dependees, only the
		// timer or brick removal ends it.
		if (dependeeEffects.Count == 0) {
			_Stop();
		}
	}
	private void _HandleBrickSpawned (Brick brick)
	{
		// Frees the previous brick: its collision is restored, its beam removed and the old
		// animation handler unhooked.
		if(_brick != null)
		{
			_brick.allowCollision = true;
			_brick.RemoveBeam(true);
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}

		if(_effectPipe != null && brick != null)
		{
			_brick = brick;
			_towerPart = _brick;
			// Writes the new brick back into the pipe under BRICK, so later readers of the pipe
			// get the current target.
			_effectPipe.SetObject ("BRICK", _brick);
			if(_brick != null)
			{
				_AddBeamObject(_brick);
			}
		}
	}
	private void _HandleBrickRemoved (WorldObject worldObject)
	{
		_ForceStop ();
	}
	/// <summary>
	/// The timeout stops the effect even if the in-animation never reported completion.
	/// </summary>
	private void _HandleTimerCompleted (Timer timer)
	{
		_CleanupTimer();
		_ForceStop ();
	}
	private GameObject _gameWorld;
	private EffectPipe _effectPipe;
	private GameObject _beamObject;
	private AnimationEventHandler _animationEventHandler;
	private int _wizardId;
	private int _backgroundLayer;
	private AbstractGamePlayController _gamePlayController;
	private Brick _brick;
	private TowerPart _towerPart;
	private float _animationSpeed;
	private Timer _timer;
	private const float _TIME_OUT = 1.0f;
	private const string _BEAM_DOWN_IN_COMPLETE_EVENT_NAME = "BEAM_DOWN_IN_COMPLETE";
}
