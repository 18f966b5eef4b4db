/*
 * Speeds up a brick's fall and adds a trail and looping sound. SetDropSpeedModel and
 * SetBrickControl must run before Apply, which reads both. The sound stops when the brick turns
 * physical or on Cleanup, and Apply signals completion at once.
 */
using UnityEngine;

public class FastBrickModifier : AbstractBrickModifier, IBrickControlInjectable, IDropSpeedModelInjectable
{
	private const float _DROP_SPEED_INCREASE = 7.5f;
	private DataModelFloat _dropSpeedModel;
	private BrickControl _brickControl;
	private TrailModifier _trailModifier;
	private AudioEffect _audioLoop;

	public FastBrickModifier()
	{
	}

	public override void Cleanup()
	{
		if (_brick != null)
		{
			_brick.makePhysical -= _HandleMakePhysical;
		}
		
		_CleanupAudio();
	}
	
	private void _CleanupAudio()
	{
		if (_audioLoop != null)
		{
			_audioLoop.Stop();
			_audioLoop.Cleanup();
			_audioLoop = null;
		}
	}

	public override void Apply()
	{
		_audioLoop = new AudioEffect("SFX_FAST_BRICK_LOOP", 1, 0, 1, true);
		_audioLoop.Start();

		// E.g. a drop speed of 10 gives 17.5; a current minimum of 20 is left unchanged, so the
		// minimum only rises.
		var dropSpeed = _dropSpeedModel.value + _DROP_SPEED_INCREASE;
		
		if (dropSpeed > _brickControl.minBrickSpeed)
		{
			_brickControl.minBrickSpeed = dropSpeed;
		}
		
		_trailModifier = new TrailModifier();
		_brick.ApplyModifier(_trailModifier);
		
		_brick.makePhysical += _HandleMakePhysical;
		
		_OnComplete();
	}

    public void SetDropSpeedModel(DataModelFloat dropSpeedModel)
    {
        _dropSpeedModel = dropSpeedModel;
    }
	
	public void SetBrickControl(BrickControl brickControl)
	{
		_brickControl = brickControl;
	}

	public override AbstractBrickModifier Clone()
	{
		return new FastBrickModifier();
	}
	
	/// <summary>
	/// Turning physical stops the loop, while the trail modifier remains on the brick.
	/// </summary>
	private void _HandleMakePhysical(Brick obj)
	{
		_CleanupAudio();
	}
}
