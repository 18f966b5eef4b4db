/*
 * Plays one randomly chosen movie on the plane. The constructor picks an index, gives the plane's
 * material that movie texture and its AudioSource the matching audio clip, and starts both without
 * looping. Update raises completion whenever the movie is not playing.
 */
using UnityEngine;

public class PCVideoPlayer : AbstractVideoPlayer
{
	private MovieTexture _movieTexture;

	public PCVideoPlayer( GameObject plane ) 
        : base( plane )
	{
        PCPlaneMovieTextureContainer container = _plane.GetComponent<PCPlaneMovieTextureContainer>();
        // The integer Random.Range excludes its maximum, so index is a valid movie slot.
        // audioClips must be at least as long as movieTextures for the same index to work there.
        int index = Random.Range(0, container.movieTextures.Length);

        _plane.GetComponent<Renderer>().material.mainTexture = container.movieTextures[index];
        _plane.GetComponent<AudioSource>().clip = container.audioClips[index];

        _movieTexture = _plane.GetComponent<Renderer>().material.mainTexture as MovieTexture;
		// Looping is turned off so that isPlaying eventually turns false and completion can fire.
		_movieTexture.loop = false;
        _movieTexture.Play();

        var audio = _plane.GetComponent<AudioSource>();
        audio.Play();
	}

    public override void Cleanup()
    {
        if( _movieTexture != null )
        {
			_movieTexture.Stop();
        }
    }

    public override void Update()
    {
		// Once playback ends, completion is raised again on every later Update call, not just the
		// first.
		if( _movieTexture != null && !_movieTexture.isPlaying )
		{
			_OnVideoComplete();
		}
    }
}
