/*
 * Rumbles the injected user's controller with the given motor strengths for a fixed time, measured
 * by a Timer that Update must tick. With completeOnStart, it reports complete right away and
 * finishes when the timer ends; otherwise both wait for the timer. Cleanup stops the rumble if a
 * RumbleManager exists and unsubscribes from the timer.
 */
using System;

public class TimedControllerRumbleEffect : AbstractEffect, IInjectable, IUserInjectable, IUpdatable
{
	private IUser _user;

	private int _motorBig;

	private int _motorSmall;

	private float _time;

	private Timer _timer;

	private int _rumbleId;

	private bool _completeOnStart;

	public TimedControllerRumbleEffect(int motorBig, int motorSmall, float time, bool completeOnStart = true) : base(false, null)
	{
		this._motorBig = motorBig;
		this._motorSmall = motorSmall;
		this._time = time;
		this._completeOnStart = completeOnStart;
	}

	protected override void _Cleanup()
	{
		if (MonoBehaviourSingleton<RumbleManager>.exists)
		{
			MonoBehaviourSingleton<RumbleManager>.instance.StopRumble(this._rumbleId);
		}
		if (this._timer != null)
		{
			this._timer.complete -= new Action<Timer>(this._HandleTimerComplete);
		}
	}

	public override AbstractEffect Clone()
	{
		return new TimedControllerRumbleEffect(this._motorBig, this._motorSmall, this._time, this._completeOnStart);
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
		this._rumbleId = MonoBehaviourSingleton<RumbleManager>.instance.StartRumble(this._user, this._motorBig, this._motorSmall);
		this._timer = new Timer(this._time, false);
		this._timer.complete += new Action<Timer>(this._HandleTimerComplete);
		// For example, with time 0.5 and completeOnStart false, neither complete nor finish is
		// raised until the 0.5 timer runs out.
		if (this._completeOnStart)
		{
			this._OnComplete();
		}
	}

	private void _HandleTimerComplete(Timer obj)
	{
		MonoBehaviourSingleton<RumbleManager>.instance.StopRumble(this._rumbleId);
		this._timer.complete -= new Action<Timer>(this._HandleTimerComplete);
		if (this._completeOnStart)
		{
			this._OnFinish();
		}
		else
		{
			this._CompleteAndFinish();
		}
	}
}
