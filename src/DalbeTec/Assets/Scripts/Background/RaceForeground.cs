/*
 * Overlays race waves and bottom water using a foreground camera at depth 90 that clears only
 * depth, so the background camera's image stays underneath. The waves here spawn 2.5 to 3.0 units
 * above the view bottom with scales 0.5 to 0.7 and parallax 1.
 */
using UnityEngine;

public class RaceForeground : AbstractBackground
{
	// Constants.
	private const float _WAVES_START_Y = 2.5f;
	private const float _WAVES_HEIGHT = 0.5f;
	private const float _WAVES_MAX_SCALE = 0.7f;
	private const float _WAVES_MIN_SCALE = 0.5f;

	public RaceForeground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Foreground", "ForegroundCamera", "ForegroundContainer")
	{
		_camera.clearFlags = CameraClearFlags.Depth;
		_camera.depth = 90.0f;
	}

	protected override void _AddLayers()
	{
		// Waves.
		_AddLayer(new WavesLayer(_WAVES_START_Y, _WAVES_HEIGHT, _WAVES_MAX_SCALE, _WAVES_MIN_SCALE, "BackgroundLandscapeFront", _camera, 1.0f));

		// Bottom of screen
		_AddLayer(new WaterLayer(false, "Wind", _camera, 1.0f));
	}
}
