/// <summary>
/// Waits out a given delay. _Start creates a Timer, Update ticks it, and when the timer completes
/// the effect drops it, then completes and finishes.
/// </summary>
public class DelayEffect : AbstractEffect,  IUpdatable
{
    private float _delay;
    private Timer _timer;

    public DelayEffect(float delay) : base(false)
    {
        _delay = delay;
    }

    protected override void _Cleanup()
    {
        _CleanupTimer();
    }

    private void _CleanupTimer()
    {
        if (_timer != null)
        {
            _timer.complete -= _HandleTimerComplete;
            // Nulling the timer stops Update from ticking it again after it has fired.
            _timer = null;
        }
    }

    public override AbstractEffect Clone()
    {
        return new DelayEffect(_delay);
    }

    // IUpdatable
    public void Update()
    {
        if (_timer != null)
        {
            _timer.Update();
        }
    }

    protected override void _Start()
    {
        _timer = new Timer(_delay, false);
        _timer.complete += _HandleTimerComplete;
    }

    private void _HandleTimerComplete(Timer timer)
    {
        _CleanupTimer();
        _CompleteAndFinish();
    }
}
