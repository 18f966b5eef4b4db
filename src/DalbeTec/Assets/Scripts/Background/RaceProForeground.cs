/*
 * Overlays the pro race foreground using a depth-90 camera that clears only depth. Waves and the
 * pro water go on the Wind sorting layer, and rain particles and a wind zone go on RainForeground.
 * The waves spawn 2.5 to 3.0 units above the view bottom with scales 0.5 to 0.7.
 */
using UnityEngine;

public class RaceProForeground : AbstractBackground
{
	// Constants.
	private const float _WAVES_START_Y = 2.5f;
	private const float _WAVES_HEIGHT = 0.5f;
	private const float _WAVES_MAX_SCALE = 0.7f;
	private const float _WAVES_MIN_SCALE = 0.5f;

	public RaceProForeground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Foreground", "ForegroundCamera", "ForegroundContainer")
	{
		_camera.clearFlags = CameraClearFlags.Depth;
		_camera.depth = 90.0f;
	}

	protected override void _AddLayers()
	{
		// Waves.
		_AddLayer(new WavesLayer(_WAVES_START_Y, _WAVES_HEIGHT, _WAVES_MAX_SCALE, _WAVES_MIN_SCALE, "Wind", _camera, 1.0f));

		//Water.
		_AddLayer(new WaterLayer(true, "Wind", _camera, 1.0f));

		// Rain particles.
		_AddLayer(new RainLayer("RAIN_PARTICLES", "RainForeground"));
		
		// Wind.
		_AddLayer(new WindZoneLayer("RainForeground", 0.0f));
	}
}
