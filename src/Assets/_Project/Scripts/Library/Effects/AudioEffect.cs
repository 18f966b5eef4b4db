/*
 * Plays a sound effect through AudioManager and maps the audio controller it returns onto the
 * effect lifecycle. With waitOnComplete false, complete fires as soon as playback starts;
 * otherwise it waits for the audio to end. Finish follows the audio's end, and if no controller is
 * returned the effect completes and finishes at once.
 */
using UnityEngine;

public class AudioEffect : AbstractEffect
{
    public bool syncOnline = false;
    protected string _resourceName;
	protected bool _waitOnComplete;
	protected float _volume;
	protected float _delay;
	protected float _pitch;
	protected bool _loop;
	protected AudioController _audioController;

	public AudioEffect(string resourceName, float volume = 1, float delay = 0, float pitch = 1, bool loop = false, bool waitOnComplete = false, bool instant = true, bool syncOnlineIn = true) : base(instant)
	{
		_resourceName = resourceName;
		_volume = volume;
		_delay = delay;
		_pitch = pitch;
		_loop = loop;
		_waitOnComplete = waitOnComplete;
		syncOnline = syncOnlineIn;

    }

    protected override void _Cleanup()
	{
		_CleanupAudioSourceController();
	}

	void _CleanupAudioSourceController()
	{
		if (_audioController != null)
		{
			_audioController.complete -= _HandleAudioCompleted;
			_audioController = null;
		}
	}

	public override string ToString()
	{
		return "[AudioEffect(" + _resourceName + ")]";
	}

	public void Stop()
	{
		if (_audioController != null)
		{
			_audioController.Stop();
		}
	}

	public override AbstractEffect Clone()
	{
        return new AudioEffect(_resourceName, _volume, _delay, _pitch, _loop, _waitOnComplete, instant, syncOnline);
    }

    protected override void _Start()
	{
		// A null result means no sound played, which the else branch handles.
		_audioController = MonoBehaviourSingleton<AudioManager>.instance.PlaySfx(_resourceName, _volume, _delay, _pitch, _loop, syncOnline);
        
        if (_audioController != null)
		{
			_audioController.complete += _HandleAudioCompleted;

			if (_waitOnComplete == false)
			{
				_OnComplete();
			}
		}
		else
		{
			_CompleteAndFinish();
		}
	}

	protected void _HandleAudioCompleted(AudioController audioSourceController)
	{
		// When waitOnComplete is false, complete already fired in _Start and is not raised again
		// here.
		if (_waitOnComplete)
		{
			_OnComplete();
		}
		_OnFinish();

		// The controller reference is dropped once playback ends, so a later Stop does nothing.
		_CleanupAudioSourceController();
    }
}
