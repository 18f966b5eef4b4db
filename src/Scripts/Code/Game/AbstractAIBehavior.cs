using UnityEngine;

/// <summary>
/// Base for AI behaviours that follow brick control events. The handlers are empty here for
/// subclasses to override.
/// </summary>
public abstract class AbstractAIBehavior
{
	protected BrickControl _brickControl;
	protected Brick _currentBrick;

	protected AbstractAIBehavior()
	{
	
	}

	//Only called once when the AI is first created
	public virtual void Init(BrickControl brickControl)
	{
		// A second Init would subscribe the handlers twice.
		_brickControl=brickControl;

		//Handle updating the "correct" values we should be in
		_brickControl.rotated+=_HandleRotated;
		_brickControl.movedHorizontal+=_HandleMovedHorizontal;
	}

	public virtual void Cleanup()
	{
		// Does nothing if Init never ran.
		if(_brickControl!=null)
		{
			_brickControl.rotated-=_HandleRotated;
			_brickControl.movedHorizontal-=_HandleMovedHorizontal;		
		}
	}

	public virtual void SetCurrentBrick(Brick brick)
	{
		_currentBrick=brick;
	}

	public virtual void Update()
	{

	}

	protected virtual void _HandleMovedHorizontal(float obj)
	{
	}

	protected virtual void _HandleRotated(Brick brick, float obj)
	{
	}
}
