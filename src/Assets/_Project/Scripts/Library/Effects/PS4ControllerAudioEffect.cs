/*
 * Plays a sound on a user's controller through AudioManager.PlaySfxOnPS4Controller, with the user
 * set by injection. It follows AudioEffect's lifecycle but with no delay. Without a user nothing
 * plays, and the effect completes and finishes at once.
 */
using DG.Tweening;
using UnityEngine;

public class PS4ControllerAudioEffect : AudioEffect, IInjectable, IUserInjectable
{
	IUser _user;

	public PS4ControllerAudioEffect(string resourceName, float volume = 1, float pitch = 1, bool loop = false, bool waitOnComplete = false, bool instant = true, bool syncOnlineIn = true) : base(resourceName, volume, 0, pitch, loop, waitOnComplete, instant, syncOnlineIn)
	{}

	public override string ToString()
	{
		return "[PS4ControllerAudioEffect(" + _resourceName + ")]";
	}

	public void SetUser(IUser user)
	{
		_user = user;
	}

	public override AbstractEffect Clone()
	{
		// The user is not copied, so a clone must have its user injected again.
		return new PS4ControllerAudioEffect(_resourceName, _volume, _pitch, _loop, _waitOnComplete, instant);
	}

    protected override void _Start()
    {
        if(_user != null)
        {
            _audioController = MonoBehaviourSingleton<AudioManager>.instance.PlaySfxOnPS4Controller(_user, _resourceName, _volume, _pitch, _loop, syncOnline);
        }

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
}
