/*
 * Effects that control music through AudioManager, each completing and finishing in the same call
 * that starts it. MusicPlayEffect sets the music volume to MUSIC_VOLUME before playing a track
 * with its own volume, type and delay. The two stop effects stop music by type or by name; they
 * skip the call when no AudioManager exists but still finish.
 */
using UnityEngine;

public class MusicPlayEffect : AbstractEffect
{
	public const float MUSIC_VOLUME = 1;
	public const float AMBIENT_VOLUME = 1;

	string _resourceName;
	string _type;
	float _volume;
	float _delay;

	public MusicPlayEffect(string resourceName, string typeIn = null, float volumeIn = 1, bool instantIn = true, float delayIn = 0) : base (instantIn)
	{
		_resourceName = resourceName;
		_type = typeIn;
		_volume = volumeIn;
		_delay = delayIn;
	}

	protected override void _Start()
	{
		// The global music volume is reset on every play, and the track's own volume is passed
		// separately.
		MonoBehaviourSingleton<AudioManager>.instance.musicVolume = MUSIC_VOLUME;
		MonoBehaviourSingleton<AudioManager>.instance.PlayMusic(_resourceName, _volume, _type, _delay);
		_CompleteAndFinish();
	}

	public override AbstractEffect Clone()
	{
		return new MusicPlayEffect(_resourceName, _type, _volume, instant, _delay);
	}
}

public class MusicStopByTypeEffect : AbstractEffect
{
	string _type;

	public MusicStopByTypeEffect(string type, bool instantIn = true) : base(instantIn)
	{
		_type = type;
	}

	protected override void _Start()
	{
        if (MonoBehaviourSingleton<AudioManager>.exists)
        {
            MonoBehaviourSingleton<AudioManager>.instance.StopMusicByType(_type);
        }

		_CompleteAndFinish();
	}

	public override AbstractEffect Clone()
	{
		return new MusicStopByTypeEffect(_type, instant);
	}
}

public class MusicStopEffect : AbstractEffect
{
    string _audioName;

    public MusicStopEffect(string audioName = null, bool instantIn = true) : base(instantIn)
    {
        // A null name is passed on to StopMusic as it is.
        _audioName = audioName;
    }

    protected override void _Start()
    {
        if (MonoBehaviourSingleton<AudioManager>.exists)
        {
            MonoBehaviourSingleton<AudioManager>.instance.StopMusic(_audioName);
        }

        _CompleteAndFinish();
    }

    public override AbstractEffect Clone()
    {
        return new MusicStopEffect(_audioName, instant);
    }
}
