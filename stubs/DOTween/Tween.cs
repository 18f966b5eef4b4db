// Stand-in for DG.Tweening.Tween (DOTween by Demigiant): base of tweeners and sequences: timing, state and callbacks.
namespace DG.Tweening
{
	public abstract class Tween
	{
		// Speed of this tween (negative runs it back towards its start).
		public float timeScale = 1f;
		// What the tween animates (set by the shortcuts); a destroyed Unity object kills the tween.
		public object target;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool isSequenced;
		internal bool startupDone;
		internal bool playedOnce;
		internal bool delayComplete;
		internal float delay;
		internal double elapsedDelay;
		internal float duration;
		// Kept in double so that sixty 1/60 s steps make exactly one second.
		internal double position;
		internal Ease ease = Ease.OutQuad;
		internal bool isIndependentUpdate;
		internal UpdateType updateType = UpdateType.Normal;

		internal TweenCallback onStart;
		internal TweenCallback onUpdate;
		internal TweenCallback onComplete;
		internal TweenCallback onKill;

		// Reads the start values (first time the tween runs, after its delay).
		internal abstract void Startup();

		// Puts the animated value where it is at the given time (0..duration).
		internal abstract void ApplyAt(float time);

		// Moves the tween to a time, firing OnStart / OnUpdate / OnComplete as DOTween does. False once the tween got killed.
		internal bool Goto(double time)
		{
			if (!active) return false;
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			if (!playedOnce)
			{
				playedOnce = true;
				if (onStart != null)
				{
					onStart();
					if (!active) return false;
				}
			}
			if (time < 0f) time = 0f;
			if (time > duration) time = duration;
			position = time;
			ApplyAt((float)time);
			if (onUpdate != null)
			{
				onUpdate();
				if (!active) return false;
			}
			if (position >= duration && !isComplete)
			{
				isComplete = true;
				if (onComplete != null)
				{
					onComplete();
					if (!active) return false;
				}
				if (!isSequenced)
				{
					// Tweens are auto-killed on completion.
					DoKill();
					return false;
				}
			}
			return true;
		}

		// One frame of time for a running tween that is not inside a sequence.
		internal void Advance(float deltaTime)
		{
			if (!active || !isPlaying) return;
			deltaTime *= timeScale;
			if (!delayComplete)
			{
				elapsedDelay += deltaTime;
				if (elapsedDelay < delay) return;
				delayComplete = true;
				Goto(position + (elapsedDelay - delay));
				return;
			}
			Goto(position + deltaTime);
		}

		internal void DoComplete()
		{
			if (!active || isComplete) return;
			delayComplete = true;
			Goto(duration);
		}

		internal void DoKill()
		{
			if (!active) return;
			active = false;
			isPlaying = false;
			TweenManager.Remove(this);
			OnKilled();
			if (onKill != null) onKill();
		}

		// Lets a sequence take its nested tweens down with it.
		internal virtual void OnKilled()
		{
		}
	}
}
