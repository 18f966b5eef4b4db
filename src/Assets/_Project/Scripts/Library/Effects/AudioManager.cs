using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects, music and ambience. Each sound gets an AudioController with an AudioSource of its own,
/// on a child of this (lasting) object. Music and ambience loop until stopped; one music track plays at a time.
/// Muting keeps the sounds going at volume 0, so switching sound back on takes effect on what is playing.
/// </summary>
public class AudioManager : MonoBehaviourSingleton<AudioManager>
{
	public const string MUSIC = "MUSIC";
	public const string AMBIENT = "AMBIENT";
	public const string SFX = "SFX";
	public const string PS4_SFX = "PS4_SFX";

	/// <summary>Fired for each sound effect started that is to be played on the other online players' side too.</summary>
	public event Action<string, float, float, float> playSfx;

	private List<AudioController> _sfx = new List<AudioController>();
	private List<AudioController> _music = new List<AudioController>();
	private Dictionary<AudioController, GameObject> _audioObjects = new Dictionary<AudioController, GameObject>();
	private List<ConcurrentAudioRule> _audioRules = new List<ConcurrentAudioRule>();
	private List<string> _missingResources = new List<string>();

	private bool _sfxMuted;
	private bool _musicMuted;
	private bool _ambientMuted;
	private bool _ps4SfxMuted;
	private float _musicVolume = 1f;

	private bool _musicVolumeTweening;
	private bool _musicVolumeTweenPaused;
	private float _musicVolumeTweenTarget;
	private float _musicVolumeTweenSpeed;

	#region Getters / setters

	public bool sfxMuted
	{
		get { return _sfxMuted; }
		set
		{
			_sfxMuted = value;
			_UpdateVolumes();
		}
	}

	public bool musicMuted
	{
		get { return _musicMuted; }
		set
		{
			_musicMuted = value;
			_UpdateVolumes();
		}
	}

	public bool ambientMuted
	{
		get { return _ambientMuted; }
		set
		{
			_ambientMuted = value;
			_UpdateVolumes();
		}
	}

	public bool ps4SfxMuted
	{
		get { return _ps4SfxMuted; }
		set
		{
			_ps4SfxMuted = value;
			_UpdateVolumes();
		}
	}

	/// <summary>Volume (0..1) of the music tracks.</summary>
	public float musicVolume
	{
		get { return _musicVolume; }
		set
		{
			_musicVolume = Math.Max(0f, Math.Min(1f, value));
			_UpdateVolumes();
		}
	}

	/// <summary>True while a music track (not ambience) is playing, muted or not.</summary>
	public bool musicPlaying
	{
		get
		{
			foreach (AudioController music in _music)
			{
				if (music.type == MUSIC && music.playing)
				{
					return true;
				}
			}
			return false;
		}
	}

	#endregion

	protected void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public override void Cleanup()
	{
		_StopAll(_sfx);
		_StopAll(_music);
		_musicVolumeTweening = false;
	}

	public void AddAudioRule(ConcurrentAudioRule rule)
	{
		_audioRules.Add(rule);
	}

	#region Sound effects

	public AudioController PlaySfx(string resourceName, float volume = 1f, float delay = 0f, float pitch = 1f, bool loop = false, bool syncOnline = true)
	{
		if (syncOnline && playSfx != null)
		{
			playSfx(resourceName, volume, delay, pitch);
		}

		return _PlaySfx(resourceName, SFX, volume, delay, pitch, loop);
	}

	/// <summary>Plays a sound on the speaker of the user's controller; there is none when those sounds are off.</summary>
	public AudioController PlaySfxOnPS4Controller(IUser user, string resourceName, float volume = 1f, float pitch = 1f, bool loop = false, bool syncOnline = true)
	{
		if (user == null || _ps4SfxMuted)
		{
			return null;
		}

		return _PlaySfx(resourceName, PS4_SFX, volume, 0f, pitch, loop);
	}

	public void StopAllSfx()
	{
		_StopAll(_sfx);
	}

	public void PauseAllSfx()
	{
		foreach (AudioController sfx in _sfx.ToArray())
		{
			sfx.Pause();
		}
	}

	public void ResumeAllSfx()
	{
		foreach (AudioController sfx in _sfx.ToArray())
		{
			sfx.Resume();
		}
	}

	private AudioController _PlaySfx(string resourceName, string type, float volume, float delay, float pitch, bool loop)
	{
		foreach (ConcurrentAudioRule rule in _audioRules)
		{
			if (!rule.AllowPlay(resourceName, _sfx))
			{
				return null;
			}
		}

		AudioController audioController = _CreateAudioController(resourceName, type, volume, delay, pitch, loop);
		if (audioController != null)
		{
			_sfx.Add(audioController);
			_UpdateVolume(audioController);
		}
		return audioController;
	}

	#endregion

	#region Music

