using System;
using UnityEngine;

/// <summary>
/// A countdown updated by its owner (call Update once a frame); raises complete once when the time has run out.
/// By default it counts real time, so a paused game (timeScale 0) does not stop it; pass false to count game time.
/// </summary>
public class Timer
{
	public event Action<Timer> complete;

	private float _timeLeft;
	private bool _ignoreTimeScale;
	private bool _completed;

	public Timer(float time, bool ignoreTimeScale = true)
	{
		_timeLeft = time;
		_ignoreTimeScale = ignoreTimeScale;
	}

	public float timeLeft
	{
		get { return _timeLeft; }
	}

	public void Update()
	{
		if(_completed)
		{
			return;
		}

		_timeLeft -= _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if(_timeLeft <= 0f)
		{
			_completed = true;

			if(complete != null)
			{
				complete(this);
			}
		}
	}
}
