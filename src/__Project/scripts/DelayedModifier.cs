/// <summary>
/// Applies a wrapped modifier to the same brick after a delay. Apply starts a Timer that only
/// advances through Update; when it completes, the handler is detached and the wrapped modifier
/// applied. Clone also clones the wrapped modifier.
/// </summary>
public class DelayedModifier : AbstractBrickModifier
{
	private float _delay;
	private AbstractBrickModifier _modifier;
	private Timer _timer;

	public DelayedModifier(AbstractBrickModifier modifier, float delay)
	{
		_modifier = modifier;
		_delay = delay;
	}

	public override void Cleanup()
	{
		_CleaupTimer();
	}
	
	private void _CleaupTimer()
	{
		if (_timer != null)
		{
			_timer.complete -= _HandleDelayComplete;
			_timer = null;
		}
	}
	
	public override void Apply()
	{
		_timer = new Timer(_delay, false);
		_timer.complete += _HandleDelayComplete;
	}
	
	public override void Update()
	{
		if (_timer != null)
		{
			_timer.Update();
		}
	}

	public override AbstractBrickModifier Clone()
	{
		return new DelayedModifier(_modifier.Clone(), _delay);
	}

	private void _HandleDelayComplete(Timer timer)
	{
		_CleaupTimer();
		
		_brick.ApplyModifier(_modifier);
	}
}
