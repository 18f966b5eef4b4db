/*
 * Marks a brick as a member of an ivy cluster owned by an IvyBrickModifier. After a delay that
 * grows with the brick's distance from the source brick, it adds the ivy graphic. The parent reads
 * the brick through the brick property and takes over children through parentIvyBrickModifier when
 * clusters merge. Cleaning up any child makes its parent break the whole cluster apart.
 */
using UnityEngine;

public class IvyChildBrickModifier : AbstractBrickModifier
{
	//-------------------------------------------------------------------------
	public IvyChildBrickModifier(IvyBrickModifier parentIvyBrickModifierIn, float distanceToSource, bool showGraphic = true) : base(null)
	{
		_showGraphic = showGraphic;
		_parentIvyBrickModifier = parentIvyBrickModifierIn;
		_distanceToSource = distanceToSource;
		_showGraphic = showGraphic;
	}

	//-------------------------------------------------------------------------
	private float _distanceToSource;

	//-------------------------------------------------------------------------
	private IvyBrickModifier _parentIvyBrickModifier;

	//-------------------------------------------------------------------------
	private bool _showGraphic;

	//-------------------------------------------------------------------------
	private Timer _timer;

	//-------------------------------------------------------------------------
	public IvyBrickModifier parentIvyBrickModifier
	{
		get
		{
			return _parentIvyBrickModifier;
		}

		set
		{
			_parentIvyBrickModifier = value;
		}
	}
	//-------------------------------------------------------------------------
	public Brick brick
    {
        get 
        { 
            return _brick; 
        }
    }
	//-------------------------------------------------------------------------
	public override void Cleanup()
	{
		if (_parentIvyBrickModifier != null)
		{
			// FallApart leaves this child's brick under its current transform parent but still
			// restores its rigidbody. The parent's _fallingApart flag makes every later call
			// return at once.
			_parentIvyBrickModifier.FallApart(this);
		}

		_CleaupTimer();

		base.Cleanup();
	}
	//-------------------------------------------------------------------------
	private void _CleaupTimer()
    {
		if (_timer != null)
		{
			// Dropping the timer also stops Update from ticking it.
			_timer.complete -= _HandleTimerComplete;
			_timer = null;
		}
	}
	//-------------------------------------------------------------------------
	public override void Apply()
	{
		// The source brick is built with showGraphic false because IvyBrickModifier.Apply already
		// gave it its ivy graphic, so it completes right away.
		if (_showGraphic)
		{
			// The delay is distance / 10 seconds: a brick 15 units from the source gets its ivy
			// after 1.5 seconds, and the source itself after 0.
			_timer = new Timer(_distanceToSource / 10f, false);
			_timer.complete += _HandleTimerComplete;
		}
		else
        {
			_OnComplete();
        }
	}
	//-------------------------------------------------------------------------
	public override void Update()
    {
		if (_timer != null)
        {
			// The timer advances only when it is ticked here.
			_timer.Update();
        }
    }
	//-------------------------------------------------------------------------
	public override AbstractBrickModifier Clone()
    {
		// The clone points at the same parent cluster.
		return new IvyChildBrickModifier(_parentIvyBrickModifier, _distanceToSource, _showGraphic);
    }
	//-------------------------------------------------------------------------
	private void _HandleTimerComplete(Timer timer)
    {
		_CleaupTimer();

		// Uses the same _IVY child resource that IvyBrickModifier adds to the source brick.
		_brick.AddChild(new BrickChildStruct(_brick.resourceId + "_IVY", true, true));
		_OnComplete();
	}
}