	/// <summary>Plays a looping music (type MUSIC, the default) or ambience (type AMBIENT) track.
	/// A new music track replaces the one playing; ambience tracks play side by side. A track already playing goes on.</summary>
	public void PlayMusic(string resourceName, float volume = 1f, string type = null, float delay = 0f)
	{
		if (string.IsNullOrEmpty(type))
		{
			type = MUSIC;
		}

		foreach (AudioController music in _music)
		{
			if (music.resourceName == resourceName && music.type == type && music.playing)
			{
				return;
			}
		}

		if (type == MUSIC)
		{
			StopMusicByType(MUSIC);
		}

		AudioController audioController = _CreateAudioController(resourceName, type, volume, delay, 1f, true);
		if (audioController != null)
		{
			_music.Add(audioController);
			_UpdateVolume(audioController);
		}
	}

	/// <summary>Stops the music or ambience track with this name, or every track when no name is given.</summary>
	public void StopMusic(string resourceName = null)
	{
		foreach (AudioController music in _music.ToArray())
		{
			if (resourceName == null || music.resourceName == resourceName)
			{
				music.Stop();
			}
		}
	}

	public void StopMusicByType(string type)
	{
		foreach (AudioController music in _music.ToArray())
		{
			if (music.type == type)
			{
				music.Stop();
			}
		}
	}

	/// <summary>Moves the music volume to the target over the given time (seconds, real time).</summary>
	public void TweenMusicVolume(float target, float duration)
	{
		_musicVolumeTweenTarget = Math.Max(0f, Math.Min(1f, target));
		_musicVolumeTweenPaused = false;

		if (duration <= 0f)
		{
			_musicVolumeTweening = false;
			musicVolume = _musicVolumeTweenTarget;
			return;
		}

		_musicVolumeTweenSpeed = Math.Abs(_musicVolumeTweenTarget - _musicVolume) / duration;
		_musicVolumeTweening = true;
	}

	public void PauseMusicVolumeTween()
	{
		_musicVolumeTweenPaused = true;
	}

	public void UnpauseMusicVolumeTween()
	{
		_musicVolumeTweenPaused = false;
	}

	public void KillMusicVolumeTween()
	{
		_musicVolumeTweening = false;
		_musicVolumeTweenPaused = false;
	}

	#endregion

	protected void Update()
	{
		float deltaTime = Time.unscaledDeltaTime;

		if (_musicVolumeTweening && !_musicVolumeTweenPaused)
		{
			float step = _musicVolumeTweenSpeed * deltaTime;
			float difference = _musicVolumeTweenTarget - _musicVolume;
			if (Math.Abs(difference) <= step)
			{
				musicVolume = _musicVolumeTweenTarget;
				_musicVolumeTweening = false;
			}
			else
			{
				musicVolume = _musicVolume + Math.Sign(difference) * step;
			}
		}

		_UpdateAudioControllers(_sfx, deltaTime);
		_UpdateAudioControllers(_music, deltaTime);
	}

	private void _UpdateAudioControllers(List<AudioController> audioControllers, float deltaTime)
	{
		foreach (AudioController audioController in audioControllers.ToArray())
		{
			audioController.Update(deltaTime);
		}
	}

	private AudioController _CreateAudioController(string resourceName, string type, float volume, float delay, float pitch, bool loop)
	{
		if (!Singleton<ResourceManager>.instance.ResourceExists(resourceName))
		{
			if (!_missingResources.Contains(resourceName))
			{
				_missingResources.Add(resourceName);
				Debug.LogWarning("AudioManager: no audio resource registered as " + resourceName);
			}
			return null;
		}

		AudioClip clip = Singleton<ResourceManager>.instance.GetRawByName(resourceName) as AudioClip;

		GameObject audioObject = new GameObject();
		audioObject.name = "Audio_" + resourceName;
		audioObject.transform.SetParent(transform, false);
		AudioSource audioSource = audioObject.AddComponent<AudioSource>();

		AudioController audioController = new AudioController(audioSource, clip, resourceName, type, volume, delay, pitch, loop);
		audioController.complete += _HandleAudioComplete;
		_audioObjects.Add(audioController, audioObject);

		return audioController;
	}

	private void _StopAll(List<AudioController> audioControllers)
	{
		foreach (AudioController audioController in audioControllers.ToArray())
		{
			audioController.Stop();
		}
	}

	private void _UpdateVolumes()
	{
		foreach (AudioController sfx in _sfx)
		{
			_UpdateVolume(sfx);
		}

		foreach (AudioController music in _music)
		{
			_UpdateVolume(music);
		}
	}

	private void _UpdateVolume(AudioController audioController)
	{
		float outputVolume = audioController.volume;

		switch (audioController.type)
		{
			case MUSIC:
				outputVolume = _musicMuted ? 0f : outputVolume * _musicVolume;
				break;
			case AMBIENT:
				outputVolume = _ambientMuted ? 0f : outputVolume;
				break;
			case PS4_SFX:
				outputVolume = _ps4SfxMuted ? 0f : outputVolume;
				break;
			default:
				outputVolume = _sfxMuted ? 0f : outputVolume;
				break;
		}

		audioController.SetOutputVolume(outputVolume);
	}

	private void _HandleAudioComplete(AudioController audioController)
	{
		audioController.complete -= _HandleAudioComplete;

		_sfx.Remove(audioController);
		_music.Remove(audioController);

		GameObject audioObject;
		if (_audioObjects.TryGetValue(audioController, out audioObject))
		{
			_audioObjects.Remove(audioController);
			if (audioObject != null)
			{
				Destroy(audioObject);
			}
		}
	}
}
