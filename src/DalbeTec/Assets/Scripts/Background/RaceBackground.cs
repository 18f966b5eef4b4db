/*
 * Builds the daytime race backdrop on the background camera from a sky gradient, slow far clouds,
 * islands, two nearer cloud layers and waves. Each layer goes to _AddLayer with its own sorting
 * layer and parallax multiplier. The multipliers rise from 0.2 for the far clouds to 0.8 for the
 * second cloud layer.
 */
using UnityEngine;

public class RaceBackground : AbstractBackground
{
	// Contants.
	private const int _WAVES_START_Y = 3;
	private const int _WAVES_HEIGHT = 2;
	private const float _WAVES_MAX_SCALE = 0.5f;
	private const float _WAVES_MIN_SCALE = 0.2f;
	private const float _PARALLAX_MULTIPLIER_ISLANDS = 0.3f;
	private const float _PARALLAX_MULTIPLIER_BACKGROUND_CLOUDS = 0.2f;
	private const float _PARALLAX_MULTIPLIER_CLOUDS1 = 0.6f;
	private const float _PARALLAX_MULTIPLIER_CLOUDS2 = 0.8f;


	public RaceBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Background", "BackgroundCamera", "BackgroundContainer")
	{
	}

	protected override void _AddLayers()
	{
		//Sky.
		_AddLayer(new GradientLayer(_camera, new Color(108.0f / 255.0f, 152.0f / 255.0f, 223.0f / 255.0f), new Color(179.0f / 255.0f, 196.0f / 255.0f, 251.0f / 255.0f), (Color)new Color32(125, 192, 239, 255)));

		// Background clouds (parallax very slow).
		string[] largeCloudArray = new string[] { "RACE_LARGE_CLOUD1", "RACE_LARGE_CLOUD2" };
		_AddLayer(new CloudLayer(largeCloudArray, 0.15f, 0.25f, 0, 0, _camera, "BackgroundClouds", _PARALLAX_MULTIPLIER_BACKGROUND_CLOUDS));

		//Islands.
		_AddLayer(new IslandsLayer(_camera, "BackgroundLandscape", _PARALLAX_MULTIPLIER_ISLANDS));

		// Cloud layer 1.
		string[] cloudArray = new string[]{ "RACE_CLOUD1", "RACE_CLOUD2", "RACE_CLOUD3", "RACE_CLOUD4", "RACE_CLOUD5", "RACE_CLOUD6", };
		_AddLayer(new CloudLayer(cloudArray, 0.4f, 0.5f, 0.5f, 2.0f, _camera, "Clouds1", _PARALLAX_MULTIPLIER_CLOUDS1));

		// Cloud layer 2.
		string[] cloudArray2 = new string[]
			{ "RACE_CLOUD7", "RACE_CLOUD8", "RACE_CLOUD9", "RACE_CLOUD10" };
		_AddLayer(new CloudLayer(cloudArray2, 0.4f, 0.5f, 0.5f, 2.0f, _camera, "Clouds2", _PARALLAX_MULTIPLIER_CLOUDS2));

		// Waves.
		_AddLayer(new WavesLayer(_WAVES_START_Y, _WAVES_HEIGHT, _WAVES_MAX_SCALE, _WAVES_MIN_SCALE, "BackgroundLandscape", _camera, _PARALLAX_MULTIPLIER_ISLANDS));
	}
}
