/*
 * Plays one clip chosen at random from a list, with pitch drawn between a minimum and a maximum,
 * by filling in AudioEffect's name and pitch on each Start before deferring to its playback.
 */
using UnityEngine;

public class RandomAudioEffect : AudioEffect
{
	protected string[] _resourceNames;
	protected float _pitchMin;
	protected float _pitchMax;

	public RandomAudioEffect(string[] resourceNames, float volume = 1, float delay = 0, float pitchMin = 0.95f, float pitchMax = 1.05f, bool loop = false, bool waitOnComplete = false, bool instant = true, bool syncOnlineIn = true) : base(null, volume, delay, 1, loop, waitOnComplete, instant, syncOnlineIn)
	{
		_resourceNames = resourceNames;
		_pitchMin = pitchMin;
		_pitchMax = pitchMax;
	}

	public override string ToString()
	{
		return "[RandomAudioEffect(" + _resourceNames + ")]";
	}

	public override AbstractEffect Clone()
	{
        return new RandomAudioEffect(_resourceNames, _volume, _delay, _pitchMin, _pitchMax, _loop, _waitOnComplete, instant, syncOnline);
    }

    protected override void _Start()
    {
		// Integer Random.Range excludes the maximum, so with three names the index is 0, 1 or 2;
		// an empty array gives index 0 and throws.
		_resourceName = _resourceNames[Random.Range(0, _resourceNames.Length)];
		// Float Random.Range can return either end, for example anything from 0.95 to 1.05.
		_pitch = Random.Range(_pitchMin, _pitchMax);

		base._Start();
	}
}
