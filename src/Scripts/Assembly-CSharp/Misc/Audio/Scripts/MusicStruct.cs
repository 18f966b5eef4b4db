/*
 * Pairs a music resource name with its playback volume.
 */
using UnityEngine;

public struct MusicStruct
{
	public string resource;
	public float volume;

	public MusicStruct(string resourceIn, float volumeIn)
	{
		resource = resourceIn;
		volume = volumeIn;
	}
}
