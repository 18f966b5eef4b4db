/*
 * Base for effects with two stages: complete marks the effect's main result and finish marks its
 * end, and each raises its event once set. Start flags the effect as started and calls the
 * subclass _Start. Cleanup runs the subclass cleanup and then raises complete for a started effect
 * that never completed.
 */
using System;

public abstract class AbstractEffect : ICleanup
{
	private static int _incrementalId = 0;

	public event Action<AbstractEffect> complete;
	public event Action<AbstractEffect> finish;

	public bool instant;
	public readonly int id;
	public bool finished { get { return _finished; } }
	public string target { get; private set; }
	protected bool _started;
	protected bool _completed;
	protected bool _finished;

	public AbstractEffect(bool instantIn = false, string targetIn = null)
	{
		// Ids count up from 0 for each instance created, with one counter shared by all
		// subclasses.
		id = _incrementalId++;

		instant = instantIn;
		target = targetIn;
	}

	public void Cleanup()
	{
		_Cleanup();
        // An effect cleaned up early still raises complete so that listeners waiting on it are
        // released; finish is not raised.
        if (_started && _completed == false)
        {
            _OnComplete();
        }
	}

	protected virtual void _Cleanup()
	{}

	public void Start()
	{
		_started = true;
		_Start();
	}

	public virtual AbstractEffect Clone()
	{
		throw new Exception("Clone should be implemented in sub class");
	}

	protected virtual void _Start()
	{
		throw new Exception("Start should be implemented in sub class");
	}

	protected void _CompleteAndFinish()
	{
		_OnComplete();
		_OnFinish();
	}

	protected void _OnComplete()
	{
        _completed = true;

        if (complete != null)
        {
            complete(this);
        }
    }

	protected void _OnFinish()
	{
        _finished = true;

        if (finish != null)
        {
		    finish(this);
        }
	}
}
