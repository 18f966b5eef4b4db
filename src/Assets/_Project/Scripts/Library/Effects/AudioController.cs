using System;
using UnityEngine;

/// <summary>
/// One sound (sound effect, music or ambience) started by the AudioManager, played by an AudioSource of its own.
/// It starts after its delay, and is complete when a sound that does not loop has played, or when it is stopped.
/// </summary>
public class AudioController
{
	public event Action<AudioController> complete;

	public string resourceName { get; private set; }
	public string type { get; private set; }
	public bool loop { get; private set; }

	/// <summary>The sound's own volume (0..1), before muting and the type's volume.</summary>
	public float volume { get; private set; }

	/// <summary>True from the call that starts it until it is complete (also while waiting for its delay or paused).</summary>
	public bool playing
	{
		get { return !_completed; }
	}

	public bool paused { get; private set; }

	private AudioSource _audioSource;
	private float _delay;
	private bool _started;
	private int _framesPlayed;
	private bool _completed;

	public AudioController(AudioSource audioSource, AudioClip clip, string resourceNameIn, string typeIn, float volumeIn, float delay, float pitch, bool loopIn)
	{
		_audioSource = audioSource;
		resourceName = resourceNameIn;
		type = typeIn;
		volume = volumeIn;
		loop = loopIn;
		_delay = delay;

		_audioSource.clip = clip;
		_audioSource.pitch = pitch;
		_audioSource.loop = loop;
	}

	/// <summary>Sets the volume the AudioSource plays at (the AudioManager works out muting and type volume).</summary>
	public void SetOutputVolume(float outputVolume)
	{
		if (_audioSource != null)
		{
			_audioSource.volume = outputVolume;
		}
	}

	public void Update(float deltaTime)
	{
		if (_completed || paused)
		{
			return;
		}

		if (!_started)
		{
			_delay -= deltaTime;
			if (_delay <= 0f)
			{
				_started = true;
				_audioSource.Play();
			}
			return;
		}

		// The clip has played once its AudioSource is no longer playing it; a looping one plays until it is stopped.
		_framesPlayed++;
		if (!loop && _framesPlayed >= 1 && !_audioSource.isPlaying)
		{
			_Complete();
		}
	}

	public void Pause()
	{
		if (!_completed && !paused)
		{
			paused = true;
			if (_started)
			{
				_audioSource.Pause();
			}
		}
	}

	public void Resume()
	{
		if (!_completed && paused)
		{
			paused = false;
			if (_started)
			{
				_audioSource.UnPause();
			}
		}
	}

	public void Stop()
	{
		if (!_completed)
		{
			if (_started)
			{
				_audioSource.Stop();
			}
			_Complete();
		}
	}

	private void _Complete()
	{
		_completed = true;

		if (complete != null)
		{
			complete(this);
		}
	}
}
