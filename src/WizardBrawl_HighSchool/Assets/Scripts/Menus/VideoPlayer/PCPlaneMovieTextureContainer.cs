/*
 * Holds the movie textures and audio clips that PCVideoPlayer pairs up by index.
 */
using UnityEngine;

public class PCPlaneMovieTextureContainer : WBMonoBehaviour
{
    public MovieTexture[] movieTextures;
    public AudioClip[] audioClips;
}
