/*
 * Drives controller rumble for a brick that has LargeBrickModifier scaling. Start subscribes to
 * each modifier's scaleCompleted and to the brick's collision and removal events, then reports
 * complete. Once all modifiers have finished scaling, a movement rumble starts; the first
 * collision starts a placement rumble and a 0.2 timer that Update must tick. Timer end, brick
 * removal or cleanup unsubscribes everything, stops both rumbles and finishes.
 */
using System;
using System.Collections.Generic;

public class LargeBrickControllerRumbleEffect : AbstractEffect, IBrickInjectable, IInjectable, IUserInjectable, IUpdatable
{
	private const int _RUMBLE_STRENGTH = 255;

	private Brick _brick;

	private IUser _user;

	private int _strength;

	private List<LargeBrickModifier> _currentModifiers;

	private int _scaleCompleteCount;

	private Timer _timer;

	private int _brickMoveRumble;

	private int _brickPlaceRumble;

	public LargeBrickControllerRumbleEffect(int strength) : base(false, null)
	{
		this._strength = strength;
	}

	protected override void _Cleanup()
	{
		this._RemoveEventListeners();
		this._Stop();
	}

	public override AbstractEffect Clone()
	{
		return new LargeBrickControllerRumbleEffect(this._strength);
	}

	public void SetBrick(Brick brick)
	{
		this._brick = brick;
	}

	public void SetUser(IUser user)
	{
		this._user = user;
	}

	public void Update()
	{
		if (this._timer != null)
		{
			this._timer.Update();
		}
	}

	protected override void _Start()
	{
		this._currentModifiers = this._brick.GetModifiers<LargeBrickModifier>();
		this._scaleCompleteCount = 0;
		foreach (LargeBrickModifier current in this._currentModifiers)
		{
			current.scaleCompleted += new Action<LargeBrickModifier>(this._HandleScaleComplete);
		}
		this._brick.collisionEnter += new Action<Brick, UnityEngine.Collision2D>(this._HandleBrickCollisionEnter);
		this._brick.remove += new Action<WorldObject>(this._HandleWorldObjectRemoved);
		this._OnComplete();
	}

	protected void _Stop()
	{
		// Stopping is skipped when no RumbleManager exists, but _OnFinish still runs.
		if (MonoBehaviourSingleton<RumbleManager>.exists)
		{
			MonoBehaviourSingleton<RumbleManager>.instance.StopRumble(this._brickMoveRumble);
			MonoBehaviourSingleton<RumbleManager>.instance.StopRumble(this._brickPlaceRumble);
		}
		this._OnFinish();
	}

	protected void _RemoveEventListeners()
	{
		foreach (LargeBrickModifier current in this._currentModifiers)
		{
			current.scaleCompleted -= new Action<LargeBrickModifier>(this._HandleScaleComplete);
		}
		if (this._brick != null)
		{
			this._brick.collisionEnter -= new Action<Brick, UnityEngine.Collision2D>(this._HandleBrickCollisionEnter);
			this._brick.remove -= new Action<WorldObject>(this._HandleWorldObjectRemoved);
		}
		if (this._timer != null)
		{
			this._timer.complete -= new Action<Timer>(this._HandleTimerComplete);
		}
	}

	private void _HandleWorldObjectRemoved(WorldObject worldObject)
	{
		if (worldObject == this._brick)
		{
			this._RemoveEventListeners();
			this._Stop();
		}
	}

	private void _HandleBrickCollisionEnter(Brick arg1, UnityEngine.Collision2D arg2)
	{
		// A rumble id of zero means the rumble has not started, so repeated collisions start the
		// placement rumble only once.
		if (this._brickPlaceRumble == 0)
		{
			this._brickPlaceRumble = MonoBehaviourSingleton<RumbleManager>.instance.StartRumble(this._user, 255, 0);
		}
		// Each collision replaces the timer. Update ticks only the newest one, so the 0.2 window
		// restarts from the last contact.
		this._timer = new Timer(0.2f, false);
		this._timer.complete += new Action<Timer>(this._HandleTimerComplete);
	}

	private void _HandleTimerComplete(Timer obj)
	{
		this._RemoveEventListeners();
		this._Stop();
	}

	private void _HandleScaleComplete(LargeBrickModifier obj)
	{
		this._scaleCompleteCount++;
		// With 3 modifiers, the movement rumble starts on the third scaleCompleted event. If the
		// brick has no modifiers, this handler never runs and no movement rumble starts.
		if (this._scaleCompleteCount >= this._currentModifiers.Count && this._brickMoveRumble == 0)
		{
			this._brickMoveRumble = MonoBehaviourSingleton<RumbleManager>.instance.StartRumble(this._user, 255, 0);
		}
	}
}
